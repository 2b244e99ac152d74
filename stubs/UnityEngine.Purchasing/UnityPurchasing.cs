// Stand-in for Unity IAP's setup (UnityPurchasing, ConfigurationBuilder, StandardPurchasingModule) and the billing service behind it: initializes with the products asked for, every purchase fails, restore finds only products a test marked owned.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Calls listener.OnInitialized on the next frame with the products asked for.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[store] initializing: " + string.Join(", ", builder.products.Select(p => p.id)));
            var products = builder.products.Select(d => new Product(d, StandInStore.PriceText)).ToList();
            var store = new StandInStore(listener, new ProductCollection(products));
            Engine.NextFrame(() => {
                Debug.Log("[store] initialized");
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>Stand-in only: the store service (controller and extensions) plus the switches tests use.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Stand-in only: the price text every product shows.</summary>
        public const string PriceText = "$0.99";
        /// <summary>Stand-in only: the reason every purchase fails with.</summary>
        public static PurchaseFailureReason FailureReason = PurchaseFailureReason.PaymentDeclined;

        /// <summary>Stand-in only: a test marks a product as owned (hasReceipt true, found by restore).</summary>
        public static void MarkOwned(string productId) { owned.Add(productId); }

        internal static bool IsOwned(string productId) { return productId != null && owned.Contains(productId); }

        /// <summary>Stand-in only: nothing owned, purchases fail with PaymentDeclined.</summary>
        public static void ResetStandIn()
        {
            owned.Clear();
            FailureReason = PurchaseFailureReason.PaymentDeclined;
        }

        private readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>Fails on the next frame with FailureReason (ProductUnavailable for a product not in the store).</summary>
        public void InitiatePurchase(Product product)
        {
            PurchaseFailureReason reason = product != null && products.WithID(product.definition.id) == product
                ? FailureReason : PurchaseFailureReason.ProductUnavailable;
            Debug.Log("[store] purchase " + (product == null ? "(none)" : product.definition.id) + " fails: " + reason);
            Engine.NextFrame(() => listener.OnPurchaseFailed(product, reason));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        /// <summary>On the next frame: ProcessPurchase for each product marked owned, then callback(true).</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("[store] restore transactions");
            Engine.NextFrame(() => {
                foreach (Product p in products.all.Where(p => p.hasReceipt))
                {
                    Debug.Log("[store] restored " + p.definition.id);
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
                }
                if (callback != null) callback(true);
            });
        }
    }
}
