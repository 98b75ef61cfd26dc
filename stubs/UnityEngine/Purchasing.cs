// Stand-in for UnityEngine.Purchasing (Unity IAP): a billing stand-in that answers unpaid. Initialization succeeds with every configured product
// unowned (hasReceipt false) and every purchase fails with PaymentDeclined — unless a TEST has put product ids into
// BillingStandIn.OwnedProducts (only tests set it): those products report a receipt and their purchases succeed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    // Test hook: ONLY tests set this. Product ids listed here are owned and can be bought.
    public static class BillingStandIn
    {
        public static HashSet<string> OwnedProducts = new HashSet<string>();
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum AppStore
    {
        NotSpecified,
        GooglePlay,
        AmazonAppStore,
        UDP,
        MacAppStore,
        AppleAppStore,
        WinRT,
        fake
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string s in stores)
            {
                ids[s] = id;
            }
        }

        public void Add(string id, params object[] stores)
        {
            foreach (object s in stores)
            {
                ids[s.ToString()] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return ids.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public bool enabled { get { return true; } }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Metadata is fixed at a 0.99 USD price with the id as title and an empty description,
            // whereas Unity IAP fills it from the store's product data.
            metadata = new ProductMetadata("$0.99", definition.id, "", "USD", 0.99m);
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; internal set; }
        /// <summary>
        /// Always true here, while in Unity IAP it reflects whether the store offered the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal void Refresh()
        {
            if (BillingStandIn.OwnedProducts.Contains(definition.id))
            {
                if (transactionID == null)
                {
                    transactionID = "standin-" + definition.id;
                }
                receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + transactionID + "\",\"Payload\":\"\"}";
            }
            else if (definition.type != ProductType.Consumable)
            {
                receipt = null;
                transactionID = null;
            }
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all { get { return products.ToArray(); } }
        public HashSet<Product> set { get { return new HashSet<Product>(products); } }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }

        internal void Add(Product product)
        {
            products.Add(product);
        }

        public Product WithStoreSpecificID(string id)
        {
            return products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreConfiguration
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }
        bool canMakePayments { get; }
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }

        /// <summary>
        /// The store argument is ignored, whereas Unity IAP uses it to choose the store.
        /// </summary>
        public static StandardPurchasingModule Instance(AppStore store)
        {
            return instance;
        }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public bool useFakeStoreAlways { get; set; }
        public AppStore appStore { get { return Application.platform == RuntimePlatform.IPhonePlayer ? AppStore.AppleAppStore : AppStore.GooglePlay; } }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> definitions = new HashSet<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products { get { return definitions; } }
        public bool useCatalogProvider { get; set; }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// storeIDs is ignored, so storeSpecificId always equals id here, unlike Unity IAP, which
        /// maps the per-store ids.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (!definitions.Any(d => d.id == id))
            {
                definitions.Add(new ProductDefinition(id, type));
            }
            return this;
        }

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            foreach (ProductDefinition d in products)
            {
                AddProduct(d.id, d.type);
            }
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)new StandInStore(null, null);
        }
    }

    public static class UnityPurchasing
    {
        // Reports success on the next frame, as the store answers asynchronously.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = builder.products.Select(d => new Product(d)).ToList();
            foreach (Product p in products)
            {
                p.Refresh();
            }
            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            PlayerLoop.NextFrame(() => listener.OnInitialized(store, store));
        }

        /// <summary>
        /// Does nothing here, while Unity IAP clears its record of processed transactions.
        /// </summary>
        public static void ClearTransactionLog()
        {
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions, IGooglePlayConfiguration, IAppleConfiguration
    {
        readonly IStoreListener listener;
        readonly ProductCollection collection;
        bool purchaseInProgress;

        internal StandInStore(IStoreListener listener, ProductCollection collection)
        {
            this.listener = listener;
            this.collection = collection;
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null)
            {
                return;
            }
            if (purchaseInProgress)
            {
                PlayerLoop.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            purchaseInProgress = true;
            PlayerLoop.NextFrame(() =>
            {
                purchaseInProgress = false;
                if (BillingStandIn.OwnedProducts.Contains(product.definition.id))
                {
                    product.transactionID = "standin-" + product.definition.id + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                    product.Refresh();
                    // The returned ProcessPurchase result is ignored, so Pending keeps nothing
                    // open here, unlike Unity IAP, which keeps a pending purchase until
                    // ConfirmPendingPurchase.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }

        public void InitiatePurchase(string productId, string payload)
        {
            Product p = collection.WithID(productId);
            if (p == null)
            {
                p = new Product(new ProductDefinition(productId, ProductType.Consumable));
                PlayerLoop.NextFrame(() => listener.OnPurchaseFailed(p, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            InitiatePurchase(p, payload);
        }

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product, "");
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(productId, "");
        }

        // The fetched products join the store's collection, as the store answers with their data.
        public void FetchAdditionalProducts(HashSet<ProductDefinition> additional, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            foreach (ProductDefinition d in additional)
            {
                if (collection.WithID(d.id) == null)
                {
                    Product p = new Product(d);
                    p.Refresh();
                    collection.Add(p);
                }
            }
            // Calls success at once in the same frame, while Unity IAP answers asynchronously
            // after the store replies.
            successCallback();
        }

        /// <summary>
        /// Empty here, whereas Unity IAP finishes the pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        // Restoring finds nothing to restore unless a test owns products.
        public void RestoreTransactions(Action<bool> callback)
        {
            PlayerLoop.NextFrame(() =>
            {
                if (collection != null)
                {
                    foreach (Product p in collection.all.Where(x => BillingStandIn.OwnedProducts.Contains(x.definition.id)))
                    {
                        p.Refresh();
                        listener.ProcessPurchase(new PurchaseEventArgs(p));
                    }
                }
                callback(true);
            });
        }

        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback)
        {
            // Always reports failure on the next frame, whereas Unity IAP calls successCallback
            // with the receipt when the refresh works.
            PlayerLoop.NextFrame(errorCallback);
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        /// <summary>
        /// The key is ignored here.
        /// </summary>
        public void SetPublicKey(string key)
        {
        }

        public string appReceipt { get { return ""; } }
        public bool canMakePayments { get { return true; } }
    }
}
