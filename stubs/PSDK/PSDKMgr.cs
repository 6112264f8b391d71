// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the manager that is set up once and hands out the services.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// The services exist once Setup has run; before that every getter returns null.
    /// </summary>
    public class PSDKMgr : PsdkSingleton<PSDKMgr>
    {
        private IPsdkBanners banners;
        private IPsdkRewardedAds rewardedAds;
        private IPsdkLocationManagerService locations;
        private IPsdkAnalytics analytics;
        private PsdkConsentService consent;
        private PsdkAppLifeCycleManager appLifeCycle;
        private PsdkNativeCampaign nativeCampaign;

        public bool IsAppReady { get; private set; }

        /// <summary>
        /// Always succeeds: onPsdkReady follows on the next frame, with the cold start's resume
        /// state (a restart of the app) and, while the player has not answered the consent form,
        /// the request for it. A later Setup keeps the services and their state.
        /// </summary>
        public bool Setup(string configJson, string language)
        {
            if (banners == null)
            {
                MakeServices();
            }
            PsdkEventSystem.Instance.RaisePsdkReady();
            PsdkEventSystem.Instance.RaiseResume(appLifeCycle.OnResume());
            if (!consent.Consent.HasValue)
            {
                PsdkEventSystem.Instance.RaiseConsentFormReady(ConsentFormType.ANY);
            }
            return true;
        }

        private void MakeServices()
        {
            banners = new PsdkBanners();
            rewardedAds = new PsdkRewardedAds();
            locations = new PsdkLocationManagerService();
            analytics = new PsdkAnalytics();
            consent = new PsdkConsentService();
            appLifeCycle = new PsdkAppLifeCycleManager();
            nativeCampaign = new PsdkNativeCampaign();
            EngineHost.ApplicationPaused += appLifeCycle.OnApplicationPause;
        }

        protected override void OnDropped()
        {
            if (appLifeCycle != null)
            {
                EngineHost.ApplicationPaused -= appLifeCycle.OnApplicationPause;
            }
        }

        public void AppIsReady()
        {
            IsAppReady = true;
        }

        /// <summary>
        /// The stand-in never keeps a screen of its own open, so the game handles every back press.
        /// </summary>
        public bool OnBackPressed()
        {
            return false;
        }

        public IPsdkBanners GetBannersService()
        {
            return banners;
        }

        public IPsdkRewardedAds GetRewardedAdsService()
        {
            return rewardedAds;
        }

        public IPsdkLocationManagerService GetLocationManagerService()
        {
            return locations;
        }

        public IPsdkAnalytics GetAnalyticsService()
        {
            return analytics;
        }

        public PsdkConsentService GetConsentService()
        {
            return consent;
        }

        public PsdkAppLifeCycleManager GetAppLifecycleManager()
        {
            return appLifeCycle;
        }

        public PsdkNativeCampaign GetNativeCampaign()
        {
            return nativeCampaign;
        }
    }
}
