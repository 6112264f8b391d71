/*
 * One-time offer popup for the golden skins product. Show opens it only when ShouldShow passes,
 * then switches to the shop track and writes the store price. Whether the offer was made is stored
 * in PlayerPrefs under WasShownKey, which is set to 1 by Cancel, by a completed purchase and by
 * CoinShopUI after a no-ads purchase. Purchase starts an IAPManager purchase with HandlePurchase
 * subscribed; that handler unsubscribes, hides the loading indicator, records the result and
 * closes the popup.
 */
using SausageRun;
using SausageRun.Data;
using SausuageRun.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace SausageRun.Components.Popups
{
    public class GoldenSkinsPurchasePopup : MonoBehaviour
    {
        public Text PriceField;
        public MerchandiseData IapData => MerchandiseData.Instance;
        
        public string GetPrice(  )
        {
            return IAPManager.Instance.getPrice(IapData.GoldenSkins.Name);
        }

        public void Show()
        {
            if (!ShouldShow())
            {
                return;
            }
            ChangeTrack(MusicTrackType.Shop);
            gameObject.SetActiveCustom(true);
            PriceField.text = GetPrice();
            LogDNA.goldenSkinsOfferEntered();
        }
        
        /// <summary>
        /// Rejects the offer, in order, when there is no network reachability, when it is already
        /// recorded as shown, when all three skins are unlocked, or when the price is null, empty
        /// or equal to the localized unavailable text.
        /// </summary>
        public bool ShouldShow()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return false;
            }

            if (CheckWasShown())
            {
                return false;
            }

            if (CheckAllUnlocked())
            {
                return false;
            }

            string price = GetPrice();
            if (string.IsNullOrEmpty(price) || price == GameTextData.Instance.unavailable.GetCurrent())
            {
                return false;
            }

            return true;
        }

        public void Purchase()
        {
            Debug.Log("Golden Skins::Offer Purchased");
            // An uninitialized store returns silently, leaving the popup open with no loading
            // indicator.
            if (!IAPManager.Instance.initialized)
            {
                return;
            }
            if (IAPManager.Instance.IsItemAvailable(IapData.GoldenSkins.Name))
            {
                GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(true);
                IAPManager.Instance.onPurchase += HandlePurchase;
                IAPManager.Instance.buy(IapData.GoldenSkins.Name);
            }
            else
            {
                GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }

        /// <summary>
        /// The decline is recorded, so ShouldShow rejects the offer from then on.
        /// </summary>
        public void Cancel()
        {

            Debug.Log("Golden Skins::Offer Rejected");
            PlayerPrefs.SetInt(WasShownKey, 1);
            Close();
        }

        void Close()
        {
            ChangeTrack(MusicTrackType.Play);
            gameObject.SetActiveCustom(false);
        }

        bool CheckAllUnlocked()
        {
            return ItemManager.isAvailable(SkinType.Potus) &&
                   ItemManager.isAvailable(SkinType.Vlad) &&
                   ItemManager.isAvailable(SkinType.KimNukeOn);
        }

        public const string WasShownKey = "goldenSkinsOffered";

        /// <summary>
        /// Writes 0 the first time the key is missing, so only an explicit 1 counts as shown.
        /// </summary>
        public static bool CheckWasShown()
        {
            if (!PlayerPrefs.HasKey(WasShownKey))
            {
                PlayerPrefs.SetInt(WasShownKey, 0);
            }
            return PlayerPrefs.GetInt(WasShownKey) == 1;
        }

        static void ChangeTrack(MusicTrackType track)
        {
            AudioManager audio = AudioManager.Instance;
            if (audio != null)
            {
                audio.changeLoop(track);
            }
        }

        /// <summary>
        /// A failed purchase writes 0, which lets the offer appear again later. The popup closes
        /// either way, and the music returns to the play track.
        /// </summary>
        void HandlePurchase(Product product, bool purchase_completed)
        {
            IAPManager.Instance.onPurchase -= HandlePurchase;
            GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(false);
            PlayerPrefs.SetInt(WasShownKey, purchase_completed ? 1 : 0);
            Close();
        }
    }
}
