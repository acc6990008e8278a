// Stand-in for Unity IAP (UnityEngine.Purchasing and .Extension), as far as the game calls it. No
// store is reached and nothing is paid: a purchase fails (OnPurchaseFailed) unless the host approves
// it first (UnityPurchasing.ApprovePurchase); then ProcessPurchase gets it. Answers come after the
// call, later in the frame, as a store's do.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>
    /// Imitates Unity IAP without a store. Initialize builds one Store that acts as controller,
    /// extension provider and Apple extensions, and hands it to the listener through Host.Later. A
    /// purchase succeeds only if its id was approved beforehand, and each approval pays for one
    /// purchase. Paid non-consumables go into owned, so RestoreTransactions can hand them back
    /// again.
    /// </summary>
    public interface IStoreExtension { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true here, unlike Unity IAP, where it depends on the store having returned the
        /// product's metadata.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly List<string> approved = new List<string>();
        static readonly HashSet<string> owned = new HashSet<string>();
        static UnityPurchasing() { Host.Resetting += () => { approved.Clear(); owned.Clear(); }; }

        /// <summary>The store takes the products and, later in the frame, hands the listener its controller.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product(d));
            Host.Later(() => listener.OnInitialized(store, store));
        }

        /// <summary>Not in Unity IAP: the host pays for the next purchase of this product.</summary>
        public static void ApprovePurchase(string productId) { approved.Add(productId); }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                bool paid = approved.Remove(product.definition.id);
                if (paid && product.definition.type != ProductType.Consumable) owned.Add(product.definition.id);
                Host.Later(() =>
                {
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            /// <summary>Hands back, later in the frame, every non-consumable paid for in this run, then true.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Host.Later(() =>
                {
                    foreach (Product p in products.all.Where(p => owned.Contains(p.definition.id)))
                        listener.ProcessPurchase(new PurchaseEventArgs(p));
                    callback(true);
                });
            }
        }
    }
}
