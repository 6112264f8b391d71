// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): analytics that prints each event to the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public interface IPsdkAnalytics
    {
        void LogEvent(long targets, string eventName, Dictionary<string, object> eventParams, bool timed);
        void EndLogEvent(string eventName, Dictionary<string, object> eventParams);
        void ReportPurchase(string price, string currency, string productId);
        bool RequestEngagement(string decisionPoint, Dictionary<string, object> parameters);
    }

    public class PsdkAnalytics : IPsdkAnalytics
    {
        public void LogEvent(long targets, string eventName, Dictionary<string, object> eventParams, bool timed)
        {
            Debug.Log("PSDK analytics: " + (timed ? "timed event " : "event ") + eventName + " " + Format(eventParams) + " to " + targets);
        }

        public void EndLogEvent(string eventName, Dictionary<string, object> eventParams)
        {
            Debug.Log("PSDK analytics: end of timed event " + eventName + " " + Format(eventParams));
        }

        public void ReportPurchase(string price, string currency, string productId)
        {
            Debug.Log("PSDK analytics: purchase " + productId + " " + price + " " + currency);
        }

        /// <summary>
        /// The A/B test group the engagement server answers with: none, unless the host's script names one.
        /// </summary>
        public static string ServedGroup;

        /// <summary>
        /// The answer comes on the next frame: an empty response, or the served group under the SDK's group key.
        /// </summary>
        public bool RequestEngagement(string decisionPoint, Dictionary<string, object> parameters)
        {
            Debug.Log("PSDK analytics: engagement request " + decisionPoint + " " + Format(parameters));
            Dictionary<string, object> response = new Dictionary<string, object>();
            if (ServedGroup != null)
                response["gldVersion"] = ServedGroup;
            PsdkEventSystem.Instance.RaiseRequestEngagementComplete(decisionPoint, response);
            return true;
        }

        private static string Format(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string text)
            {
                return text;
            }
            if (value is IDictionary map)
            {
                return "{" + string.Join(", ", map.Keys.Cast<object>().Select(key => key + ": " + Format(map[key]))) + "}";
            }
            if (value is IEnumerable items)
            {
                return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
