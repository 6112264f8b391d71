// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. StandInStore.PayForTests is for tests only.
using System;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialises at once with every product the builder holds.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// Prices are the stand-in's own, by product type: a consumable costs 0.99 USD, any other
    /// product 2.99 USD. Every purchase ends in OnPurchaseFailed with no receipt, unless a test has
    /// set PayForTests.
    /// </summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// For tests only: while true, a purchase is paid, gets a receipt and goes to
        /// ProcessPurchase. EngineHost.Reset sets it back to false.
        /// </summary>
        public static bool PayForTests;

        static StandInStore()
        {
            EngineHost.Resetting += () => PayForTests = false;
        }

        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection();
            foreach (var definition in builder.products)
            {
                var price = definition.type == ProductType.Consumable ? 0.99m : 2.99m;
                var text = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                products.Add(new Product(definition, new ProductMetadata(price, text, "USD")));
            }
        }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (!PayForTests)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + Guid.NewGuid() + "\"}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
