/// <summary>
/// PlayerPrefs keys that push rewards use. Coins go to "Coins", the key the rest of the game earns and
/// spends.
/// </summary>
public static class GlobalVariables
{
    public const string sTotalCoinsAvaliable = "Coins";
    public const string sTrainsUnlockedString = "TrainsUnlocked";
}
