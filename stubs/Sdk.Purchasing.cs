// Stands in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid (purchases are declined, restore finds nothing) unless a test calls StoreStandIn.ApproveNextPurchase.
// Also holds the Stores namespace, which the game only names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public ProductMetadata(decimal price) { localizedPrice = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Every product reports itself purchasable here, while Unity IAP reports false for a
        /// product the store does not offer.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        internal Product(ProductDefinition d, ProductMetadata m) { definition = d; metadata = m; }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] products) { all = products; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();
        /// <summary>
        /// The purchasing modules are ignored here, while Unity IAP uses them to choose the store
        /// that the builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d => new Product(d, new ProductMetadata(StoreStandIn.Prices.TryGetValue(d.id, out var p) ? p : 0m))).ToArray();
            var store = new StoreStandIn.Store(listener, new ProductCollection(products));
            StoreStandIn.Later(() =>
            {
                if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }

    // Not part of Unity IAP: the stand-in store's settings. Its answers come on the next frame, as a store's do.
    public static class StoreStandIn
    {
        static readonly List<string> approved = new List<string>();
        /// <summary>Prices shown in each product's metadata, by product id (0 when absent).</summary>
        public static readonly Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
        /// <summary>The next InitiatePurchase of productId succeeds, once.</summary>
        public static void ApproveNextPurchase(string productId) { approved.Add(productId); }

        internal static void Later(Action action)
        {
            Action<float> h = null;
            h = d => { EngineLoop.frameUpdate -= h; action(); };
            EngineLoop.frameUpdate += h;
        }

        internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener l, ProductCollection p) { listener = l; products = p; }
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void InitiatePurchase(Product product)
            {
                if (product == null) { Debug.LogWarning("Trying to purchase null Product"); return; }
                Later(() =>
                {
                    bool ok = approved.Remove(product.definition.id);
                    Debug.Log("IAP: purchase of " + product.definition.id + (ok ? " approved" : " declined"));
                    if (!ok) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    product.transactionID = Guid.NewGuid().ToString("N");
                    product.receipt = "{\"Store\":\"StoreStandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public void RestoreTransactions(Action<bool> callback) { Later(() => callback(true)); }
        }
    }
}

namespace UnityEngine.Purchasing.Security { internal static class NamespaceMarker { } }

namespace Stores { internal static class NamespaceMarker { } }
