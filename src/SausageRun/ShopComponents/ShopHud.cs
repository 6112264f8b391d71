/*
 * Drives a shop panel with three tabs that slides between an off-screen anchor and one anchor per
 * tab. Awake parks the panel at positionOut and shows the tooltip until the ShopWasVisited
 * preference is set. OpenShop does nothing during play, and otherwise reopens the tab shown last,
 * or the skin tab on first open. Each tab handler activates only its own tab and highlight,
 * records its anchor in lastPosition and tweens the panel there. CloseShop tweens out and hides
 * the tab that lastPosition names. Initialize forwards to every tab once.
 */
using HyperCasual;
using HyperCasual.Locale;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.ShopComponents
{
    public class ShopHud : MonoBehaviour
    {
        public GameObject shopPanel;
        public Transform positionOut;
        public Transform positionSkin;
        public Transform positionSausage;
        public Transform positionLocation;

        [Header("Tabs and Buttons")]
        public ShopTab skinTab;

        public ShopTab sausageTab;

        public ShopTab locationTab;

        private bool skinTabOpened = true;
        private bool sausageTabOpened = false;
        private bool locationTabOpened = false;

        public GameObject skinTabOn;
        public GameObject sausageTabOn;
        public GameObject locationTabOn;

        /// <summary>
        /// Records which tab is open, by reference to its anchor Transform, and is null until a tab
        /// handler runs.
        /// </summary>
        private Transform lastPosition = null;

        public bool isFirstTime = true;

        public GameObject shopToolTip;

        public void Awake()
        {
            shopPanel.transform.position = positionOut.position;
            // The tooltip stays visible until a first OpenShop stores the preference.
            var shopToolTipped = HCPlayerPrefs.GetBool("ShopWasVisited", false);
            shopToolTip.SetActive(!shopToolTipped);
        }

        private bool isInitialized = false;
        public void Initialize()
        {
            if(isInitialized)
            {
                return;
            }

            skinTab.Initialize();
            sausageTab.Initialize();
            locationTab.Initialize();
            isInitialized = true;
        }

        public bool IsOpen()
        {
            // The shop counts as open while any tab reports Showing.
            return skinTab.Showing || sausageTab.Showing || locationTab.Showing;
        }

        /// <summary>
        /// Assumes skinTab is a SkinShop; the cast throws InvalidCastException otherwise.
        /// </summary>
        public void ForceEquip(SkinType skin)
        {
            ((SkinShop)skinTab).ForceEquip(skin);
        }

        public void OpenShop()
        {
            if (Singleton<GameplayUI>.Instance.isPlayActive)
            {
                return;
            }
            // isFirstTime is per instance, so the preference is written on the first open after
            // each load, and Awake reads it back next time.
            if (isFirstTime)
            {
                shopToolTip.SetActive(false);
                HCPlayerPrefs.SetBool("ShopWasVisited", true);
            }
            // On first open the skin tab is forced whatever lastPosition holds. After that,
            // closing on the sausage tab makes the next OpenShop reopen the sausage tab.
            if (isFirstTime || lastPosition == positionSkin)
            {
                SkinsTabButtonClicked();
            }
            else if (lastPosition == positionSausage)
            {
                SausageTabButtonClicked();
            }
            else
            {
                // Any other lastPosition, including positionLocation, opens the location tab.
                LocatinTabButtonClicked();
            }
            isFirstTime = false;
			
			Singleton<GameplayUI>.Instance.OnShopOpen();
        }

        public void CloseShop()
        {
            LeanTween.move(shopPanel, positionOut, 0.5f);

            // If no tab handler has run, lastPosition is null and this falls through to hiding the
            // location tab.
            if (lastPosition == positionSkin)
            {
                skinTab.Hide();
            }
            else if (lastPosition == positionSausage)
            {
                sausageTab.Hide();
            }
            else
            {
                locationTab.Hide();
            }
			
			Singleton<GameplayUI>.Instance.OnShopClose();
        }

        public void SkinsTabButtonClicked()
        {
            skinTabOn.SetActive(true);
            sausageTabOn.SetActive(false);
            locationTabOn.SetActive(false);

            skinTab.gameObject.SetActive(true);
            sausageTab.gameObject.SetActive(false);
            locationTab.gameObject.SetActive(false);

            // Must be set so that CloseShop and the next OpenShop act on this tab.
            lastPosition = positionSkin;

            skinTab.Show();

            // Slides the panel over 0.5 seconds to this tab's anchor.
            LeanTween.move(shopPanel, positionSkin, 0.5f);
        }

        public void SausageTabButtonClicked()
        {
            skinTabOn.SetActive(false);
            sausageTabOn.SetActive(true);
            locationTabOn.SetActive(false);

            skinTab.gameObject.SetActive(false);
            sausageTab.gameObject.SetActive(true);
            locationTab.gameObject.SetActive(false);

            lastPosition = positionSausage;

            sausageTab.Show();

            LeanTween.move(shopPanel, positionSausage, 0.5f);
        }

        public void LocatinTabButtonClicked()
        {
            skinTabOn.SetActive(false);
            sausageTabOn.SetActive(false);
            locationTabOn.SetActive(true);

            skinTab.gameObject.SetActive(false);
            sausageTab.gameObject.SetActive(false);
            locationTab.gameObject.SetActive(true);

            lastPosition = positionLocation;

            locationTab.Show();

            LeanTween.move(shopPanel, positionLocation, 0.5f);
        }
    }
}
