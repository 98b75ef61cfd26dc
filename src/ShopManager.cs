using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store over Unity IAP. It starts the store when created and adds the products the
/// shop names (RefreshProducts, from the server's product list). Prices and currency come from the
/// store's product data. A purchase runs one at a time; a completed one is booked on the server
/// (PURCHASE_PATH) and announced through onPurchaseComplete with the product id, a failed one only
/// ends the purchase. When the instance is first used, it is created on a persistent GameObject
/// that survives scene loads.
/// </summary>
public class ShopManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Called with the product id when a purchase has gone through.
    /// </summary>
    public Action<string> onPurchaseComplete = null;

    // Its answer carries the user's credits (data.credits) and the club's cash (data.cash).
    public const string PURCHASE_PATH = "payment/verify-purchase";

    private IStoreController _controller;
    private IExtensionProvider _extensions;
    private bool _initializing;
    private string _purchaseInProgress;

    // Products the store was or will be asked for.
    private readonly HashSet<string> _productIds = new HashSet<string>();

    static ShopManager _instance = null;

    public static ShopManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ShopManager>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "ShopManager";

                _instance = go.AddComponent<ShopManager>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The store the products are bought in, as the server names the platform: the Apple store on
    /// iOS, otherwise the Android store the build is made for.
    /// </summary>
    public static AppStore GetStorePlatform()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return AppStore.AppleAppStore;
        }
        if (Config.ANDROID_STORE == ANDROID_STORES.AMAZON)
        {
            return AppStore.AmazonAppStore;
        }
        return AppStore.GooglePlay;
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void Start()
    {
        InitializeStore();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public bool IsInitialized()
    {
        return _controller != null && _extensions != null;
    }

    public bool IsPurchaseInProgress()
    {
        return _purchaseInProgress != null;
    }

    /// <summary>
    /// Makes sure the store knows these products; ones it does not know yet are fetched.
    /// </summary>
    public void RefreshProducts(List<string> productIds)
    {
        if (productIds == null)
        {
            return;
        }
        var newProducts = new HashSet<ProductDefinition>();
        foreach (string id in productIds)
        {
            if (string.IsNullOrEmpty(id))
            {
                continue;
            }
            if (_productIds.Add(id) || (_controller != null && _controller.products.WithID(id) == null))
            {
                newProducts.Add(new ProductDefinition(id, ProductType.Consumable));
            }
        }

        if (!IsInitialized())
        {
            InitializeStore();
            return;
        }
        if (newProducts.Count == 0)
        {
            return;
        }
        AlreRix.Log("SHOP FETCH PRODUCTS", newProducts.Count);
        _controller.FetchAdditionalProducts(newProducts,
            () => { AlreRix.Log("SHOP PRODUCTS FETCHED"); },
            (InitializationFailureReason reason) => { AlreRix.LogWarning("SHOP FETCH FAILED", reason); });
    }

    /// <summary>
    /// True when the store has the product and it can be bought.
    /// </summary>
    public bool ProductExists(string productId)
    {
        Product product = GetProduct(productId);
        return product != null && product.availableToPurchase;
    }

    /// <summary>
    /// Price in the player's currency; 0 when the store does not have the product.
    /// </summary>
    public decimal GetLocalizedPrice(string productId)
    {
        Product product = GetProduct(productId);
        return product != null && product.metadata != null ? product.metadata.localizedPrice : 0m;
    }

    /// <summary>
    /// Price with its currency sign, as the store shows it; empty when the store does not have the
    /// product.
    /// </summary>
    public string GetLocalizedPriceString(string productId)
    {
        Product product = GetProduct(productId);
        return product != null && product.metadata != null ? product.metadata.localizedPriceString : string.Empty;
    }

    /// <summary>
    /// ISO code of the price's currency; empty when the store does not have the product.
    /// </summary>
    public string GetLocalizedCurrencyCode(string productId)
    {
        Product product = GetProduct(productId);
        return product != null && product.metadata != null ? product.metadata.isoCurrencyCode : string.Empty;
    }

    /// <summary>
    /// Starts buying a consumable. Nothing starts while the store is not ready, another purchase
    /// runs or the product cannot be bought.
    /// </summary>
    public void BuyConsumable(string productId)
    {
        if (!IsInitialized())
        {
            AlreRix.LogWarning("SHOP BUY: store not initialized", productId);
            return;
        }
        if (IsPurchaseInProgress())
        {
            AlreRix.LogWarning("SHOP BUY: purchase in progress", _purchaseInProgress);
            return;
        }
        Product product = GetProduct(productId);
        if (product == null || !product.availableToPurchase)
        {
            AlreRix.LogWarning("SHOP BUY: product not available", productId);
            return;
        }
        AlreRix.Log("SHOP BUY", productId);
        _purchaseInProgress = productId;
        _controller.InitiatePurchase(product);
    }

    private Product GetProduct(string productId)
    {
        if (_controller == null || string.IsNullOrEmpty(productId) || _controller.products == null)
        {
            return null;
        }
        return _controller.products.WithID(productId);
    }

    private void InitializeStore()
    {
        if (IsInitialized() || _initializing)
        {
            return;
        }
        _initializing = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in _productIds)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        AlreRix.Log("SHOP INIT", _productIds.Count);
        UnityPurchasing.Initialize(this, builder);
    }

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        AlreRix.Log("SHOP INITIALIZED");
        _initializing = false;
        _controller = controller;
        _extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        OnInitializeFailed(error, null);
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        AlreRix.LogWarning("SHOP INIT FAILED", error, message);
        _initializing = false;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
    {
        string productId = purchaseEvent.purchasedProduct.definition.id;
        AlreRix.Log("SHOP PURCHASED", productId);
        _purchaseInProgress = null;
        // The purchase is booked on the server at PURCHASE_PATH.
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["product_id"] = productId;
        data["transaction_id"] = purchaseEvent.purchasedProduct.transactionID;
        data["receipt"] = purchaseEvent.purchasedProduct.receipt;
        APICallManager.Instance.Post(data, PURCHASE_PATH, null);
        if (onPurchaseComplete != null)
        {
            onPurchaseComplete(productId);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        AlreRix.LogWarning("SHOP PURCHASE FAILED", product != null ? product.definition.id : _purchaseInProgress, failureReason);
        _purchaseInProgress = null;
    }

    #endregion
}
