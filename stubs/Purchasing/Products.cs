// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store lists, with their
// definitions, listing data and receipts.
using System;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }

        public string storeSpecificId => id;

        public ProductType type { get; }
    }

    /// <summary>The stand-in store lists every product at one price.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString => "$0.99";

        public string isoCurrencyCode => "USD";
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }

        public ProductMetadata metadata { get; } = new ProductMetadata();

        public bool availableToPurchase => true;

        /// <summary>Null until the store has taken payment for the product.</summary>
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }
}
