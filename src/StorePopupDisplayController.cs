/*
 * Fills in store popup buttons each time the popup is shown. Prices come from IAPManager, with
 * "N/A" when no price is returned. On the object named Popup_Store, the no-ads and double-coins
 * buttons also switch to a grey "acquired" state once owned, with their colliders disabled. The
 * coin pack prices are set on every object using this component.
 */
using UnityEngine;
using TMPro;

public class StorePopupDisplayController : MonoBehaviour {
    public GameObject doubleCoinButtonGreen;
    public GameObject doubleCoinButtonGrey;
    public GameObject doubleCoinPrice;
    public GameObject doubleCoinAcquiredText;

    public GameObject noAdsButtonGreen;
    public GameObject noAdsButtonGrey;
    public GameObject noAdsPrice;
    public GameObject noAdsAcquiredText;

    public BoxCollider2D noAdsButtonCollider;
    public BoxCollider2D doubleCoinButtonCollider;

    public TextMeshPro smallCoinPackPriceText;
    public TextMeshPro largeCoinPackPriceText;
    public TextMeshPro noAdsPriceText;
    public TextMeshPro doubleCoinPriceText;

    void OnEnable() {
        // Only the object named exactly Popup_Store updates the non-consumable buttons; other
        // popups with this component refresh only the coin pack prices.
        if (gameObject.name == "Popup_Store")
        {
            SetDoubleCoinButton();
            SetNoAdsButton();
        }
        SetSmallCoinPackButton();
        SetLargeCoinPackButton();
    }

    void SetNoAdsButton() {
        // showAds still true means no-ads has not been bought, so the purchasable green button is
        // shown.
        if (GameManager.instance.showAds) {
            EnableNoAdsButton();
        }
        else {
            DisableNoAdsButton();
        }
    }

    void EnableNoAdsButton() {
        //Priceng
        if (IAPManager.instance.GetProductPrice(IAPManager.noAds_NonConsumable) != null)
        {
            noAdsPriceText.text = IAPManager.instance.GetProductPrice(IAPManager.noAds_NonConsumable);
        }
        else
        {
            noAdsPriceText.text = "N/A";
        }

        //Button Activation
        noAdsButtonGreen.SetActive(true);
        noAdsPrice.SetActive(true);

        noAdsButtonGrey.SetActive(false);
        noAdsAcquiredText.SetActive(false);
    }

    void DisableNoAdsButton() {
        noAdsButtonGreen.SetActive(false);
        noAdsPrice.SetActive(false);

        noAdsButtonGrey.SetActive(true);
        noAdsAcquiredText.SetActive(true);

        // Disabling the collider stops taps on the greyed button.
        noAdsButtonCollider.enabled = false;
    }

    void SetDoubleCoinButton() {
        // doubleCoins true means it is already owned, so the button is greyed out.
        if (GameManager.instance.doubleCoins) {
            DisableDoubleCoinsButton();
        }
        else {
            EnableDoubleCoinsButton();
        }
    }

    void EnableDoubleCoinsButton() {
        //Priceng
        if (IAPManager.instance.GetProductPrice(IAPManager.doubleCoins_NonConsumable) != null)
        {
            doubleCoinPriceText.text = IAPManager.instance.GetProductPrice(IAPManager.doubleCoins_NonConsumable);
        }
        else
        {
            doubleCoinPriceText.text = "N/A";
        }

        //Button activation
        doubleCoinButtonGreen.SetActive(true);
        doubleCoinPrice.SetActive(true);

        doubleCoinButtonGrey.SetActive(false);
        doubleCoinAcquiredText.SetActive(false);
    }

    void DisableDoubleCoinsButton() {
        doubleCoinButtonGreen.SetActive(false);
        doubleCoinPrice.SetActive(false);

        doubleCoinButtonGrey.SetActive(true);
        doubleCoinAcquiredText.SetActive(true);

        doubleCoinButtonCollider.enabled = false;
    }

    void SetSmallCoinPackButton()
    {
        // Coin packs are consumable and can be bought again, so only their price text is
        // refreshed, with no enabled or disabled state.
        if (IAPManager.instance.GetProductPrice(IAPManager.coinPackSmall_Consumable) != null)
        {
            smallCoinPackPriceText.text = IAPManager.instance.GetProductPrice(IAPManager.coinPackSmall_Consumable);
        }
        else
        {
            smallCoinPackPriceText.text = "N/A";
        }
    }

    void SetLargeCoinPackButton()
    {
        if (IAPManager.instance.GetProductPrice(IAPManager.coinPackLarge_Consumable) != null)
        {
            largeCoinPackPriceText.text = IAPManager.instance.GetProductPrice(IAPManager.coinPackLarge_Consumable);
        }
        else
        {
            largeCoinPackPriceText.text = "N/A";
        }
    }
}
