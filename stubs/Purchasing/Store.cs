// Stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize opens a store listing the
// products the game added; every purchase is declined unpaid unless a test's own call has set
// StoreStandIn.PayNextPurchase. Answers come on the engine loop, as the real store answers later.
using System;
using System.Collections.Generic;
using System.Linq;
using Services;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable = 1
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d => new Product(d)).ToArray();
            ServiceLoop.Later(() =>
            {
                if (products.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                var store = new StandInStore(listener, new ProductCollection(products));
                listener.OnInitialized(store, store);
            });
        }
    }

    /// <summary>Host side, for tests only: nothing in the game or the example sets PayNextPurchase.</summary>
    public static class StoreStandIn
    {
        /// <summary>When true, the next purchase is paid (then it falls back to false).</summary>
        public static bool PayNextPurchase;

        internal static readonly List<string> purchases = new List<string>();

        /// <summary>The product id of every purchase started since the last reset.</summary>
        public static IReadOnlyList<string> Purchases => purchases;

        static StoreStandIn()
        {
            EngineHost.Resetting += () =>
            {
                PayNextPurchase = false;
                purchases.Clear();
            };
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            StoreStandIn.purchases.Add(product.definition.id);
            bool listed = Array.IndexOf(products.all, product) >= 0;
            bool paid = listed && StoreStandIn.PayNextPurchase;
            if (paid)
            {
                StoreStandIn.PayNextPurchase = false;
            }
            ServiceLoop.Later(() =>
            {
                if (!paid)
                {
                    listener.OnPurchaseFailed(product, listed ? PurchaseFailureReason.PaymentDeclined
                        : PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") +
                    "\",\"Payload\":\"\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        /// <summary>The stand-in store holds no earlier purchases, so nothing is delivered.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            ServiceLoop.Later(() => callback(true));
        }
    }
}
