/*
 * Runs the main menu. On start, when the config object exists, it runs the menu actions, shows the
 * plus buttons and resubmits the best score. It also seeds first-run PlayerPrefs, springs the
 * title in from zero scale and forces sound on. The exit panel is shown or hidden by scale alone:
 * 1.2 to show, 0 to hide. MenuActions ignores every button except yes and no while the store is
 * active or that panel's x scale is not 0.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	public GameObject title;
	public GameObject menuobj;
	public GameObject exitobj;
	public Sprite son;
	public Sprite soff;
	public Image soundobj;
	/// <summary>
	/// Static, but Start sets it back to true each time the menu loads.
	/// </summary>
	public static bool sound=true;
	public GameObject store;

	private string subject="Water Bottle Flip Challenge";
	private string body="https://play.google.com/store/apps/details?id=com.mellelix.waterbottleflipchallenge";
	// Use this for initialization
	void Start () {
		if(gameConfigs.mee != null){
			gameConfigs.mee.runActions(gameConfigs.MENU_page, 1);
			PlusButtonsAPIExample.mee.ShoweButtons();
			Prime31.PlayGameServices.submitScore(GSConfig.LeaderBoardID,PlayerPrefs.GetInt("BestScore"),string.Empty);
		}

		// Dummy works as a first-run flag. GetInt returns 0 when the key is absent, so the
		// defaults (Player1 unlocked, best 0, 20 coins) are written once; setting Dummy to 1 keeps
		// them from being written again.
		if(PlayerPrefs.GetInt ("Dummy") <= 0){
			PlayerPrefs.SetInt ("Player1", 1);
			PlayerPrefs.SetInt ("BestScore", 0);
			PlayerPrefs.SetInt ("Dummy", 1);
			PlayerPrefs.SetInt ("Coins", 20);
		}
		iTween.ScaleFrom(title.gameObject,iTween.Hash("x",0,"y",0,"z",0,"time",0.5,"easeType",iTween.EaseType.spring));
		sound=true;
		CheckSound();
	}
	void CheckSound(){
		// The image is the reverse of the state: soff is shown while sound is on, and son while it
		// is off.
		if(sound==true){
			AudioListener.volume=1;
			soundobj.GetComponent<Image>().sprite=soff;	
		}
		if(sound==false){
			AudioListener.volume=0;
			soundobj.GetComponent<Image>().sprite=son;	
		}
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape opens the exit page only while the main menu panel is active.
			if(menuobj.gameObject.activeInHierarchy){
				ShowExitPage();
			}
		}
	}
	void ShowExitPage(){
		exitobj.transform.localScale=new Vector3(1.2f,1.2f,1.2f);
	}
	public void MenuActions(string name1){
		if(!store.gameObject.activeInHierarchy){
			// This exact comparison with 0 works because "no" sets the scale to exactly 0.
			if(exitobj.transform.localScale.x==0){
				if(name1=="Play"){
					Invoke("NextLevel",0.5f);
				}
				if(name1=="moregames"){
					Application.OpenURL("market://search?q=pub:Sample Studio");
				}
				if(name1=="noads"){
					// Always purchases the first SKU in the list.
					GoogleIAB.purchaseProduct (InAppPurchaseManager.allSkus[0]);
					print("noads");
				}
				if(name1=="leaderboard"){
					GSConfig.ShowLeaderBoard();
					print("leaderboard");
				}
				if(name1=="achievements"){
					GSConfig.ShowAchievements();
					print("achievements");
				}
				if(name1=="sound"){
					sound=!sound;
					CheckSound();
					print("sound");
				}
				if(name1=="store"){
					store.gameObject.SetActive(true);
					iTween.ScaleTo(store.gameObject,iTween.Hash("x",1,"y",1,"time",0.5,"easeType",iTween.EaseType.spring));
					print("store");
				}
				if(name1=="rate"){
					Application.OpenURL("market://details?id=com.mellelix.waterbottleflipchallenge");
				}
				if(name1=="share"){
					shareText();
				}
			}
		}
		// These sit outside the gate, so they still work while the exit panel blocks the other
		// buttons.
		if(name1=="yes"){
			Application.Quit();
		}
		if(name1=="no"){
			exitobj.transform.localScale=new Vector3(0,0,0);
		}
	}
	void NextLevel(){
		PlusButtonsAPIExample.mee.HideButtons();
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Same Android share intent as LevelComplete's, using this class's own subject and body.
	/// </summary>
	public void shareText(){
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");       
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
