// The host's part: the Shop scene (the ad-free product with its buy button, restore, purchased marker, spinner, error message, back).
using UnityEngine;
using UnityEngine.UI;

namespace YatzyHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// The IAPController sits on the canvas itself, and every field it gets points to an object
        /// under that same canvas.
        /// </summary>
        public static void Shop()
        {
            Canvas canvas = Make.Canvas("ShopCanvas");
            Transform root = canvas.transform;
            var shop = canvas.gameObject.AddComponent<IAPController>();
            Make.Text("Title", root, "Shop");

            GameObject product = Make.Go("AdFreeProduct", root);
            Make.Image("AdFreeIcon", product.transform);
            Make.Text("AdFreeTitle", product.transform, "Ad-free game");
            Make.Text("AdFreeDescription", product.transform, "Play without ads");
            // The buy button's label gets the store price.
            Button buy = Make.Button("Buy", product.transform, "Buy", shop.PurchaseNoAds);
            shop.noAdsProduct = buy.transform;
            GameObject purchased = Make.Go("Purchased", product.transform);
            Make.Text("PurchasedText", purchased.transform, "Already purchased");
            // The purchased marker is a child of the product panel, next to the buy button.
            shop.noAdsPurchased = purchased.transform;
            shop.restorePurchaseButton = Make.Button("RestorePurchase", root, "Restore purchase", shop.RestorePurchases).gameObject;

            // The working animation: a spinning arc (CountDownTimer.Animate) and its text.
            GameObject working = Make.Go("Working", root);
            var spinner = Make.Add<CountDownTimer>("Spinner", working.transform);
            // The spinner's Image is added after its CountDownTimer and assigned by hand, with the
            // "Spinner" sprite.
            spinner.image = spinner.gameObject.AddComponent<Image>();
            spinner.image.sprite = Make.Sprite("Spinner");
            Make.Text("WorkingText", working.transform, "Processing...");
            shop.workingAnimation = working.transform;

            GameObject error = Make.Go("ErrorMessage", root);
            shop.errorMessageText = Make.Text("ErrorText", error.transform);
            Make.Button("CloseError", error.transform, "OK", shop.CloseErrorMessage);
            shop.errorMessage = error.transform;
            // The error panel starts hidden, and its OK button calls CloseErrorMessage.
            error.SetActive(false);

            Make.Button("Back", root, "Back", shop.Back);
        }
    }
}
