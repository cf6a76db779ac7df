using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

//IStoreListener: Defines methods that Unity Codeless IAP uses to interact with the stores.
public class IAPManager : MonoBehaviour, IStoreListener {
    
    /// <summary>
    /// These IDs must match the store's product IDs. They are also the keys compared in
    /// ProcessPurchase and passed to GetProductPrice and CheckPurchase.
    /// </summary>
    public static string coinPackSmall_Consumable = "com.taldalia.omino.coinpack_small";
    public static string coinPackLarge_Consumable = "com.taldalia.omino.coinpack_large";
    public static string doubleCoins_NonConsumable = "com.taldalia.omino.doublecoins";
    public static string noAds_NonConsumable = "com.taldalia.omino.noads";
    
    //singleton
    public static IAPManager instance;

    #region Initialize 
    // keeps track of the stores that support the items expected in game - gets stocked when IAPManager is initialized
    private static IStoreController m_StoreController; 
    /// <summary>
    /// Static, so the store connection outlives destroyed duplicates and scene reloads.
    /// IsInitialized requires both references.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;

    private string priceString;
    private decimal price;
    private string currency;
    #endregion

    #region Awake() for Singleton
    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;

            //Sets this to not be destroyed when reloading scene
            DontDestroyOnLoad(gameObject);

            //If instance already exists and it's not this:
        }
        else if (instance != this)
        {

            //Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
            Destroy(gameObject);
            return;
        }

        // Only the surviving instance gets here, and the static check keeps a later one from
        // initialising again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    #endregion

    //Marks the beginning of the communication with the stores. 
    #region InitializePurchasing()
    public void InitializePurchasing()
    {
        //If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            //... we are done here.
            return;
        }

        //Create the initialization "shopping list" and fill it up with the types/bundles of products that we wants to buy
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 

        // Add names of the consumable products
        builder.AddProduct(coinPackSmall_Consumable, ProductType.Consumable);
        // Consumables can be bought repeatedly, while non-consumables stay owned and carry a
        // receipt.
        builder.AddProduct(coinPackLarge_Consumable, ProductType.Consumable);

        // Add names of the Non-Consumable products
        builder.AddProduct(doubleCoins_NonConsumable, ProductType.NonConsumable);
        builder.AddProduct(noAds_NonConsumable, ProductType.NonConsumable);

        // Call IAP process
        // IStoreListener - Implement this interface to receive messages from IAP. This is a callback interface, when call IAP has done or messages failed.
        UnityPurchasing.Initialize(this, builder);

    }
    #endregion

    // checks if it IAP has been initialized
    #region IsInitialized()
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    #endregion

    //store specific buy methods:
    //These methods convert to correct store-specific product ID and processes the purchases

    #region BuySmallCoinPack()
    public void BuySmallCoinPack()
    {
        // All buy methods do nothing until initialisation succeeds, or when the store reports the
        // product as unavailable.
        BuyProductID(coinPackSmall_Consumable);
    }
    #endregion

    #region BuyLargeCoinPack()
    public void BuyLargeCoinPack()
    {
        BuyProductID(coinPackLarge_Consumable);
    }
    #endregion

    #region BuyDoubleCoins()
    public void BuyDoubleCoins()
    {
        BuyProductID(doubleCoins_NonConsumable);
    }
    #endregion

    #region BuyNoAds()
    public void BuyNoAds()
    {
        BuyProductID(noAds_NonConsumable);
    }
    #endregion

    //generic buy method
    //takes in productId and checks that the product exists and that it is available for purchase
    //Buys the product that has a matching id (not store-specific)
    #region BuyProductID()
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product.
                m_StoreController.InitiatePurchase(product);
            }
        }
    }
    #endregion

    #region OnInitialized()

    // IStoreListener - An interface for listeners that receive notifications from the Unity IAP system during its initialization and purchasing phases.

    //Called when listener is notified that StoreController is ready to ready to make store-specific purchases on behalf of the user
    //Gets called after a successful listener registration and the underlying Unity IAP setup successfully completes.
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing.
        m_StoreController = controller;
        // These are set only here. After OnInitializeFailed they stay null, so buys do nothing,
        // prices come back null and CheckPurchase returns false.
        m_StoreExtensionProvider = extensions;
    }
    #endregion

    #region OnInitializeFailed()
    //Gets called if store fails to load due to reasons stated in InitializationFailureReason
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }
    #endregion

    //Called after stores respond to purchase requests made by buying product methods and
    //gets called if purchase is successful
    #region ProcessPurchase()
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // IDs are matched ordinally against the four products. Any other ID still returns Complete
        // with no effect.
        if (String.Equals(args.purchasedProduct.definition.id, coinPackSmall_Consumable, StringComparison.Ordinal))
        {
            GameManager.instance.LoadSmallCoinPack();
            MenuController.instance.OpenPopupSuccess();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, coinPackLarge_Consumable, StringComparison.Ordinal))
        {
            GameManager.instance.LoadLargeCoinPack();
            MenuController.instance.OpenPopupSuccess();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, doubleCoins_NonConsumable, StringComparison.Ordinal))
        {
            GameManager.instance.doubleCoins = true;
            SaveLoadManager.SetPlayerInfo();
            // The flag is saved on every delivery, but the success popup shows only when the
            // product has no receipt.
            if (!m_StoreController.products.WithID(doubleCoins_NonConsumable).hasReceipt)
            {
                MenuController.instance.OpenPopupSuccess();
            }            
        }

        else if (String.Equals(args.purchasedProduct.definition.id, noAds_NonConsumable, StringComparison.Ordinal))
        {
            // Removing ads and saving the flag gives the same result when the purchase is
            // delivered again.
            AdManager.instance.RemoveAds();
            GameManager.instance.showAds = false;
            SaveLoadManager.SetPlayerInfo();
            if (!m_StoreController.products.WithID(noAds_NonConsumable).hasReceipt)
            {
                MenuController.instance.OpenPopupSuccess();
            }
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }
    #endregion

    //Called if purchase fails 
    #region OnPurchaseFailed()
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Every failure reason, including a user cancel, opens the failure popup.
        MenuController.instance.OpenPopupFailure();
    }
    #endregion

    // Get product price
    public string GetProductPrice(string productID)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // USD prices use the store's localized string. Other currencies are shown as amount
            // plus ISO code, e.g. 0.99 and EUR give "0.99 EUR".
            if (m_StoreController.products.WithID(productID).metadata.isoCurrencyCode == "USD")
            {
                priceString = m_StoreController.products.WithID(productID).metadata.localizedPriceString;
            }
            else
            {
                price = m_StoreController.products.WithID(productID).metadata.localizedPrice;
                currency = m_StoreController.products.WithID(productID).metadata.isoCurrencyCode;
                priceString = price.ToString() + " " + currency;
            }
            return priceString;
        }

        return null;
    }

    public bool CheckPurchase(string productID)
    {
        if (IsInitialized())
        {
            // Before initialisation this returns false even for owned products.
            return m_StoreController.products.WithID(productID).hasReceipt;
        }

        return false;
    }
}
