/*
 * Drives the shop screen for a single remove-ads product through a YatzyIAP component found in the
 * scene. Start logs the visit to Firebase and Unity Analytics, subscribes PurchaseCompleted to the
 * purchase event, and initializes the store when it is not logged on. RefreshProducts then chooses
 * which of the buy button, owned badge and restore button are shown. Buying and restoring both
 * show a working animation. The purchase result arrives through PurchaseCompleted, which hides the
 * animation, refreshes the display and shows a localized error for some failure reasons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using System;

public class IAPController : MonoBehaviour
{
    YatzySceneLoader loader;
    public Transform workingAnimation;
    public Transform errorMessage;
    public Text errorMessageText;
    public Transform noAdsProduct;
    public Transform noAdsPurchased;
    public GameObject restorePurchaseButton;
    YatzyIAP iap;

    private void Awake()
    {
        iap = FindObjectOfType<YatzyIAP>();
        workingAnimation.gameObject.SetActive(false);
        
        var noAdsPriceLoc = I2.Loc.LocalizationManager.GetTermTranslation("Shop_BuyButton");
        // If the localization term is null or empty, "Buy {0}" is used instead.
        if (noAdsPriceLoc == null || noAdsPriceLoc.Length == 0)
        {
            noAdsPriceLoc = "Buy {0}";
        }
        // No price is known yet, so {0} is filled with an empty string and Trim removes the
        // leftover space. For example, "Buy {0}" becomes "Buy".
        noAdsProduct.GetComponentInChildren<Text>().text = string.Format(noAdsPriceLoc, string.Empty).Trim();
    }

    private void Start()
    {
        loader = FindObjectOfType<YatzySceneLoader>();
        FirebaseAnalytics.LogEvent("shop_menu");
        Analytics.CustomEvent("shop-menu", new Dictionary<string, object>
        {
            { "success", true }
        });
        // Without a YatzyIAP the shop closes at once. The loader is assigned above, so Back can
        // still pop the scene.
        if (iap == null)
        {
            Back();
            return;
        }
        iap.OnAdsPurchased += PurchaseCompleted;
        if (!iap.IsLoggedOnStore())
        {
            Debug.Log("----> Restore purchases");
            iap.Init();
            Debug.Log("-----> Purchases initialized");
        }
        RefreshProducts();
        Debug.Log("------> Products refreshed");
    }

    void OnDestroy()
    {
        try
        {
            // Any exception here is ignored, such as when Start found no YatzyIAP and iap is null.
            iap.OnAdsPurchased -= PurchaseCompleted;
        }
        catch (Exception)
        {
        }
    }

    private void PurchaseCompleted(bool success, Product p, PurchaseFailureReason r)
    {
        // The spinner is stopped, hidden and products refreshed for both success and failure.
        CountDownTimer timer = workingAnimation.gameObject.GetComponentInChildren<CountDownTimer>();
        if (timer != null)
        {
            timer.StopAnimate();
        }
        workingAnimation.gameObject.SetActive(false);

        RefreshProducts();

        // A successful purchase needs nothing further, because the refresh above already swaps the
        // buy button for the owned badge.
        if (!success)
        {
            switch (r)
            {
                // Pending, cancelled and duplicate purchases close quietly with no message.
                case PurchaseFailureReason.ExistingPurchasePending:
                case PurchaseFailureReason.UserCancelled:
                case PurchaseFailureReason.DuplicateTransaction:
                    {
                        break;
                    }
                // These reasons share one generic error text.
                case PurchaseFailureReason.PurchasingUnavailable:
                case PurchaseFailureReason.ProductUnavailable:
                case PurchaseFailureReason.SignatureInvalid:
                case PurchaseFailureReason.Unknown:
                    {
                        errorMessageText.text = I2.Loc.LocalizationManager.GetTermTranslation("Shop_ErrorDuringPurchase");
                        errorMessage.gameObject.SetActive(true);
                        break;
                    }
                // A declined payment gets its own message.
                case PurchaseFailureReason.PaymentDeclined:
                    {
                        errorMessageText.text = I2.Loc.LocalizationManager.GetTermTranslation("Shop_PaymentDeclined");
                        errorMessage.gameObject.SetActive(true);
                        break;
                    }
            }
        }
    }

    public void CloseErrorMessage()
    {
        errorMessage.gameObject.SetActive(false);
    }

    private void RefreshProducts()
    {
        bool playerOwnsRemoveAds = iap.IsRemoveAdsPurchased();
        noAdsProduct.gameObject.SetActive(!playerOwnsRemoveAds);
        noAdsPurchased.gameObject.SetActive(playerOwnsRemoveAds);
        // The restore button is hidden once the product is owned.
        restorePurchaseButton.SetActive(!playerOwnsRemoveAds);
        if (!playerOwnsRemoveAds)
        {
            var noAdsPriceLoc = I2.Loc.LocalizationManager.GetTermTranslation("Shop_BuyButton");
            if (noAdsPriceLoc == null || noAdsPriceLoc.Length == 0)
            {
                noAdsPriceLoc = "Buy {0}";
            }
            // The store's price string fills the {0} placeholder.
            noAdsProduct.GetComponentInChildren<Text>().text = string.Format(noAdsPriceLoc, iap.RemoveAdsPrice());
        }
    }

    public void PurchaseNoAds()
    {
        workingAnimation.gameObject.SetActive(true);
        CountDownTimer timer = workingAnimation.gameObject.GetComponentInChildren<CountDownTimer>();
        if (timer != null)
        {
            // The animation starts only if it is not already running, so repeated taps don't
            // restart it.
            if (!timer.IsAnimating())
            {
                timer.Animate(0);
            }
        }
        iap.PurchaseNoAds("IAPController");
    }

    public void RestorePurchases()
    {
        Debug.Log("RestorePurchases");
        workingAnimation.gameObject.SetActive(true);
        CountDownTimer timer = workingAnimation.gameObject.GetComponentInChildren<CountDownTimer>();
        if (timer != null)
        {
            if (!timer.IsAnimating())
            {
                timer.Animate(0);
            }
        }
        // The restore call runs one second later through Invoke. Invoke finds the method by its
        // name as a string, so renaming DelayedRestorePurchases stops this call.
        Invoke("DelayedRestorePurchases", 1f);
    }

    private void DelayedRestorePurchases()
    {
        iap.RestorePurchases("IAPController");
    }

    public void Back()
    {
        loader.PopScene();
    }
}
