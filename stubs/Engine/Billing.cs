// Stand-in for the Unity IAP package (UnityEngine.Purchasing), the game's billing wrapper IAP, and the Tapjoy offer wall.
// No store is reached: every purchase is declined unless a test's own call approves the next one,
// and the offer wall never has an offer.
using System;
using UnityEngine.Purchasing;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; private set; }
    }

    public class Product
    {
        public Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; private set; }
    }
}

public class IAP
{
    static IAP ins;
    public static IAP Ins { get { return ins ?? (ins = new IAP()); } }

    Action<PurchaseFailureReason> onFailed;
    Action<Product> onSuccess;
    bool approveNext;

    public void setOnPurchasedFailed(Action<PurchaseFailureReason> onFailed) { this.onFailed = onFailed; }
    public void setOnPurchasedSuccess(Action<Product> onSuccess) { this.onSuccess = onSuccess; }

    /// <summary>For tests only: the next purchase is paid.</summary>
    public void ApproveNextPurchase() { approveNext = true; }

    public void BuyProduct(string productID)
    {
        bool paid = approveNext;
        approveNext = false;
        if (paid)
            onSuccess?.Invoke(new Product(productID));
        else
            onFailed?.Invoke(PurchaseFailureReason.PaymentDeclined);
    }

    public string ContructSKUForAndroid(Product product, string type)
    {
        return type + ":" + product.definition.id;
    }
}

public class TapjoyError
{
    public string message;
}

public class TapjoyHandler
{
    static TapjoyHandler ins;
    public static TapjoyHandler Ins { get { return ins ?? (ins = new TapjoyHandler()); } }

    public void OnUserTapFreeGold(Action<TapjoyError> callback)
    {
        callback(new TapjoyError { message = "No offer is available now." });
    }

    public void TrackPurchaseGoogle(string sku) { }
}
