// Stand-in for Unity IAP's enums (ProductType, PurchaseFailureReason, InitializationFailureReason, PurchaseProcessingResult).
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Only NonConsumable exists here, while Unity IAP also defines Consumable and Subscription.
    /// </summary>
    public enum ProductType { NonConsumable }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { }

    public enum PurchaseProcessingResult { Complete }
}
