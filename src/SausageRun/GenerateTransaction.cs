/*
 * Builds nested string-keyed dictionaries describing a purchase as items, real currency and
 * virtual currencies. timedOfferReward turns a timed offer's reward into item and coin entries and
 * passes them to productData. The other helpers each wrap one entry in an outer dictionary under a
 * single key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SausuageRun.Data;
using SausageRun.Data;
namespace SausageRun
{
	public static class GenerateTransaction
	{
		public static Dictionary<string, object> timedOfferReward(TimedIAP offer)
		{
			IAPReward reward = offer.Reward;
			List<Dictionary<string, object>> currency = new List<Dictionary<string, object>>();
			// A zero or negative coin amount adds no currency entry.
			if(reward.Coins > 0)
			{
				currency.Add(virtualCurrency(reward.Coins));
			}

			List<Dictionary<string,object>> items = new List<Dictionary<string,object>>();
			if(reward.NoAds)
			{
				items.Add(item(1, "No Ads", "No Ads"));
			}
			if(reward.DoubleCoins)
			{
				// The item name comes from the currently selected piggy bank, not from a fixed
				// label.
				items.Add(item(1, MerchandiseData.Instance.SelectedPiggyBankName, "Ability"));
			}
			foreach(SkinType skin in reward.Skins)
			{
				items.Add(item(1, skin.ToString(), "Skin"));
			}
			foreach(SausageType sausage in reward.Sausages)
			{
				items.Add(item (1, sausage.ToString(), "Sausage"));
			}
			// An empty list becomes null rather than an empty array, so a section with no entries
			// holds null. realCurrency is always null for a timed offer.
			Dictionary<string, object>[] cArray = currency.Count > 0 ? currency.ToArray() : null;
			Dictionary<string, object>[] iArray = items.Count > 0 ? items.ToArray() : null;
			return productData(iArray, null, cArray);
		}
		public static Dictionary<string, object> productData(Dictionary<string, object>[] items, Dictionary<string, object> realCurrency, Dictionary<string, object>[] virtualCurrencies)
		{
			return new Dictionary<string,object>{{"items", items}, {"realCurrency", realCurrency}, {"virtualCurrencies", virtualCurrencies}};
		}
		public static Dictionary<string, object> realCurrency(decimal price, string type)
		{
			float amount = (float)price;
			// The price is rounded up to a whole number, so 0.99 becomes 1 and 4.01 becomes 5. The
			// conversion to float can lose precision before the rounding.
			return new Dictionary<string, object>{{"realCurrencyAmount", Mathf.CeilToInt(amount)}, {"realCurrencyType", type}};
		}
		public static Dictionary<string, object> realCurrency(int amount, string type)
		{
			return new Dictionary<string, object>{{"realCurrencyAmount", amount}, {"realCurrencyType", type}};
		}
		public static Dictionary<string, object> item(int amount, string name, string type)
		{
			Dictionary <string, object> itemObj = new Dictionary<string, object> {
				{"itemAmount", amount},
				{"itemName", name},
				{"itemType", type}
			};
			return new Dictionary<string,object> {
				{"item", itemObj}
			};
		}
		public static Dictionary<string, object> virtualCurrency(int amount)
		{
			Dictionary<string, object> currencyObj = new Dictionary<string, object>{
				{"virtualCurrencyAmount", amount},
				{"virtualCurrencyName", "Coins"},
				{"virtualCurrencyType", "GRIND"}
			};
			return new Dictionary<string, object>{
				{"virtualCurrency", currencyObj }
			};
		}
	}
}
