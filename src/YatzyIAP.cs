using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store client for the one product of the game, the removal of ads (a non-consumable). It lives
/// across scenes and initializes the store on start, so GUIAdController knows about a purchase
/// before the shop is ever opened.
/// OnAdsPurchased reports the end of every store operation the shop waits for: initialization,
/// purchase and restore. success tells whether that operation went through; whether ads are
/// removed is read from IsRemoveAdsPurchased.
/// </summary>
public class YatzyIAP : MonoBehaviour, IStoreListener
{
    public const string RemoveAdsProductId = "com.lanrivo.yatzy.removeads";

    public event Action<bool, Product, PurchaseFailureReason> OnAdsPurchased;

    private IStoreController storeController;
    private IExtensionProvider storeExtensions;
    private bool initializing;
    private bool removeAdsOwned;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Asks the store for the product. Does nothing while a request is under way or once logged on;
    /// after a failed attempt it may be called again.
    /// </summary>
    public void Init()
    {
        if (initializing || IsLoggedOnStore())
            return;

        initializing = true;
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(RemoveAdsProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsLoggedOnStore()
    {
        return storeController != null && storeExtensions != null;
    }

    public bool IsRemoveAdsPurchased()
    {
        if (removeAdsOwned)
            return true;
        Product product = GetRemoveAdsProduct();
        return product != null && product.hasReceipt;
    }

    /// <summary>
    /// The store's localized price, empty until the store has answered.
    /// </summary>
    public string RemoveAdsPrice()
    {
        Product product = GetRemoveAdsProduct();
        if (product == null || product.metadata == null || product.metadata.localizedPriceString == null)
            return string.Empty;
        return product.metadata.localizedPriceString;
    }

    /// <summary>
    /// Starts buying the ad removal; source names the screen asking, for the log.
    /// </summary>
    public void PurchaseNoAds(string source)
    {
        Debug.Log("[iap] purchase " + RemoveAdsProductId + " from " + source);
        if (!IsLoggedOnStore())
        {
            Init();
            RaiseAdsPurchased(false, null, PurchaseFailureReason.PurchasingUnavailable);
            return;
        }

        Product product = GetRemoveAdsProduct();
        if (product == null || !product.availableToPurchase)
        {
            RaiseAdsPurchased(false, product, PurchaseFailureReason.ProductUnavailable);
            return;
        }
        storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// Restores earlier purchases (the store calls ProcessPurchase for each one it finds), then
    /// reports the end through OnAdsPurchased. Stores without a restore call give owned products at
    /// initialization, so there the current state is reported.
    /// </summary>
    public void RestorePurchases(string source)
    {
        Debug.Log("[iap] restore purchases from " + source);
        if (!IsLoggedOnStore())
        {
            Init();
            RaiseAdsPurchased(false, null, PurchaseFailureReason.PurchasingUnavailable);
            return;
        }

        IAppleExtensions apple = storeExtensions.GetExtension<IAppleExtensions>();
        if (apple == null)
        {
            OnRestoreFinished(true);
            return;
        }
        apple.RestoreTransactions(OnRestoreFinished);
    }

    void OnRestoreFinished(bool result)
    {
        Debug.Log("[iap] restore finished: " + result + ", ads removed: " + IsRemoveAdsPurchased());
        RaiseAdsPurchased(result, GetRemoveAdsProduct(), PurchaseFailureReason.Unknown);
    }

    Product GetRemoveAdsProduct()
    {
        if (storeController == null || storeController.products == null)
            return null;
        return storeController.products.WithID(RemoveAdsProductId);
    }

    void RaiseAdsPurchased(bool success, Product product, PurchaseFailureReason reason)
    {
        if (OnAdsPurchased != null)
            OnAdsPurchased(success, product, reason);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        initializing = false;
        storeController = controller;
        storeExtensions = extensions;
        Debug.Log("[iap] store initialized, ads removed: " + IsRemoveAdsPurchased());
        RaiseAdsPurchased(true, GetRemoveAdsProduct(), PurchaseFailureReason.Unknown);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        initializing = false;
        Debug.LogWarning("[iap] store initialization failed: " + error);
        RaiseAdsPurchased(false, null, PurchaseFailureReason.PurchasingUnavailable);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        if (product != null && product.definition != null && product.definition.id == RemoveAdsProductId)
        {
            removeAdsOwned = true;
            Debug.Log("[iap] ads removed");
            RaiseAdsPurchased(true, product, PurchaseFailureReason.Unknown);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("[iap] purchase failed: " + reason);
        RaiseAdsPurchased(false, product, reason);
    }
}
