/*
 * Wraps the TabTale PSDK for the game. Awake subscribes to the PSDK event system; Start sets up
 * the SDK and caches the banner, rewarded-ad, location and analytics services. Ad calls go through
 * those cached services and are skipped when a service is null or, for banners and interstitials,
 * when the stored no-ads flag is set. PSDK callbacks drive game state: readiness unblocks the
 * gameplay UI and requests the session-start ad, shown, closed and failed events toggle banners,
 * audio and interstitialShowing, and a remote consent event is forwarded through
 * OnShowConsentForm. Play time is kept in PlayerPrefs and advanced on pause and quit.
 */
using UnityEngine;
using UnityEngine.UI;

using TabTale.Plugins.PSDK;

using System;
using System.Collections.Generic;
using SausageRun.Runtime;

namespace SausageRun{
    public class PSDKManager : Singleton<PSDKManager>{

        /// <summary>
        /// These are filled in Start only after a successful Setup. While null, banner, location
        /// and interstitial calls become no-ops that return false.
        /// </summary>
        private IPsdkBanners banner;
        private IPsdkRewardedAds rewardedAdsService;
        private IPsdkLocationManagerService locationManager;
        public IPsdkAnalytics analyticsService;

        /// <summary>
        /// Set true when the PSDK is ready, and also when the sessionStart location closes, fails
        /// to load or fails to show.
        /// </summary>
        [HideInInspector] public bool initialized{ get; private set; }

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0, and a missing key reads as false. The setter saves at
        /// once. When true, it suppresses banners, interstitial locations and the session-start ad,
        /// but not rewarded videos or more-apps.
        /// </summary>
        public static bool noAds{ 
            get{
                var toRet = false;
                if (PlayerPrefs.HasKey(StringHelper.noAds)){
                    toRet = PlayerPrefs.GetInt(StringHelper.noAds) == 1;
                }
                return toRet;
            }
            set{
                PlayerPrefs.SetInt (StringHelper.noAds, (value ? 1 : 0));
                PlayerPrefs.Save ();
            }
        }

        /// <summary>
        /// Play time in seconds, kept across launches. A missing key reads as 0. The setter saves
        /// immediately, so each added stretch persists even if the app is killed afterwards.
        /// </summary>
        [HideInInspector] public float accumulatedTime{
            get{
                var toRet = 0f;
                if (PlayerPrefs.HasKey (StringHelper.accumulatedTime)) {
                    toRet = PlayerPrefs.GetFloat (StringHelper.accumulatedTime);
                }
                return toRet;
            }
            private set{
                PlayerPrefs.SetFloat (StringHelper.accumulatedTime, value);
                PlayerPrefs.Save ();
            }
        }
        
        /// <summary>
        /// Time.time at which the current stretch began, so the running total is accumulatedTime +
        /// Time.time - stretchStartTime.
        /// </summary>
        [HideInInspector] public float stretchStartTime{ get; private set; }
        /// <summary>
        /// Set by showLocation when Show returns non-zero. Cleared by onClosed or
        /// onShownFailedEvent.
        /// </summary>
        [HideInInspector] public bool interstitialShowing{ get; private set; }
        [HideInInspector] public bool isPsdkReady{ get; private set; }
        float timeoutTimer;

        /// <summary>
        /// Raised only for ConsentFormType.ANY, and only when there is a subscriber such as
        /// ConsentPopup.
        /// </summary>
        public event Action OnShowConsentForm;

        private AudioSource _audioSource;

        protected override void Awake()
        {
            stretchStartTime = 0.0f;
            interstitialShowing = false;
            initialized = false;
            isPsdkReady = false;

            timeoutTimer = 5.0f;

            base.Awake ();
            
            // Reuses an AudioSource already on this object or adds one. It plays the app-shelf
            // sounds.
            _audioSource = GetComponent<AudioSource> ();

            if (_audioSource == null) {
                _audioSource = gameObject.AddComponent<AudioSource> ();
            }

            // Handlers are registered in Awake, which runs before Start calls Setup, so events
            // raised during or after setup reach them.
            PsdkEventSystem.Instance.onPsdkReady += onPsdkReady;
            PsdkEventSystem.Instance.onResumeEvent += onResumeEvent;
            PsdkEventSystem.Instance.onPlaySoundEvent += appShelfOnPlaySound;
            PsdkEventSystem.Instance.onStartAnimationEndedEvent += appShelfOnStartAnimationEnded;
            PsdkEventSystem.Instance.pauseGameMusicEvent += pauseGameMusicEvent;
            PsdkEventSystem.Instance.onShownEvent += onShown;
            PsdkEventSystem.Instance.onShownFailedEvent += onShownFailedEvent;
            PsdkEventSystem.Instance.onLocationFailedEvent += onLocationFailed;
            PsdkEventSystem.Instance.onLocationLoadedEvent += onLocationLoadedEvent;
            PsdkEventSystem.Instance.onClosedEvent += onClosed;
            PsdkEventSystem.Instance.OnRemoteConsentModeReadyEvent += onConsentFormReady; 
        }

        void Start()
        {
            // If Setup fails, the services stay null and the rest of the class falls back on its
            // null checks.
            if (!PSDKMgr.Instance.Setup (null, null)) {
                return;
            }

            var appLifeCycleManager = PSDKMgr.Instance.GetAppLifecycleManager ();
            appLifeCycleManager.SetConfigParams (5*60, 60*60, 10);

            banner = PSDKMgr.Instance.GetBannersService ();
            rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService ();
            locationManager = PSDKMgr.Instance.GetLocationManagerService ();
            analyticsService = PSDKMgr.Instance.GetAnalyticsService ();
        }


        private void OnApplicationQuit()
        {
            // Adds only the stretch since the last pause; stretchStartTime is not reset because the
            // app is closing.
            accumulatedTime += Time.time - stretchStartTime;
        }


        void OnApplicationPause(bool pause)
        {
            // Only the move into the background is counted. On resume, stretchStartTime already
            // holds the pause moment, so background time is left out.
            if (!pause) {
                return;
            }

            // Example: with stretchStartTime 10 and a pause at Time.time 70, 60 s is added and
            // stretchStartTime moves to 70.
            accumulatedTime += Time.time - stretchStartTime;
            stretchStartTime = Time.time;
        }

        #region Callbacks
        /// <summary>
        /// Marks the SDK ready, notifies the gameplay UI, removes its touch blocker, and then
        /// requests the session-start ad.
        /// </summary>
        void onPsdkReady()
        {
            isPsdkReady = true;
            initialized = true;

            Singleton<GameplayUI>.Instance.onPsdkReady ();

            Singleton<GameplayUI>.Instance.TouchBlock.SetLoggedActive(false);

            showSessionStart ();
        }

        /// <summary>
        /// On a restart-app resume, the first one in this process only clears firstRun and reports
        /// readiness. Later ones hand the restart to the gameplay UI instead of calling AppIsReady.
        /// Any other resume state reports readiness directly.
        /// </summary>
        void onResumeEvent(AppLifeCycleResumeState resumeState)
        {
            Log.Message ("PSDK Manager::Handling Resume Event::{0}", resumeState);
            if(resumeState == AppLifeCycleResumeState.ALCRS_RESTART_APP){
                if (!firstRun) {
                    Log.Message ("PSDK Manager::Handling Resume Event");
                    Singleton<GameplayUI>.Instance.HandleAppRestartAfterReturnFromBackground ();
                } else {
                    Log.Message ("PSDK Manager::Handling Resume Event::First Run");
                    firstRun = false;
                    AppIsReady ();
                }
            }   
            else{
                AppIsReady();
            }
        }
        #endregion

        /// <summary>
        /// Counts a missing lifecycle manager as a first run. Otherwise it compares the state
        /// returned by OnResume with restart-app.
        /// </summary>
        public bool IsAppLifeCycleFirstRun()
        {
            var appLifeCycleManager = PSDKMgr.Instance.GetAppLifecycleManager ();
            if (appLifeCycleManager == null) {
                return true;
            }

            return appLifeCycleManager.OnResume () == AppLifeCycleResumeState.ALCRS_RESTART_APP;
        }

        /// <summary>
        /// True at the start of each process. The first restart-app resume clears it, after which
        /// AppIsReadyAfterFirstRun passes through to AppIsReady.
        /// </summary>
        private bool firstRun = true;

        #region AppShelf Audio Logic
        public void pauseGameMusicEvent(bool pause){
            // The flag is inverted: pause true stops game audio playback.
            Singleton<AudioManager>.Instance.UpdateAudioPlayback (!pause);
        }

        public void AppIsReadyAfterFirstRun ()
        {
            if (!firstRun) {
                AppIsReady ();
            }
        }

        public void AppIsReady()
        {
            PSDKMgr.Instance.AppIsReady ();
        }

        #endregion

        #region banners

        public void showBanners()
        {
            if (banner != null && !noAds){
                banner.Show ();
            }
        }

        public void hideBanners()
        {
            if (banner != null){
                banner.Hide ();
            }
        }

        #endregion

        #region Reward Video

        /// <summary>
        /// Fetches the service lazily when Start did not cache it, so readiness can still be
        /// checked after a late setup. A null service yields false.
        /// </summary>
        public bool IsRewardVideoReady()
        {
            if (rewardedAdsService == null) {
                rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService ();
            }

            if (rewardedAdsService != null) {
                return rewardedAdsService.IsAdReady ();
            }

            return false;
        }

        public bool showRewardVideo(){
            var isReady = IsRewardVideoReady();
            // ShowAd is called whenever the service exists, even if the ad was not ready. The
            // method returns true only when both the readiness check and the show succeed.
            var showResult = rewardedAdsService != null && rewardedAdsService.ShowAd ();

            return isReady && showResult;
        }
        #endregion

        #region More Apps

        /// <summary>
        /// Not gated by noAds. A non-zero Show result counts as success.
        /// </summary>
        public bool showMoreApps()
        {
            if (locationManager == null) {
                return false;
            }

            locationManager.ReportLocation ("moreApps");
            var result = locationManager.Show ("moreApps");
            
            return result != 0;
        }
        #endregion

        #region Interstitials

        /// <summary>
        /// These helpers differ only in the location name passed to showLocation.
        /// </summary>
        public bool showFail()
        {
            return showLocation (StringHelper.fail);
        }

        public bool showPostLevel()
        {
            return showLocation (StringHelper.postLevel);
        }

        public bool showPreLevel()
        {
            return showLocation (StringHelper.preLevel);
        }

        public bool showBackToMainMenu()
        {
            return showLocation (StringHelper.backToMainMenu);
        }

        public bool showRetry()
        {
            return showLocation (StringHelper.retry);
        }

        public bool shouldShowPrivacySettings() {

            return TabTale.Plugins.PSDK.PSDKMgr.Instance.GetConsentService().ShouldShowPrivacyPolicyOption();
        }
        /// <summary>
        /// Returns false for no-ads, a missing service, or a zero Show result. Otherwise it marks
        /// an interstitial as showing until onClosed or onShownFailedEvent clears the flag. Each
        /// location is reported before it is shown.
        /// </summary>
        private bool showLocation(string location_name)
        {
            if (noAds) {
                return false;
            }

            if (locationManager == null) {
                return false;
            }

            locationManager.ReportLocation (location_name);
            var result = locationManager.Show (location_name);

            if (result == 0) {
                return false;
            }

            interstitialShowing = true;
            return true;
        }

        /// <summary>
        /// Unlike showLocation, it neither returns the result nor sets interstitialShowing. A zero
        /// result is only logged.
        /// </summary>
        public void showSessionStart()
        {
            if (!noAds && locationManager != null) {
                locationManager.ReportLocation("sessionStart");
            
                var result = locationManager.Show("sessionStart");

                if (result == 0) {
                    Debug.Log("Show SessionStart Failed");
                }
            }
        }

        #endregion

        #region Analytics

        /// <summary>
        /// Needs analyticsService to have been set by a successful Start, because it is used here
        /// without a null check.
        /// </summary>
        public void logEvent(string eventName, Dictionary<string, object> data, bool timed)
        {
            analyticsService.LogEvent(1L, eventName, data, timed);
        }

        public void logEndEvent(string eventName, Dictionary<string, object> data)
        {
            analyticsService.EndLogEvent(eventName, data);
        }

        #endregion

        #region Time
        /// <summary>
        /// Play time in whole minutes, rounded. Example: 150 s stored, Time.time 100, stretchStartTime 10
        /// gives 240 s, which is 4 minutes.
        /// </summary>
        public static int GetGameTime()
        {
            float timer = Singleton<PSDKManager> .Instance.accumulatedTime + Time.time - Singleton<PSDKManager> .Instance.stretchStartTime;
            return Mathf.RoundToInt(timer / 60);
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Hides banners and pauses game audio while any ad location is on screen. onClosed undoes
        /// both.
        /// </summary>
        void onShown(string location, long attributes)
        {
            hideBanners ();

            Singleton<AudioManager>.Instance.UpdateAudioPlayback (false);
        }

        /// <summary>
        /// Only sessionStart marks initialization on failure, but banners are restored and the
        /// interstitial flag is cleared for every location.
        /// </summary>
        void onShownFailedEvent(string location, long attributes)
        {
            if (location.Equals ("sessionStart")) {
                initialized = true;
            }
            
            showBanners ();
            interstitialShowing = false;
        }

        /// <summary>
        /// Once sessionStart has loaded, it is shown only in the main menu or while the pause panel
        /// is open in game, so active play is not interrupted.
        /// </summary>
        void onLocationLoadedEvent(string location, long attributes)
        {
            if (!location.Equals ("sessionStart")) {
                return;
            }

            var gameplayRef = Singleton<GameplayUI>.Instance;
            if(gameplayRef.CurrentState == SausageRun.Data.GameState.MainMenu ||
                (gameplayRef.ui.pausePanel.gameObject.activeInHierarchy && gameplayRef.CurrentState == SausageRun.Data.GameState.InGame)){
                showSessionStart ();
            }
        }

        void onLocationFailed(string location, string message)
        {
            if (location.Equals ("sessionStart")) {
                initialized = true;
            }
        }

        /// <summary>
        /// Reverses onShown. It restores banners (unless noAds), clears the interstitial flag,
        /// tells the gameplay UI it is unpaused, removes its touch blocker and resumes game audio.
        /// </summary>
        void onClosed(string location, long attributes)
        {
            if (location.Equals ("sessionStart")) {
                initialized = true;
            }

            showBanners ();
            interstitialShowing = false;

            Singleton<GameplayUI>.Instance.OnApplicationPause (false);
            Singleton<GameplayUI>.Instance.TouchBlock.SetActive (false);

            Singleton<AudioManager>.Instance.UpdateAudioPlayback (true);
        }

        void onConsentFormReady(ConsentFormType formType){
            Debug.LogError("Rowan consent form ready, type:: " + formType);

            if(formType == ConsentFormType.ANY && OnShowConsentForm != null){
                OnShowConsentForm();
            }
        }

        #region AppShelf Audio
        /// <summary>
        /// App-shelf sounds play on this object's own AudioSource. The end of the start animation
        /// stops that source.
        /// </summary>
        void appShelfOnPlaySound(AudioClip clip)
        {
            _audioSource.clip = clip;
            _audioSource.Play();
        }

        void appShelfOnStartAnimationEnded()
        {
            _audioSource.Stop();
        }
        #endregion
        #endregion
    }

}
