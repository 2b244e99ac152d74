// Stand-in for Unity IAP's product types (Product, ProductDefinition, ProductMetadata, ProductCollection, PurchaseEventArgs): hasReceipt only for products a test marked owned.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }

        internal ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string priceString) { localizedPriceString = priceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true in this stub, while in Unity IAP it depends on the store's product data.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        /// <summary>
        /// Read from StandInStore.IsOwned, not from a store receipt as in Unity IAP.
        /// </summary>
        public bool hasReceipt { get { return StandInStore.IsOwned(definition.id); } }

        internal Product(ProductDefinition definition, string price)
        {
            this.definition = definition;
            metadata = new ProductMetadata(price);
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> list;

        internal ProductCollection(List<Product> products) { list = products; }

        internal Product[] all { get { return list.ToArray(); } }

        public Product WithID(string id)
        {
            return list.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }
}
