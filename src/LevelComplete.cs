/*
 * Runs the level-complete screen. It shows GameManager's static score and the stored best score,
 * reuses the panel sprite that the game scene chose, resubmits the best score to the leaderboard,
 * and after 0.15 s runs the page's configured actions. CompleteActions maps button names to retry,
 * rate, share, more games, home, or a rewarded video that adds 10 coins when the video finishes.
 * Scene loads wait 0.5 s, so the button punch animation can play first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

	public GameObject videoobj;
	public GameObject home;
	public GameObject retry;
	public GameObject share;
	public GameObject rate;
	public Text score;
	public Text bestscore;
	public Image panel;
	public Sprite[] panelimages;

	static Action<ShowResult> av;
	private string subject="Water Bottle Flip Challenge";
	private string body="https://play.google.com/store/apps/details?id=com.mellelix.waterbottleflipchallenge";
	// Use this for initialization
	void Start () {
		// Initialize runs only when ads are not yet initialized, so returning to this scene does
		// not initialize them again.
		if (!Advertisement.isInitialized) {
			//If UnityAds are not initialized, we go to Initialize methed
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);//'false' turns test mode off
		}
		// The index comes from GameManager.Awake, so this array needs at least as many sprites as
		// the game scene's array.
		panel.gameObject.GetComponent<Image>().sprite=panelimages[GameManager.panelindex];
		score.text=GameManager.score.ToString();
		bestscore.text=PlayerPrefs.GetInt("BestScore").ToString();

		// The best score is resubmitted on every completion.
		Prime31.PlayGameServices.submitScore(GSConfig.LeaderBoardID,PlayerPrefs.GetInt("BestScore"),string.Empty);

		Invoke("ShowAd",0.15f);
	}

	void ShowAd()
	{
		// When the config object is absent, the page actions and the button hiding are both
		// skipped.
		if(gameConfigs.mee != null)
		{
			gameConfigs.mee.runActions(gameConfigs.LEVELCOMPLETE_page, 2);
			PlusButtonsAPIExample.mee.HideButtons();
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Invoke("MenuPage",0.5f);
		}
	}
	void MenuPage(){
		Application.LoadLevel("Menu");
	}
	public void CompleteActions(string name1){
		if(name1=="retry"){
			iTween.PunchScale(retry.gameObject,iTween.Hash("x",0.1,"y",0.1f));
			Invoke("Retry",0.5f);

		}
		if(name1=="rate"){
			iTween.PunchScale(rate.gameObject,iTween.Hash("x",0.1,"y",0.1f));
			Rate();

		}
		if(name1=="share"){
			iTween.PunchScale(share.gameObject,iTween.Hash("x",0.1,"y",0.1f));
			shareText();
			
		}
		if(name1=="moregames"){
			Application.OpenURL("market://search?q=pub:Sample Studio");
			
		}
		// The earlier branches are independent checks. Each name matches only one of them, so a
		// call triggers at most one action.
		if (name1 == "home") {
			iTween.PunchScale (home.gameObject, iTween.Hash ("x", 0.1, "y", 0.1f));
			Invoke ("MenuPage", 0.5f);
		} else if (name1 == "video") {
            iTween.PunchScale(videoobj.gameObject, iTween.Hash("x", 0.1, "y", 0.1f));

            // If no rewarded video is ready, the tap only animates the button.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                Advertisement.Show("rewardedVideo", new ShowOptions
                {
                    resultCallback = result => {
                        Debug.Log("UnityAdsss=" + result.ToString());
                        // The result is compared by its enum name. Only a finished video pays out;
                        // skipped or failed results give nothing.
                        if (result.ToString() == "Finished")
						{
                            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 10); // Coins increase by 10
							if(gameConfigs.mee != null)
								gameConfigs.mee.jarToast("Congratulations! +10 cubes added.");
                        }
                    }
                });
            }

        }
    }
	void Retry(){
		Application.LoadLevel("Game");
	}
	void Rate(){
		Application.OpenURL("market://details?id=com.mellelix.waterbottleflipchallenge");
	}

	/// <summary>
	/// Builds an ACTION_SEND intent with plain-text subject and body, then starts it from the
	/// current Unity activity. It uses AndroidJavaClass, so it works only on Android.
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
