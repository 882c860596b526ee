// Stand-in for the publisher's ad SDK (gameConfigs, GameConfigs2015, PlusButtonsAPIExample): prints the ads, toasts and buttons it would show.
using UnityEngine;

public class gameConfigs
{
    public static gameConfigs mee = new gameConfigs();
    public const string INGAME_page = "ingame", MENU_page = "menu", LEVELCOMPLETE_page = "levelcomplete";

    public void runActions(string page, int n)
    {
        if (PlayerPrefs.GetInt("NoAds") == 1) Debug.Log("no ads: skips the " + page + " ad");
        else Debug.Log("ad " + n + " for the " + page + " page");
    }

    public void jarToast(string text) => Debug.Log("toast " + text);
}

public class GameConfigs2015
{
    public delegate void TesterIam(bool iam);
    public static event TesterIam TesterEventIm;

    /// <summary>The SDK reports whether this device is a tester.</summary>
    public static void ReportTester(bool iam) => TesterEventIm?.Invoke(iam);
}

public class PlusButtonsAPIExample
{
    public static PlusButtonsAPIExample mee = new PlusButtonsAPIExample();
    public bool shown;

    public void ShoweButtons() => Debug.Log("extra buttons shown: " + (shown = true));
    public void HideButtons() => Debug.Log("extra buttons shown: " + (shown = false));
}
