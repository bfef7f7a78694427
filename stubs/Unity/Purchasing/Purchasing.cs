// Stand-in for Unity IAP (namespaces UnityEngine.Purchasing and UnityEngine.Purchasing.Extension):
// initialization hands the listener a controller holding the products added to the builder; the
// store answers unpaid, so InitiatePurchase ends in the listener's OnPurchaseFailed, unless a test
// itself sets StandInBilling.Pays, which makes it call ProcessPurchase instead.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    /// <summary>The stand-in's switch and record: whether the store pays, and what was asked of it.</summary>
    public static class StandInBilling
    {
        /// <summary>False: every purchase fails as unpaid. Only a test's own call sets it.</summary>
        public static bool Pays;
        /// <summary>The ids of the products whose purchase was started, oldest first.</summary>
        public static readonly List<string> Purchases = new List<string>();
    }

    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// This is always true here, whatever the product; in Unity IAP it depends on the store
        /// having returned metadata for the product.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToList(); }
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules passed in are ignored, and the builder starts with no products.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.definitions.Select(d => new Product(d)));
            // The listener hears at once, inside this call; Unity IAP answers later,
            // asynchronously, once the store has retrieved the products.
            listener.OnInitialized(store, store);
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }
            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                StandInBilling.Purchases.Add(product?.definition.id);
                if (StandInBilling.Pays && product != null) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            /// <summary>Nothing was bought, so nothing is restored.</summary>
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}
