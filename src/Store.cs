/*
 * Shows the stored coin count, refreshed every frame, and labels purchase buttons with strings
 * saved per SKU, using "BUY" when no string is stored. StoreActions turns button names into Google
 * Play purchases of SKUs 1 to 6, or shrinks the panel and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
    public Text cointext;
    public Text[] BuyPrices;

    void Start()
    {
        cointext.text = PlayerPrefs.GetInt("Coins").ToString();

        // Label ii uses allSkus[ii + 1], the same SKU that button Buy(ii+1) buys; index 0 is not
        // used here.
        for(int ii =0; ii < BuyPrices.Length; ii++)
        {
            BuyPrices[ii].text = PlayerPrefs.GetString(InAppPurchaseManager.allSkus[ii + 1], "BUY");
        }
    }

    // Update is called once per frame
    void Update()
    {
        cointext.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    public void StoreActions(string name1)
    {
        if(name1 == "storeclose")
        {
            iTween.ScaleTo(this.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.4, "easeType", iTween.EaseType.spring));
            // The 0.5 s delay lets the 0.4 s shrink finish before the panel is deactivated.
            Invoke("StoreClose", 0.5f);
        }

        if(name1 == "Buy1")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[1]);
        }

        if(name1 == "Buy2")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[2]);
        }

        if(name1 == "Buy3")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[3]);
        }

        if(name1 == "Buy4")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[4]);
        }

        if (name1 == "Buy5")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[5]);
        }

        if (name1 == "Buy6")
        {
            GoogleIAB.purchaseProduct(InAppPurchaseManager.allSkus[6]);
        }
    }

    void StoreClose()
    {
        this.gameObject.SetActive(false);
    }
}
