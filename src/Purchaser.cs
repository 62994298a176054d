using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys and restores the no-ads product. Once it is owned, ads are off for good.
/// </summary>
public class Purchaser : MonoBehaviour
{
    public string noAdsProductId = "remove_ads";
    public GameObject[] removeAdsButtons;

    public void BuyNonConsumable()
    {
        Store.Purchase(noAdsProductId, OnPurchaseResult);
    }

    public void RestorePurchases()
    {
        Store.Restore(noAdsProductId, OnPurchaseResult);
    }

    void OnPurchaseResult(bool owned)
    {
        if (!owned)
        {
            return;
        }
        EncryptedPlayerPrefs.SetInt(GameConstants.REMOVE_ADS, 1);
        foreach (GameObject button in removeAdsButtons)
        {
            button.SetActive(false);
        }
        admanager.AdManager.RemoveBanner();
    }
}
