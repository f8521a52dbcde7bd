// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security): a billing service acting as the
// Google Play store that answers every purchase unpaid unless the host switches PurchasingHost.ApprovePurchases on.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    /// <summary>
    /// This enum is empty here, so no failure reason can be given and Initialize never calls
    /// OnInitializeFailed; Unity IAP lists reasons such as PurchasingUnavailable.
    /// </summary>
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    /// <summary>
    /// Unity IAP also has Pending, which leaves a purchase open until it is confirmed; only
    /// Complete exists here.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
        IEnumerator IEnumerable.GetEnumerator() { return byStore.GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeId;
            products.Add(new ProductDefinition(id, storeIDs != null && storeIDs.byStore.TryGetValue(GooglePlay.Name, out storeId) ? storeId : id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The title is the product id and the description and price are empty, whereas Unity
            // IAP fills these in from the store.
            metadata = new ProductMetadata { localizedTitle = definition.id, localizedDescription = string.Empty, localizedPriceString = string.Empty };
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here, whereas Unity IAP sets it from what the store reports.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products.Select(d => new Product(d)).ToArray()));
            Debug.Log("UnityPurchasing: initialized with " + store.products.all.Length + " products");
            // The listener is called before Initialize returns, whereas in Unity IAP
            // initialization answers later, once the store replies.
            listener.OnInitialized(store, store);
        }
    }

    internal sealed class Store : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
        public ProductCollection products { get; private set; }
        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.Log("UnityPurchasing: unknown product");
                listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
            }
            else if (!PurchasingHost.ApprovePurchases)
            {
                Debug.Log("UnityPurchasing: " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            else
            {
                Debug.Log("UnityPurchasing: " + product.definition.id + " approved, " + listener.ProcessPurchase(new PurchaseEventArgs(product)));
            }
        }

        public T GetExtension<T>() where T : IStoreExtension { return default(T); }
    }

    /// Host-only switch (not Unity API): only a test's own call may make purchases approve.
    public static class PurchasingHost
    {
        public static bool ApprovePurchases;
        public static void Reset() { ApprovePurchases = false; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // The game only names this namespace; no receipt validation is called.
    public class IAPSecurityException : Exception { }
}
