/*
 * Runs one round of a flick-to-jump game: a swipe launches the chosen player off the current
 * platform, a new platform drops in, and the landing is scored or handled as a death. Update reads
 * the press, drag and release; the release starts a timed chain: TestMass at 0.3 s, CheckFlip at
 * 0.4 s, CreateObject 0.9 s later, RemoveParent 0.3 s after that, then CheckRotation after 0.4 s.
 * sceneobjs[0] holds the platform the player stands on and sceneobjs[1] the next one. On death,
 * the player can revive through a rewarded ad or coins, or the scene is reloaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Player : MonoBehaviour
{
    public GameObject savevideo, saveclose1, deadobj;
    public Text timernew;
    public AudioClip failsound, bottlesound, swipesound;
    public GameObject[] helpobj;
    public GameObject storeobj, saveobj;

    public int nooftimes = 1;
    public float starttime, endtime;

    private Vector3 startpos;
    private Vector3 endpos;
    private float diffx;
    private float diffy;

    public GameObject player;

    private bool flipped = false;
    /// <summary>
    /// Static, so the value is shared across instances; Start and both revive paths set it back to
    /// false.
    /// </summary>
    public static bool dead = false;
    public bool pressed = false;

    public GameObject retry;
    public GameObject startobj, firstobj;
    public GameObject[] sceneobjs, objs;

    private int coins = 0;

    public static Player instance;

    /// <summary>
    /// Static, so it survives scene reloads: it is 1 only on the first load, and the help objects
    /// are hidden on every later load.
    /// </summary>
    public static int startcount = 1;

    private void Start()
    {
        // Per-round state is reset here because static fields and this object's settings carry
        // over from the scene that was loaded before.
        nooftimes = 1;
        Resources.UnloadUnusedAssets();
        flipped = false;
        dead = false;
        instance = this;

        if (startcount > 1)
        {
            helpobj[0].gameObject.SetActive(false);
            helpobj[1].gameObject.SetActive(false);
        }
        startcount++;

        coins = PlayerPrefs.GetInt("Coins");
        no = 0;
        dead = false;
        // Seeds the two platform slots; createdobject starts as firstobj so that the first flip
        // moves firstobj into slot 0.
        sceneobjs[0] = startobj;
        sceneobjs[1] = firstobj;
        createdobject = sceneobjs[1];
    }

    private void Update()
    {
        // Pins the player to the z = 0 plane every frame.
        if (player.gameObject != null)
        {
            player.gameObject.transform.position = new Vector3(player.gameObject.transform.position.x, player.gameObject.transform.position.y, 0);
        }

        // Presses are ignored while the save panel is open or the player is dead.
        if (Input.GetMouseButtonDown(0) && !saveobj.gameObject.activeInHierarchy && !dead)
        {
            startpos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            starttime = Time.time;
            // A new press drops the last drag, so a release flips only on a drag measured since.
            diffx = diffy = 0;

            if (!flipped && !dead && GameManager.instance.unlocked && !pressed)
            {

                pressed = true;
            }
        }

        // Hold time and drag vectors are measured in viewport units (0..1), so they do not depend
        // on screen size.
        if (Input.GetMouseButton(0) && !saveobj.gameObject.activeInHierarchy && !dead)
        {
            if (!flipped && !dead && GameManager.instance.unlocked && pressed)
            {
                endtime = Time.time - starttime;
                endpos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                diffx = endpos.x - startpos.x;
                diffy = endpos.y - startpos.y;
            }
        }

        if (Input.GetMouseButtonUp(0) && !dead)
        {
            float distance = Vector2.Distance(startpos, endpos);

            starttime = 0;

            // Caps the hold time at 0.05 s, so horizontal speed stops growing after the first 0.05
            // s of a drag.
            if (endtime > 0.05f)
            {
                endtime = 0.05f;
            }

            // A flip needs an upward drag longer than 0.05 viewport units, and the player must not
            // already be in the air.
            if (!flipped && distance > 0.05f && diffy > 0 && !dead)
            {
                if (GameManager.instance.unlocked)
                {

                    if (endtime > 0.5f)
                    {
                        endtime = 0.5f;
                    }

                    if (distance < 0.05f || diffy <= 0)
                    {
                        pressed = false;
                        return;
                    }

                    if (player != null)
                    {
                        player.gameObject.transform.parent = null;
                        player.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                    }

                    // Clearing both points means a later release without a new drag measures zero
                    // distance and does not flip.
                    endpos = Vector3.zero;
                    startpos = Vector3.zero;

                    flipped = true;
                    // The old platform gets physics and falls, and it is destroyed one second
                    // later; the next platform takes its slot.
                    sceneobjs[0].gameObject.AddComponent<Rigidbody>();
                    dummyobj = sceneobjs[0];
                    Invoke("DestroyDummy", 1);
                    sceneobjs[0] = createdobject;
                    sceneobjs[1] = null;

                    // Caps the upward part, so vertical speed is at most 0.1 × 180 = 18.
                    if (diffy >= 0.1f)
                    {
                        diffy = 0.1f;
                    }

                    // GameManager.player is 1-based, so a value of 1 selects players[0].
                    player = GameManager.instance.players[GameManager.player - 1].gameObject;

                    // Only the first flip adds the Rigidbody and hides the other characters,
                    // because later flips find the body already present.
                    if (player.GetComponent<Rigidbody>() == null)
                    {
                        player.AddComponent<Rigidbody>();

                        if (startcount > 1)
                        {
                            helpobj[0].gameObject.SetActive(false);
                            helpobj[1].gameObject.SetActive(false);
                        }

                        GameManager.instance.HidePlayers();
                        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;


                    }

                    if (diffx <= 0)
                    {
                        // Example: diffx 0.2 with endtime at the 0.05 cap and diffy capped at 0.1
                        // gives velocity (0.2 × 0.05 × 350, 18, 0) = (3.5, 18, 0).
                        player.GetComponent<Rigidbody>().velocity = new Vector3(diffx * endtime * 350, diffy * 180, 0);
                    }

                    if (diffx > 0)
                    {
                        player.GetComponent<Rigidbody>().velocity = new Vector3(diffx * endtime * 350, diffy * 180, 0);
                    }
                   
                    AudioSource playaudios = GetComponent<AudioSource>();
                    playaudios.PlayOneShot(swipesound);

                    // Clears alreadyremoved, so the RemoveParent call that this flip schedules
                    // runs once.
                    tested = true;
                    alreadyremoved = false;
                    // In iTween, an amount of 1 means one full turn, so the player spins 360°
                    // about x in 0.75 s.
                    iTween.RotateBy(player.gameObject, iTween.Hash("x", 1f, "time", 0.75f, "easeType", iTween.EaseType.linear));

                    pressed = false;
                    Invoke("TestMass", 0.3f);
                    Invoke("CheckFlip", 0.4f);
                    }
                }
            }

        // Adds extra downward force every frame while the player is airborne, on top of normal
        // gravity.
        if (player.gameObject != null && player.GetComponent<Rigidbody>() != null && flipped == true)
        {
            player.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * -900 * Time.deltaTime);
        }

        
        
    }

    /// <summary>
    /// Euler angles run from 0 to 360, so a value in (60, 300) means a tilt of more than 60° either
    /// way. A tilted landing adds to GameManager.score and returns; an upright one calls
    /// IncreaseScore and adds one coin.
    /// </summary>
    public void CheckRotation()
    {
        if (dead != true)
        {
            if (player.gameObject.transform.eulerAngles.x > 60)
            {
                if (player.gameObject.transform.eulerAngles.x < 300)
                {
                    GameManager.score++;
                    GameManager.instance.IncreaseScore();
                    return;
                }
            }

            if (player.gameObject.transform.eulerAngles.z > 60)
            {
                if (player.gameObject.transform.eulerAngles.z < 300)
                {
                    GameManager.score++;
                    GameManager.instance.IncreaseScore();
                    return;
                }
            }

            GameManager.instance.IncreaseScore();
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 1);
        }
    }

    private float newpos;
    /// <summary>
    /// Runs 0.3 s after a flip and uses the newpos set by the previous CreateObject; on the first
    /// flip newpos is still 0.
    /// </summary>
    private void TestMass()
    {
        iTween.MoveTo(deadobj, iTween.Hash("y", newpos, "time", 0.2f, "easeType", iTween.EaseType.linear));
        player.gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    bool tested = false;
    private float posy, posx;

    private void MoveCheck()
    {
        if (tested && player.gameObject != null)
        {
            if (player.transform.position.y >= posy)
            {
                tested = false;
            }
        }

    }

    void CheckFlip()
    {
        // Delays platform creation until 1.3 s after the release.
        Invoke("CreateObject", 0.9f);
    }

    public bool alreadyremoved = false;
    /// <summary>
    /// Runs 0.3 s after CreateObject, and only once per flip. A live player is scored 0.4 s later
    /// and can flip again; a dead one goes to the save panel or to a reload.
    /// </summary>
    public void RemoveParent()
    {
        if (!alreadyremoved)
        {

            alreadyremoved = true;
            if (sceneobjs[0].GetComponent<IceCube>() != null)
            {
                if (sceneobjs[0].GetComponent<IceCube>().no != 2)
                {
                    player.gameObject.transform.parent = null;
                }
            }

            if (player.GetComponent<Rigidbody>() != null)
            {
                player.GetComponent<Rigidbody>().mass = 1;
            }

            if (!dead)
            {
                Invoke("CheckRotation", 0.4f);
                flipped = false;
            }
            else
            {
                ShowAd();

                CheckNumber();

                // The first two deaths show the save panel; after two revives, nooftimes reaches 3
                // and the scene reloads.
                if (nooftimes < 3)
                {
                    saveobj.gameObject.SetActive(true);

                }
                if (nooftimes >= 3)
                {
                    Invoke("ReloadScene", 0.5f);

                }
                FailSound();
            }
        }

    }
    public GameObject dummyobj;
    private GameObject createdobject;

    private void CreateObject()
    {
        // Spawns a random prefab at y = 20 with x in [-1.7, 1.7] and a random target height in
        // [1.5, 3.2). For example, a height of 2.4 makes newpos 1.4.
        int randindex = UnityEngine.Random.Range(0, objs.Length);

        createdobject = Instantiate(objs[randindex], new Vector3(UnityEngine.Random.Range(-1.7f, 1.7f), 20, 0), transform.rotation) as GameObject;

        float createdsize = UnityEngine.Random.Range(1.5f, 3.2f);
        newpos = createdsize - 1;

        iTween.MoveTo(deadobj, iTween.Hash("y", -5, "time", 0.2f, "easeType", iTween.EaseType.linear));
        // Drops the current platform to y = -1 and the deadobj to y = -5, while the new platform
        // slides down to its target height.
        iTween.MoveTo(sceneobjs[0], iTween.Hash("y", -1, "time", 0.2f, "easeType", iTween.EaseType.linear));

        if (sceneobjs[0].GetComponent<IceCube>() != null)
        {
            if (sceneobjs[0].GetComponent<IceCube>().no != 2)
            {
                // The player is parented to the platform's obj, so it moves with the platform
                // during the 0.2 s drop.
                player.gameObject.transform.parent = sceneobjs[0].GetComponent<IceCube>().obj.transform;

            }
            if (sceneobjs[0].GetComponent<IceCube>().no == 2)
            {
                player.gameObject.transform.parent = sceneobjs[0].GetComponent<IceCube>().obj.transform;
            }
        }

        iTween.MoveTo(createdobject, iTween.Hash("y", createdsize, "time", 0.2f, "easeType", iTween.EaseType.linear));
        sceneobjs[1] = createdobject;

        Invoke("RemoveParent", 0.3f);

    }

    private void MoveandReplaceObjects()
    {
        sceneobjs[0] = sceneobjs[1];

        CreateObject();

    }

    private void DestroyDummy()
    {
        Destroy(dummyobj);
    }

    public void NewSaveMe()
    {
        // The revive happens only when the ad reports a Finished result, which is checked by the
        // result's name.
        iTween.PunchScale(savevideo.gameObject, iTween.Hash("x", 0.1, "y", 0.1f));

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions
            {
                resultCallback = (ShowResult result) =>
                {
                    Debug.Log("UnityAdsss=" + result.ToString());
                    if (result.ToString() == "Finished")
                    {
                        // Counts the revive toward the limit of 3 that RemoveParent uses.
                        nooftimes++;
                        saveobj.gameObject.SetActive(false);
                        player.gameObject.SetActive(true);
                        // The player respawns 0.5 units above the current platform, upright and
                        // with a fresh Rigidbody that is locked in z.
                        player.transform.position = new Vector3(sceneobjs[0].transform.position.x, sceneobjs[0].transform.position.y + 0.5f, 0);
                        player.transform.eulerAngles = new Vector3(0, 0, 0);
                        player.gameObject.AddComponent<Rigidbody>();
                        player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                        flipped = false;
                        dead = false;
                        adshown = false;
                        // Clears numberchecked, so the next death raises the price step again.
                        numberchecked = false;
                    }
                }
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    public void SaveMe()
    {
        coins = PlayerPrefs.GetInt("Coins");
        // Needs no ≥ 1, which CheckNumber ensures once a death has occurred; the price is taken
        // from the current step.
        if (coins >= buyprices[no - 1])
        {
            coins -= buyprices[no - 1];
            PlayerPrefs.SetInt("Coins", coins);
            print(PlayerPrefs.GetInt("Coins"));
            saveobj.gameObject.SetActive(false);
            player.gameObject.SetActive(true);
            player.transform.position = new Vector3(sceneobjs[0].transform.position.x, sceneobjs[0].transform.position.y + 0.5f, 0);
            player.transform.eulerAngles = new Vector3(0, 0, 0);
            player.gameObject.AddComponent<Rigidbody>();
            player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
            flipped = false;
            dead = false;
            adshown = false;
        }
        else
        {
            // If there are too few coins, the store opens with a spring scale animation instead.
            storeobj.gameObject.SetActive(true);
            iTween.ScaleTo(storeobj.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5, "easeType", iTween.EaseType.spring));
            adshown = false;
        }
        numberchecked = false;
    }

    public void SaveClose()
    {
        iTween.PunchScale(saveclose1.gameObject, iTween.Hash("x", 0.1, "y", 0.1f));
        // The one-second delay lets the punch animation play before the scene changes.
        Invoke("ReloadScene", 1);
    }

    bool adshown = false;
    public int[] buyprices;

    private void ShowAd()
    {
        if (!adshown)
        {
            adshown = true;
            
        }
    }

    private void ReloadScene()
    {
        SceneManager.LoadScene("LevelComplete");
    }

    public Text notext;
    public int no;
    bool numberchecked;

    /// <summary>
    /// Runs once per death through the numberchecked flag and raises the price step, which stays
    /// within 1..7; buyprices needs at least 7 entries.
    /// </summary>
    void CheckNumber()
    {
        if (!numberchecked)
        {
            numberchecked = true;
            no++;
            if (no > 7)
            {
                no = 7;
            }

            // Shows the coin price for the next revive.
            notext.text = buyprices[no - 1].ToString();
        }

    }

    public void BottleSound()
    {
        AudioSource playaudios = GetComponent<AudioSource>();
        playaudios.PlayOneShot(bottlesound);
    }

    public void FailSound()
    {
        AudioSource playaudios = GetComponent<AudioSource>();
        playaudios.PlayOneShot(failsound);
    }
}
