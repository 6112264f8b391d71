using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

using TabTale.Plugins.PSDK;

namespace SausageRun
{
    public static class LogFlurry
    {
        /// <summary>
        /// "price" holds the localized price as text, while "code" holds the ISO currency code.
        /// </summary>
        public static void iap_purchase_completed(Product product) {
            string price = product.metadata.localizedPrice.ToString ();
            string code = product.metadata.isoCurrencyCode;
            string id = product.definition.storeSpecificId;

            Dictionary<string, object> event_data = new Dictionary<string, object>();
            // The dictionary is filled but not passed to ReportPurchase.
            event_data.Add("item_id", id);

            Singleton<PSDKManager>.Instance.analyticsService.ReportPurchase(price, code, id);
        }
    }
}
