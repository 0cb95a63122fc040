// Stand-in for Unity IAP (UnityEngine.Purchasing): the store module, the configuration builder the
// game adds its products to, and the product types.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>A second product with an id already added is ignored, as in Unity IAP.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!products.Exists(p => p.id == id))
            {
                products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }
}
