/*
 * Runs the game scene: it resets the static score, picks a random panel sprite and drives the
 * character carousel, unlock purchase, pause, retry and home actions. The static player value is a
 * 1-based index; players[player-1] is the centred character. Left and Right slide playersholder by
 * -2 units per step, tween the old and new characters' scales, then call CheckLocks. CheckLocks
 * reads the "PlayerN" key from PlayerPrefs and shows the buy button with its price from buydummy
 * when that key is not 1. Pausing sets Time.timeScale to 0 and HidePause sets it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour {

	public int[] buydummy;
	public Image buy;
	public Text buytext;
	public GameObject pauseobj;
	public Image leftimg;
	public Image rightimg;
	public Text scoretext;
	public Text bestscoretext;

	/// <summary>
	/// Static, so LevelComplete can read the final value after the scene changes.
	/// </summary>
	public static int score=0;
	public static GameManager instance=null;
	public GameObject[] players;
	/// <summary>
	/// Static, so the chosen character keeps its value across scene loads, including RetryLevel's
	/// reload.
	/// </summary>
	public static int player=1;
	public GameObject playersholder;
	public bool unlocked;

	public Image panelimage;
	public Sprite[] panelimages;
	public static int panelindex;

	void Awake(){
		if(gameConfigs.mee != null){
			gameConfigs.mee.runActions(gameConfigs.INGAME_page, 1);
			GSConfig.CheckAchievments();
		}
		score=0;
		// Written on every game start, so the first character never shows a buy button.
		PlayerPrefs.SetInt("Player1",1);
		// panelindex is static so LevelComplete can show the same panel sprite.
		panelindex=Random.Range(0,panelimages.Length);
		panelimage.GetComponent<Image>().sprite=panelimages[panelindex];
		instance=this;
		CheckLocks();
		bestscoretext.text="BEST: "+PlayerPrefs.GetInt("BestScore").ToString();
		// Example: player=3 gives x = (3-1) * -2 = -4.
		float value=(player-1)*-2;
		iTween.MoveTo(playersholder,iTween.Hash("x",value,"time",0.1f,"easeType",iTween.EaseType.linear));
		iTween.ScaleTo(players[player-1].gameObject,iTween.Hash("x",1,"y",1,"time",0.1f,"easeType",iTween.EaseType.linear));
	}
	void UnLockAll(){
		for(int i=0;i<players.Length;i++){
			string name="Player"+(i+1).ToString();
			PlayerPrefs.SetInt(name,1);
		}
	}
	void CheckLocks(){
		string name="Player"+player.ToString();
		// GetInt returns 0 for a missing key, so a character that was never bought counts as
		// locked.
		if(PlayerPrefs.GetInt(name)==1){
			unlocked=true;
			buy.gameObject.SetActive(false);
		}else{
			unlocked=false;
			buy.gameObject.SetActive(true);
			// The price array uses the same 1-based offset as players.
			buytext.text=buydummy[player-1].ToString();

		}

	}
	public void GameActions(string name1){
		if(name1=="pause"){
			print("pause");
			// Pause requests are ignored while saveobj is showing.
			if(!Player.instance.saveobj.activeInHierarchy){
				Invoke("ShowPause",0.5f);
			}
		}
	}
	public void HidePlayers(){
		for(int i=0;i<players.Length;i++){
			if((player-1)!=i){
				players[i].gameObject.SetActive(false);

			}
		}
		leftimg.gameObject.SetActive(false);
		rightimg.gameObject.SetActive(false);
	}

	public void IncreaseScore(){
		score++;
		scoretext.text=score.ToString();
		// BestScore is saved on every increment, not only when the run ends.
		if(score>PlayerPrefs.GetInt("BestScore")){
			PlayerPrefs.SetInt("BestScore",score);
		}
	}
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!Player.instance.saveobj.activeInHierarchy){
				// The two checks run in sequence. When time is running, ShowPause is only
				// scheduled, so timeScale is still nonzero at the second check and the pause is
				// not hidden again in the same frame.
				if(Time.timeScale!=0){
					Invoke("ShowPause",0.5f);
				}
				if(Time.timeScale==0){
					HidePause();
				}
			}
		}
	}
	public void Left(){
		if(player>1){
			player--;
			float value=(player-1)*-2;
			iTween.MoveTo(playersholder,iTween.Hash("x",value,"time",0.5f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(players[player-1].gameObject,iTween.Hash("x",1,"y",1,"time",0.5f,"easeType",iTween.EaseType.linear));
			// Example: moving from 3 to 2 grows players[1] to full size and shrinks players[2],
			// the old character, to 0.8.
			iTween.ScaleTo(players[player].gameObject,iTween.Hash("x",0.8,"y",0.8,"time",0.5f,"easeType",iTween.EaseType.linear));
			print(player);
			CheckLocks();
		}
	}
	public void Right(){
		if(player<12){
			player++;
			float value=(player-1)*-2;
			iTween.MoveTo(playersholder,iTween.Hash("x",value,"time",0.5f,"easeType",iTween.EaseType.linear));
			// Example: moving from 2 to 3 shrinks players[1] to 0.8 and grows players[2] to full
			// size.
			iTween.ScaleTo(players[player-2].gameObject,iTween.Hash("x",0.8,"y",0.8,"time",0.5f,"easeType",iTween.EaseType.linear));
			iTween.ScaleTo(players[player-1].gameObject,iTween.Hash("x",1,"y",1,"time",0.5f,"easeType",iTween.EaseType.linear));
			print(player);
			CheckLocks();
		}
	}
	public void Retry(){
		// As in Home: Invoke uses scaled time, so time must run for the reload to come while paused.
		Time.timeScale=1;
		Invoke("RetryLevel",1.0f);

	}
	void RetryLevel(){
		print("reached");
		Application.LoadLevel(Application.loadedLevel);
	
	}
	public void ShowPause(){
		if(!Player.instance.saveobj.activeInHierarchy){
			pauseobj.gameObject.SetActive(true);
			// A timeScale of 0 also freezes physics and any scaled-time Invoke until HidePause
			// runs.
			Time.timeScale=0;
		}
		
	}
	public void HidePause(){
		pauseobj.gameObject.SetActive(false);
		Time.timeScale=1;
	}
	public void Home(){
		Time.timeScale=1;
		Invoke("HomePage",0.5f);
	}
	public void MoreGames(){
		Application.OpenURL("market://search?q=pub:Sample Studio");
	}
	void HomePage(){
		Application.LoadLevel("Menu");
	}
	public void BuyNew(){
		int coins=PlayerPrefs.GetInt("Coins");
		// Coins are deducted only when the balance covers the price. Otherwise the store panel
		// from the Player component on this same GameObject springs open.
		if(coins>=buydummy[player-1]){
			coins-=buydummy[player-1];
			PlayerPrefs.SetInt("Coins",coins);
			string name="Player"+player.ToString();
			PlayerPrefs.SetInt(name,1);
			CheckLocks();
		}else{
			print("reached");
			gameObject.GetComponent<Player>().storeobj.SetActive(true);
			iTween.ScaleTo(GetComponent<Player>().storeobj.gameObject,iTween.Hash("x",1,"y",1,"time",0.5,"easeType",iTween.EaseType.spring));
		}
	}
}
