using UnityEngine;

/// <summary>
/// The store's skus: index 0 removes ads, 1 to 6 are the coin packs bought with Buy1 to Buy6. A paid
/// purchase is granted here, with no scene object: the static constructor listens to billing.
/// </summary>
public static class InAppPurchaseManager
{
    public static string[] allSkus = { "remove_ads", "coins_100", "coins_250", "coins_500", "coins_1000", "coins_2500", "coins_5000" };
    private static int[] packCoins = { 0, 100, 250, 500, 1000, 2500, 5000 };

    static InAppPurchaseManager()
    {
        GoogleIAB.purchaseSucceededEvent += PurchaseSucceeded;
    }

    private static void PurchaseSucceeded(string sku)
    {
        int index = System.Array.IndexOf(allSkus, sku);
        if (index == 0)
        {
            PlayerPrefs.SetInt("NoAds", 1);
        }
        if (index > 0)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + packCoins[index]);
        }
    }
}
