// Stand-in for the Google billing plug-in: answers unpaid; only a test's own call to answerPaid makes it answer paid.
using System;
using UnityEngine;

public static class GoogleIAB
{
    public static bool answerPaid;
    public static event Action<string> purchaseSucceededEvent;

    public static void purchaseProduct(string sku)
    {
        if (!answerPaid)
        {
            Debug.Log(sku + " was not paid");
            return;
        }
        purchaseSucceededEvent?.Invoke(sku);
    }
}
