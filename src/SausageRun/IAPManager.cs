/*
 * Wraps Unity IAP for the game: Start registers fixed coin packs, no-ads and skin bundles, adds
 * every merchandise item from MerchandiseData, then starts store initialization with this object
 * as listener. Once OnInitialized stores the controller, the price, availability and receipt
 * queries read from it, and buy hands a product id to the store. The store answers through
 * ProcessPurchase or OnPurchaseFailed. ProcessPurchase grants the reward in
 * HandlePurchaseCompleted and then raises onPurchase with true, while a failure raises it with
 * false; both release the gameplay touch block.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using SausuageRun.Data;
using SausageRun.Data;
using SausageRun.ShopComponents;

namespace SausageRun
{
	public class IAPManager : Singleton<IAPManager>, IStoreListener
	{
		/// <summary>
		/// True after a successful OnInitialized; reset to false just before initialization starts
		/// and again on failure.
		/// </summary>
		public bool initialized { get; private set; }

		/// <summary>
		/// Raised with the product and a success flag; on success it fires only after the reward
		/// has been applied.
		/// </summary>
		public event PurchaseHandler onPurchase;
		IStoreController controller;
		IExtensionProvider extensions;

		/// <summary>
		/// Looks the price up by the IAP's Name, so that Name must equal a product id registered in
		/// Start.
		/// </summary>
		public static string GetPrice(SausuageRun.Data.IAP iap) { return Instance.getPrice(iap.Name); }


		public void Start()
		{
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProduct("small_coin_pack", ProductType.Consumable, new IDs { { "com.norsano.sausagerun.small", AppleAppStore.Name }, { "com.norsano.sausage.run.small", GooglePlay.Name } });
			builder.AddProduct("big_coin_pack", ProductType.Consumable, new IDs { { "com.norsano.sausagerun.big", AppleAppStore.Name }, { "com.norsano.sausage.run.big", GooglePlay.Name } });
			// This entry lists only an Apple store identifier, unlike the other fixed products.
			builder.AddProduct("no_ads", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.noads", AppleAppStore.Name } });
			builder.AddProduct("potato", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.potato", AppleAppStore.Name }, { "com.norsano.sausage.run.potato", GooglePlay.Name } });
			builder.AddProduct("ninja", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.ninja", AppleAppStore.Name }, { "com.norsano.sausage.run.ninja", GooglePlay.Name } });
			builder.AddProduct("robot", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.robot", AppleAppStore.Name }, { "com.norsano.sausage.run.robot", GooglePlay.Name } });
			builder.AddProduct("knight", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.knight", AppleAppStore.Name }, { "com.norsano.sausage.run.knight", GooglePlay.Name } });
			builder.AddProduct("carrot", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.carrot", AppleAppStore.Name }, { "com.norsano.sausage.run.carrot", GooglePlay.Name } });
			builder.AddProduct("plumber", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.plumber", AppleAppStore.Name }, { "com.norsano.sausage.run.plumber", GooglePlay.Name } });
			builder.AddProduct("skeleton", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.skeleton", AppleAppStore.Name }, { "com.norsano.sausage.run.skeleton", GooglePlay.Name } });
			builder.AddProduct("chocolate", ProductType.NonConsumable, new IDs { { "com.norsano.sausagerun.chocolate", AppleAppStore.Name }, { "com.norsano.sausage.run.chocolate", GooglePlay.Name } });

			var merchandise = MerchandiseData.Instance;
			// Each merchandise item's Name becomes its product id, which HandlePurchaseCompleted
			// later compares against.
			foreach (var item in merchandise.All)
			{
				var products = new IDs { { item.AppleURL, AppleAppStore.Name }, { item.GoogleURL, GooglePlay.Name } };
				builder.AddProduct(item.Name, item.Type, products);
			}

			// Callers polling initialized see false until OnInitialized runs.
			initialized = false;
			UnityPurchasing.Initialize(this, builder);
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			this.controller = controller;
			this.extensions = extensions;
			initialized = true;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogFormat("IAP Manager::Initializing Failed::{0}", error);
			initialized = false;
		}

		/// <summary>
		/// Rewards are applied before subscribers are notified, so handlers see updated coins and
		/// unlocks. Returning Complete tells the store the purchase is finished.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			HandlePurchaseCompleted(e);
			if (onPurchase != null) onPurchase(e.purchasedProduct, true);
			Singleton<GameplayUI>.Instance.TouchBlock.SetLoggedActive(false);
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Tests the purchased id in order: coin packs, skin bundles, the selected piggy bank,
		/// no_ads or golden skins, the merchandise no-ads item, then timed offers. Each matching
		/// branch returns early except the merchandise no-ads one, so the timed-offer lookup still
		/// runs for that id.
		/// </summary>
		private void HandlePurchaseCompleted(PurchaseEventArgs e)
		{
			var item_name = e.purchasedProduct.definition.id;
			var coins = FindCoinsAmount(item_name);
			// FindCoinsAmount gives -1 for any other id, so this separates coin packs from the
			// rest; big_coin_pack adds 1000.
			if (coins > 0)
			{
				UserState.coins += coins;
				LogDNA.transactionBoughtCoins(e.purchasedProduct, coins);
				return;
			}
			var skin = FindSkinBundle(item_name);
			if (skin != SkinType.None)
			{
				HandleSkinBundlePurchased(skin, e.purchasedProduct);
				return;
			}
			var merchandise = MerchandiseData.Instance;
			if (item_name == merchandise.SelectedPiggyBankName)
			{
				PiggyBankManager.Instance.Activate();
				LogDNA.transactionBoughtPiggyBank(e.purchasedProduct);
				return;
			}
			// The no_ads product and golden skins share one reward: ads off, banners hidden, three
			// skins unlocked, and both shops refreshed to show the new state.
			if (item_name == "no_ads" || item_name == merchandise.GoldenSkins.Name)
			{
				PSDKManager.noAds = true;
				Singleton<PSDKManager>.Instance.hideBanners();
				ItemManager.unlock(SkinType.Potus);
				ItemManager.unlock(SkinType.Vlad);
				ItemManager.unlock(SkinType.KimNukeOn);
				SkinShop.Instance.Refresh();
				SausageShop.Instance.Refresh();
				LogDNA.transactionBoughtGoldenSkinsPack(e.purchasedProduct);
				LogFlurry.iap_purchase_completed(e.purchasedProduct);
				return;
			}
			if (item_name == merchandise.NoAds.Name)
			{
				PSDKManager.noAds = true;
				Singleton<PSDKManager>.Instance.hideBanners();
				LogDNA.transactionBoughtNoAds(e.purchasedProduct);
			}
			// Null when no timed offer's IAP Name matches, so an unmatched id ends here with no
			// reward.
			var offer = merchandise.FindTimed().FirstOrDefault(element => element.IAP.Name == item_name);
			if (offer != null)
			{
				// The offer is marked expired before its reward parts (no-ads, coins, skins,
				// sausages, double coins) are each applied on their own.
				offer.SetExpired();
				var reward = offer.Reward;
				if (reward.NoAds)
				{
					PSDKManager.noAds = true;
					Singleton<PSDKManager>.Instance.hideBanners();
				}
				if (reward.Coins > 0) UserState.coins += reward.Coins;
				foreach (var currentSkin in reward.Skins)
					ItemManager.unlock(currentSkin);
				foreach (var currentSausage in reward.Sausages)
					ItemManager.unlock(currentSausage);
				if (reward.DoubleCoins) PiggyBankManager.Instance.Activate();
				LogDNA.transactionBoughtTimedOffer(e.purchasedProduct, offer);
			}
		}

		/// <summary>
		/// -1 means the id is not a coin pack.
		/// </summary>
		private static int FindCoinsAmount(string item_name)
		{
			switch(item_name)
			{
			case "small_coin_pack": return 300;
			case "big_coin_pack": return 1000;
			default:
				return -1;
			}
		}

		private static SkinType FindSkinBundle(string item_name)
		{
			switch(item_name)
			{
			case "potato": return SkinType.PotatoHead;
			case "ninja": return SkinType.Ninja;
			case "robot": return SkinType.Robot;
			case "knight": return SkinType.Knight;
			case "carrot": return SkinType.Carrot;
			case "plumber": return SkinType.Plumber;
			case "skeleton": return SkinType.Skeleton;
			case "chocolate": return SkinType.Chocolate;
			default:
				return SkinType.None;
			}
		}

		/// <summary>
		/// Any skin bundle also turns ads off, besides unlocking its skin.
		/// </summary>
		private void HandleSkinBundlePurchased(SkinType skin, Product product)
		{
			PSDKManager.noAds = true;
			Singleton<PSDKManager>.Instance.hideBanners();
			ItemManager.unlock(skin);
			LogDNA.transactionBoughtSkinBundle(product, skin);
		}

		/// <summary>
		/// Undoes the UI blocking and reports failure to subscribers; the failure reason is not
		/// used.
		/// </summary>
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
		{
			Singleton<GameplayUI>.Instance.ui.loadingIndicator.SetLoggedActive(false);
			Singleton<GameplayUI>.Instance.TouchBlock.SetLoggedActive(false);
			if (onPurchase != null) onPurchase(i, false);
		}

		/// <summary>
		/// Returns -1 when offline, before initialization or for an unknown id; otherwise rounds
		/// the localized price up, e.g. 0.99 gives 1 and 4.50 gives 5.
		/// </summary>
		public int getRoundedPrice(string item_id)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) return -1;
			if (controller == null) return -1;
			Product product = controller.products.WithID(item_id);
			if (product == null) return -1;
			float price = (float)product.metadata.localizedPrice;
			return Mathf.CeilToInt(price);
		}

		/// <summary>
		/// A true result from IsItemAvailable means the controller exists and knows the id, so the
		/// lookup below yields a product; otherwise the localized unavailable text is returned.
		/// </summary>
		public string getPrice(string item_id)
		{
			if (IsItemAvailable(item_id) == false)
				return GameTextData.Instance.unavailable.GetCurrent();
			return controller.products.WithID(item_id).metadata.localizedPriceString;
		}

		public bool IsItemAvailable(string item_id)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable) return false;
			if (controller == null) return false;
			var product = GetProduct(item_id);
			return product != null;
		}

		public Product GetProduct(string iap_id)
		{
			return controller == null ? null : controller.products.WithID(iap_id);
		}

		/// <summary>
		/// Returns an empty string before initialization or for an unknown id.
		/// </summary>
		public string getStoreID(string id)
		{
			var storeSpecificId = string.Empty;
			if (controller != null)
			{
				var product = controller.products.WithID(id);
				if (product != null) storeSpecificId = product.definition.storeSpecificId;
			}
			return storeSpecificId;
		}

		/// <summary>
		/// Expects an initialized store, since controller is used without a null check; hasReceipt
		/// tells whether the store holds a receipt for the product.
		/// </summary>
		public bool CheckProductBought(SausuageRun.Data.IAP item)
		{
			var product = controller.products.WithID(item.Name);
			return product != null ? product.hasReceipt : false;
		}

		public bool CheckProductBought(string iap_id)
		{
			var product = controller.products.WithID(iap_id);
			return product != null ? product.hasReceipt : false;
		}

		/// <summary>
		/// Does nothing before initialization; otherwise the outcome arrives later through
		/// ProcessPurchase or OnPurchaseFailed.
		/// </summary>
		public void buy(string id)
		{
			if (controller == null) return;
			LogDNA.iapItemClicked(id);
			controller.InitiatePurchase(id);
		}

		public void restorePurchase(System.Action<bool> OnRestore = null)
		{

		}
	}
}
