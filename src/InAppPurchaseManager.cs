using UnityEngine;
using Prime31;
using System.Collections.Generic;

/// <summary>
/// Google Play purchases: SKU 0 unlocks all guns, the others are coin packs with their coins in
/// allSkusCoins. The prices found are stored in PlayerPrefs under each SKU.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour
{
    public static string[] allSkus = { "unlock_all_guns", "coins_pack_1", "coins_pack_2", "coins_pack_3", "coins_pack_4" };
    public static int[] allSkusCoins = { 0, 5000, 15000, 40000, 100000 };

    void Awake()
    {
        GoogleIAB.queryInventorySucceededEvent += OnInventory;
        GoogleIAB.purchaseSucceededEvent += OnPurchased;
        GoogleIAB.purchaseFailedEvent += OnPurchaseFailed;
    }

    void Start()
    {
        GoogleIAB.queryInventory(allSkus);
    }

    void OnInventory(Dictionary<string, string> prices)
    {
        foreach (KeyValuePair<string, string> price in prices)
        {
            PlayerPrefs.SetString(price.Key, price.Value);
        }
    }

    void OnPurchased(string sku)
    {
        int index = System.Array.IndexOf(allSkus, sku);
        if (index == 0)
        {
            AdsManager.myScript.UnlockAll_Upgrades();
        }
        else
        {
            AdsManager.myScript.InAppPacks_Succes(allSkusCoins[index]);
        }
    }

    void OnPurchaseFailed(string error)
    {
        AdsManager.myScript.ShowToast("Purchase failed: " + error);
    }
}
