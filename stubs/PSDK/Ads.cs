// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): banners, rewarded ads and interstitial locations that show at once.
namespace TabTale.Plugins.PSDK
{
    public interface IPsdkBanners
    {
        bool IsVisible { get; }
        void Show();
        void Hide();
    }

    public interface IPsdkRewardedAds
    {
        bool IsAdReady();
        bool ShowAd();
    }

    public interface IPsdkLocationManagerService
    {
        void ReportLocation(string location);
        long Show(string location);
    }

    public class PsdkBanners : IPsdkBanners
    {
        public bool IsVisible { get; private set; }

        public void Show()
        {
            IsVisible = true;
        }

        public void Hide()
        {
            IsVisible = false;
        }
    }

    /// <summary>
    /// An ad is always ready; each one closes on the next frame with the reward.
    /// </summary>
    public class PsdkRewardedAds : IPsdkRewardedAds
    {
        /// <summary>
        /// Host/tests only: set false to have the ads shown from then on close without a reward.
        /// </summary>
        public bool WatchedToEnd = true;

        public bool IsAdReady()
        {
            return true;
        }

        public bool ShowAd()
        {
            PsdkEventSystem.Instance.RaiseRewardedAdClosed(WatchedToEnd);
            return true;
        }
    }

    /// <summary>
    /// Every location has an interstitial loaded: Show raises onShownEvent on the next frame and
    /// onClosedEvent on the one after.
    /// </summary>
    public class PsdkLocationManagerService : IPsdkLocationManagerService
    {
        /// <summary>
        /// Attributes of a shown location (non-zero: something was shown).
        /// </summary>
        public const long InterstitialShown = 1L;

        /// <summary>
        /// Only feeds the SDK's own statistics, which the stand-in does not keep.
        /// </summary>
        public void ReportLocation(string location)
        {
        }

        public long Show(string location)
        {
            PsdkEventSystem.Instance.RaiseShownThenClosed(location, InterstitialShown);
            return InterstitialShown;
        }
    }
}
