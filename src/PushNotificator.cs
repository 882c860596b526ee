/*
 * Sets up push and local notifications when started. It initializes the push service with
 * HandleNotification as the open handler, turns off vibration and in-app alerts, subscribes to the
 * tester event, and reschedules reminders. The tester event writes a push tag of 1 or 0. An opened
 * notification with extra data can add coins or set one character of a stored unlock string.
 * Reminder IDs come from a counter kept in PlayerPrefs, so they keep increasing across runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PushNotificator : MonoBehaviour {
    public static string PushTag = string.Empty;
	/// <summary>
	/// In-memory copy of the counter that is stored under wklyNotificationID.
	/// </summary>
	private	static int wklyNotificationID;

    void Start()
    {
        OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
        OneSignal.EnableVibrate(false);
        OneSignal.EnableInAppAlertNotification(false);

        GameConfigs2015.TesterEventIm += new GameConfigs2015.TesterIam(imtester);
        ShowLocalNotification(0);

    }

    void OnDestroy()
    {
        // Removes the handler from the static event, so it no longer calls into this destroyed
        // object.
        GameConfigs2015.TesterEventIm -= imtester;
    }

    private void imtester(bool iam)
    {
        if (iam)
        {
            Debug.Log("I'm tester..");
            setPushTag("testertimuz", "1");
        }
        else
        {
            Debug.Log("I'm Not tester..");
            setPushTag("testertimuz", "0");
        }
    }

    // This gets called when the user opens the notification.
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        print("GameControllerExample:HandleNotification:message" + message);

        // Data is applied only when isActive is false. Otherwise the notification is just logged.
        if (additionalData != null && isActive==false)
        {


            if (additionalData.ContainsKey("coins"))
            {
                // int.Parse throws if the value is not an integer, so the payload must carry a
                // number.
                int num = int.Parse(additionalData["coins"].ToString());
                int currentCoins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);

                currentCoins += num;
                PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, currentCoins);
				
				if(gameConfigs.mee != null)
					gameConfigs.mee.jarToast(additionalData["coins"].ToString()+ " Coins added successfully..");
            }
			
            if (additionalData.ContainsKey("train"))
            {
                int num = int.Parse(additionalData["train"].ToString());
                // Removing one character and then inserting "1" at the same index replaces it, and
                // the length stays the same. Example: stored "1000" with num=2 becomes "100", then
                // "1010". num must be below the string length, or Remove throws.
                string trainsCurrentData = PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString, "1000000000").Remove(num, 1);
                string newTrainsData = trainsCurrentData.Insert(num, "1");
                PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, newTrainsData);

                Debug.Log("trains push data " + newTrainsData);
            }
        }
        else
        {
            Debug.Log("Push Opened=additiondataw=" + additionalData + " isActive=" + isActive);
        }

    }
	

    public static void setPushTag(string key, string value)
    {
        OneSignal.SendTag(key, value);
    }


    /// <summary>
    /// Clears every pending notification, then schedules five reminders at 3, 6, 9, 12 and 15 days.
    /// Example: i=1 gives 3*24*60*60 = 259200 seconds.
    /// </summary>
    public static void ShowLocalNotification(int seconds)
    {  

        ClearLocalNotifications();
		for (int i = 1; i < 6; i++) {

            ShowWeeklyNotification(i * 3 * 24 * 60 * 60);

        }

    }

	public static void ClearLocalNotifications(){
		LocalNotification.CancelAll();
	}

    //Weekly local notification
    public static void ShowWeeklyNotification(int seconds)
    {
        int rnd = UnityEngine.Random.Range(0, localNotifList.Length);
        Debug.Log("----wklyNotification rnd::" + rnd);

        // The counter is read back from PlayerPrefs before incrementing, so IDs continue from the
        // last run. With no stored key, the static starts at 0 and the first ID is 1.
        if (PlayerPrefs.HasKey("wklyNotificationID"))
        {
            wklyNotificationID = PlayerPrefs.GetInt("wklyNotificationID");
        }
        wklyNotificationID++;
        // The message is picked at random from localNotifList each time.
        LocalNotification.SendNotification(wklyNotificationID, seconds, localNotifList[rnd]);
        PlayerPrefs.SetInt("wklyNotificationID", wklyNotificationID);
    }
    private static string localNotifText = "Lives full - Come back to Pastry Mania..!";
    private static string[] localNotifList =new string[] {
        "Yummy, Tasty, Delicious Pastries awaits you!",
        "Come back to Pastry Mania and play the next level!",
        "We miss you @ Pastry Mania",
        "Get ready to conquer Pastry World! Play Now!" };
    private string notificationText = "Pushwoosh is not initialized";
	
}
