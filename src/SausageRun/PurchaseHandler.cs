using UnityEngine.Purchasing;

namespace SausageRun
{
    /// <summary>
    /// IAPManager.onPurchase: the product bought and whether the purchase went through.
    /// </summary>
    public delegate void PurchaseHandler(Product product, bool success);
}
