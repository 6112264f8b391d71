/*
 * Runs the game's screen flow as a singleton MonoBehaviour. It boots services in Awake and the
 * _intro coroutine, then moves GameState through Intro, MainMenu, PrePlay, InGame, Won and
 * GameOver, and passes Update, FixedUpdate and LateUpdate on to the player, game manager and
 * camera depending on that state. A run starts through play or playAgain, which lead into the
 * _play coroutine. It ends in _openGameOver or _openLevelWon, which chain popups, interstitials
 * and the continue offer one after another by polling whether each is still visible. Rewarded
 * videos store their purpose in RewardedVideoType before showing, and HandleRewardedAdClosed later
 * acts on it. Most coroutines run under Timing tagged with guid, so killing that tag cancels them
 * together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Project.Scripts.Utils;
using HyperCasual;
using LanguageType = HyperCasual.Locale.LanguageType;
using MovementEffects;
using SausageRun.Data;
using SausageRun.LocalNotifications;
using SausageRun.Runtime;
using SausageRun.Scripts.UI;
using SausageRun.Settings;
using SausageRun.ShopComponents;
using SausageRun.Utilities;
using SausuageRun.Data;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SausageRun
{
    public class GameplayUI : Singleton<GameplayUI>
    {

        /// <summary>
        /// Raised through Raise with null event args: from _play via NotifyPlayStarting, and again
        /// at the start of _revive.
        /// </summary>
        public event EventHandler PlayStarting;

        /// <summary>
        /// Raised once per game over, at the start of _openGameOver, after the state has already
        /// switched to GameOver.
        /// </summary>
        public event EventHandler GameOverStarting;

        public static Text ObstacleCounter;

        /// <summary>
        /// Set while a purchase is being finalised, so the shop frames ignore taps.
        /// </summary>
        public static bool lockInterface;

        /// <summary>
        /// When null, _intro skips the A/B test wait. Otherwise _intro blocks until
        /// HandleTestArrived clears WaitingForTest.
        /// </summary>
        public ABTestData CurrentTestData;

        /// <summary>
        /// Chosen from the device language in Awake. Only Japanese and Korean get their own value;
        /// every other language maps to English.
        /// </summary>
        public LanguageType Language;

        [Header("State")]
        public GameState CurrentState;

        /// <summary>
        /// SetState fills this with the state held before the last change. Direct writes to
        /// CurrentState, as in play, leave it as it was.
        /// </summary>
        public GameState PreviousState;

        /// <summary>
        /// Tracks which screen is up, separately from GameState. Start and HomeButtonClicked set
        /// MainMenu, _play sets InGame, and _openGameOver sets GameOver and later EndlessGameOver
        /// for endless runs.
        /// </summary>
        public UIState uiState;

        /// <summary>
        /// Set by _offerTrial so the next _play skips its reset and skin swap, because the trial
        /// setup already did them. _play clears it afterwards.
        /// </summary>
        public bool OfferedTrial;

        /// <summary>
        /// Polled by _intro's WaitWhile. It is set when CurrentTestData is present and cleared by
        /// HandleTestArrived once a result with non-null data arrives.
        /// </summary>
        public bool WaitingForTest;

        /// <summary>
        /// Set by HandleAppRestartAfterReturnFromBackground and consumed on the next Update. That
        /// frame runs the restart instead of the per-state work.
        /// </summary>
        private bool _reloadSceneFlag;

        /// <summary>
        /// Holds lastLevelPlayed, wasTutorialActive and didBreakHighscore between runs of this
        /// scene instance.
        /// </summary>
        public TabTale.SessionState sessionState;

        [Header("Prefabs")]
        public GameObject psdkManagerPrefab;

        [Header("Scene Elements")]
        public GameObject TouchBlock;

        /// <summary>
        /// Spawned and kept across loads when no AudioManager instance exists, both in Awake and on
        /// a background restart.
        /// </summary>
        public GameObject audioManager;

        public MainMenu mainMenu;

        public HUD hud;

        public GameOver gameOver;

        public Animator feedbackAnimator;

        public Text feedbackText;

        public Animator shieldAnimator;

        public GameObject powerUpTimerBar;

        /// <summary>
        /// Its width shows the remaining power-up time on a 360-unit scale at a fixed height of 65;
        /// see updatePowerUpTimer.
        /// </summary>
        public RectTransform powerUpTimerBarFill;

        public ForegroundUI ui;

        public RectTransform mainUiRect;

        public RectTransform dialogsUiRect;

        /// <summary>
        /// Shown in Awake and hidden only after _intro has finished the test, offline and
        /// interstitial waits.
        /// </summary>
        public GameObject loadingObj;

        public GameObject rushText;

        public GameObject endLevelParticles;

        public TutorialManager tutorialManager;

        public SkinShop skinShop;

        public ThemeShop themeShop;

        public SausageShop sausageShop;

        public DebugLanguageButton languageButton;

        /// <summary>
        /// Records which reward the currently shown video is for. HandleRewardedAdClosed does not
        /// clear it, so it holds the last value until the next video request.
        /// </summary>
        public RewardedVideoType RewardedVideoType;

        /// <summary>
        /// Once _intro sets this, Update adds the frame time to AchievementPopupTimePassed on every
        /// frame.
        /// </summary>
        public bool TimedPopupActive;

        /// <summary>
        /// Seconds counted while TimedPopupActive is set. _openGameOver compares it with
        /// achievementPopupTime to decide whether to show the achievements popup.
        /// ResetAchievementPopupCounter and the end of _intro set it back to zero.
        /// </summary>
        private float AchievementPopupTimePassed;

        /// <summary>
        /// Candidates for HideElementsForShopTab. Each one is hidden through its ITogglable if it
        /// has one, otherwise through SwitchButtonState.
        /// </summary>
        public List<GameObject> ElementsToHideForShops;

        private float fpsDeltaTime;

        /// <summary>
        /// Counts game overs in this scene instance. PlayLevelButtonClicked uses a zero count to
        /// choose play over playAgain.
        /// </summary>
        private int runsInSession;

        /// <summary>
        /// Static, so the count carries on across scene reloads. It goes up each time _intro runs.
        /// </summary>
        private static int introCounter;

        /// <summary>
        /// Handle of the running countdown, so cancelCountdown can kill that coroutine alone rather
        /// than the whole guid tag.
        /// </summary>
        private CoroutineHandle _countdown_handler;

        /// <summary>
        /// True while the offline dialog is up. _intro waits for it to clear, and
        /// HandleConnectionEstablished clears it when a connection is reported.
        /// </summary>
        private bool offlinePopupVisible;

        /// <summary>
        /// Set when a disconnect happens during PrePlay, Won or GameOver. Update shows the deferred
        /// popup once the state is InGame or MainMenu.
        /// </summary>
        private bool offlinePopupPending;

        /// <summary>
        /// Static so it survives scene reloads. The first resume after launch skips the sign-out
        /// check, and every later resume runs it.
        /// </summary>
        private static bool mIsFirstResume = true;

        /// <summary>
        /// Exposes guid, the tag this class passes when it starts its Timing coroutines.
        /// </summary>
        public string GUID
        {
            get
            {
                return guid;
            }
        }

        /// <summary>
        /// Keeps a UTC time in PlayerPrefs as a FILETIME count string. On the first read with no
        /// key it saves now plus six hours and returns it. For example, a read at 12:00 UTC saves
        /// 18:00, and later reads return that stored 18:00 rather than a new value. If the stored
        /// value fails to parse, it is overwritten with now plus six hours.
        /// </summary>
        public DateTime FreeCoinsCooldown
        {
            get
            {
                // Computed on every read from UnbiasedTime's clock, but returned only when nothing
                // stored parses.
                DateTime result = UnbiasedTime.Instance.UtcNow().AddHours(6.0);
                if (!PlayerPrefs.HasKey(StringHelper.freeCoinsCooldown))
                {
                    PlayerPrefs.SetString(StringHelper.freeCoinsCooldown, result.ToFileTimeUtc().ToString());
                    PlayerPrefs.Save();
                }
                long fileTimeUtc;
                if (long.TryParse(PlayerPrefs.GetString(StringHelper.freeCoinsCooldown), out fileTimeUtc))
                {
                    result = DateTime.FromFileTimeUtc(fileTimeUtc);
                }
                else
                {
					UnityEngine.Debug.Log ("[BGP] FreeCoins: Converting PlayerPref failed, reseting cooldown");
                    PlayerPrefs.SetString(StringHelper.freeCoinsCooldown, result.ToFileTimeUtc().ToString());
                    PlayerPrefs.Save();
                }
                return result;
            }
            set
            {
                // Saved immediately, so the new cooldown survives the app being killed.
                PlayerPrefs.SetString(StringHelper.freeCoinsCooldown, value.ToFileTimeUtc().ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Each state change made through here keeps PreviousState exactly one step behind
        /// CurrentState.
        /// </summary>
        private void SetState(GameState state)
        {
            PreviousState = CurrentState;
            CurrentState = state;
        }

        /// <summary>
        /// Hides only elements that are visible right now, meaning active in the hierarchy and not
        /// scaled to zero. It returns exactly those elements so ShowElements restores them and
        /// leaves already-hidden ones hidden. An empty ElementsToHideForShops gives an empty list.
        /// </summary>
        public List<GameObject> HideElementsForShopTab()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject current in ElementsToHideForShops)
            {
                // Unity's Vector3 equality is approximate, so a scale within a tiny epsilon of
                // zero also counts as hidden.
                if (current.activeInHierarchy && ! (current.transform.localScale == Vector3.zero))
                {
                    ITogglable component;
                    if ((component = current.GetComponent<ITogglable>()) != null)
                    {
                        component.Toggle(false);
                    }
                    else
                    {
                        SwitchButtonState.Deactivate(current);
                    }
                    list.Add(current);
                }
            }
            return list;
        }

        /// <summary>
        /// Meant for the list returned by HideElementsForShopTab. Each entry is shown again by the
        /// same rule used to hide it: ITogglable first, otherwise SwitchButtonState.
        /// </summary>
        public void ShowElements(List<GameObject> list)
        {
            foreach (GameObject current in list)
            {
                ITogglable component;
                if ((component = current.GetComponent<ITogglable>()) != null)
                {
                    component.Toggle(true);
                }
                else
                {
                    SwitchButtonState.Activate(current);
                }
            }
        }

        /// <summary>
        /// The comparison is strict, so exactly achievementPopupTime seconds does not yet count as
        /// reached.
        /// </summary>
        private bool TimedAchievementReached
        {
            get
            {
                return this.AchievementPopupTimePassed > GameSettings.Instance.achievementPopupTime;
            }
        }

        /// <summary>
        /// True until the first play() call of this scene instance. PlaySurvivalClicked uses it to
        /// choose play over playAgain, and _intro uses it to seed lastLevelPlayed from the reached
        /// level.
        /// </summary>
        private bool firstGame = true;

        /// <summary>
        /// Equips the pending next skin, then the pending next sausage, yielding a frame after each
        /// equip. At the end it clears both pending choices whether or not they were used. Callers
        /// wait on it with WaitUntilDone before carrying on with run setup.
        /// </summary>
        private static IEnumerator<float> UseNextSkinOrSausage()
        {
            if (ItemManager.CanUseNextSkin)
            {
                SkinFrame.EquipNextType();
                yield return 0f;
            }
            yield return 0f;
            if (ItemManager.CanUseNextSausage)
            {
                SausageFrame.EquipNextType();
                yield return 0f;
            }
            ItemManager.NextSausage = SausageType.None;
            ItemManager.NextSkin = SkinType.None;
            yield break;
        }

        /// <summary>
        /// The language is activated and the item, logging and back-button services are set up
        /// before base.Awake. The PSDK and audio prefabs are created only when no instance exists
        /// yet, so a scene reload does not duplicate them.
        /// </summary>
        protected override void Awake()
        {
            UserState.TotalSessions++;
            Language = FindSystemLanguage();
            GetComponent<LanguageManager>().ActivateLanguage(Language);
            MerchandiseData.Instance.Initialize();
            IosLogger.RegisterLogger();
            BackButtonService.Instance.Initialize();
            base.Awake();
            if (GameSettings.Instance.adjustResolution)
            {
                AdjustResolution();
            }
            SetState(GameState.Intro);
            Input.multiTouchEnabled = false;
            Canvas canvas = GetComponent<Canvas>();
            // Falls back to Camera.main when no camera is assigned to the canvas in the scene.
            if (canvas.worldCamera == null)
            {
                canvas.worldCamera = Camera.main;
            }
            Application.targetFrameRate = 60;
            loadingObj.SetLoggedActive(true);
            if (PSDKManager.Instance == null)
            {
                DontDestroyOnLoad(Instantiate<GameObject>(psdkManagerPrefab));
            }
            if (AudioManager.Instance == null)
            {
                DontDestroyOnLoad(Instantiate<GameObject>(audioManager));
            }
        }

        private void AdjustResolution()
        {

        }

        private void FitToSafeArea()
        {
            mainUiRect.offsetMax = new Vector2(mainUiRect.offsetMax.x, mainUiRect.offsetMax.y - 100f);
            mainUiRect.offsetMin = new Vector2(mainUiRect.offsetMin.x, mainUiRect.offsetMin.y + 100f);
            dialogsUiRect.offsetMax = new Vector2(mainUiRect.offsetMax.x, mainUiRect.offsetMax.y - 100f);
            dialogsUiRect.offsetMin = new Vector2(mainUiRect.offsetMin.x, mainUiRect.offsetMin.y + 100f);
        }

        /// <summary>
        /// Maps the device language: Japanese and Korean get their own LanguageType, and every
        /// other language, including unknown ones, falls through to English.
        /// </summary>
        private LanguageType FindSystemLanguage()
        {
            SystemLanguage systemLanguage = Application.systemLanguage;
            if (systemLanguage == SystemLanguage.Japanese)
            {
                return LanguageType.Japanese;
            }
            if (systemLanguage != SystemLanguage.Korean)
            {
                return LanguageType.English;
            }
            return LanguageType.Korean;
        }

        /// <summary>
        /// Hooks the rewarded-ad and connectivity events before starting _intro as a Unity
        /// coroutine, so ad results and connection changes during the intro already reach their
        /// handlers.
        /// </summary>
        private void Start()
        {
            uiState = UIState.MainMenu;
            ResourcesManager.Initialize();
            StartSocial();
            GameStatistics.ResetSessionDeathCount();
            PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdDidClosedWithResultEvent += HandleRewardedAdClosed;
            PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdIsNotReadyEvent += HandleRewardedAdNotReady;
            InternetConnectionChecker.InternetConnectionEstablished += HandleConnectionEstablished;
            StartCoroutine(_intro());
        }

        /// <summary>
        /// Acts on the callback string left by a pending local notification. Only the easter egg
        /// callback opens a reward popup; any other value, including null, does nothing.
        /// </summary>
        private void ReportNotifCallback(string callback)
        {
            if (callback == "GetCoinsNotif")
            {
            }
            if (callback == "EasterEggSkinNotif")
            {
                OpenLocalNotifRewardSkinPopup();
            }
        }

        public void onPsdkReady()
        {
        }

        /// <summary>
        /// Activating PlayGamesPlatform makes it the provider behind Unity's Social API, which
        /// openLeaderboards, openAchievements and authenticateUser use.
        /// </summary>
        private static void StartSocial()
        {
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        /// <summary>
        /// A pending restart uses the whole frame: the flag is cleared first so the restart starts
        /// only once, and no state work runs that frame. Otherwise the player updates in every
        /// state except MainMenu, the game manager updates only InGame, and deferred offline popups
        /// are checked only in InGame and MainMenu.
        /// </summary>
        private void Update()
        {
            if (_reloadSceneFlag)
            {
                _reloadSceneFlag = false; 
                Timing.RunCoroutine(_HandleAppRestartAfterReturnFromBackground(), guid);
            }
            else
            {
                if (TimedPopupActive)
                {
                    // Uses scaled time, so this counter stops while timeScale is zero, for example
                    // while the pause panel has stopped time.
                    AchievementPopupTimePassed += Time.deltaTime;
                }
                switch (CurrentState)
                {
                    case GameState.InGame:
                        CheckPendingOfflinePopup();
                        Singleton<Player>.Instance.OnUpdate();
                        Singleton<GameManager>.Instance.OnUpdate();
                        break;
                    case GameState.PrePlay:
                    case GameState.GameOver:
                    case GameState.Won:
                        Singleton<Player>.Instance.OnUpdate();
                        break;
                    case GameState.Intro:
                        Singleton<Player>.Instance.OnUpdate();
                        break;
                    case GameState.MainMenu:
                        CheckPendingOfflinePopup();
                        break;
                }
            }
        }

        /// <summary>
        /// Player physics updates run only in InGame, Won and GameOver. The camera follows the
        /// player in every state except Won: InGame uses the configured offset, and every other
        /// state uses 0.01.
        /// </summary>
        private void FixedUpdate()
        {
            switch (CurrentState)
            {
                case GameState.InGame:
                case GameState.Won:
                case GameState.GameOver:
                    Singleton<Player>.Instance.OnFixedUpdate();
                    break;
            }
            if (CurrentState != GameState.Won)
            {
                float offset = 0.01f;

                switch (CurrentState)
                {
                    case GameState.InGame:
                        {
                            offset = GameSettings.Instance.CameraSettings.InGameOffset;
                        }
                        break;

                }
                Singleton<CameraManager>.Instance.FollowPlayer(offset);
            }
        }

        /// <summary>
        /// After Intro, refreshes both coin labels every frame. The score and best-score labels
        /// update only while the player is alive, so the final score stays on screen after death.
        /// While the coin shop is open, its purchase buttons follow internet reachability.
        /// </summary>
        private void LateUpdate()
        {
            if (CurrentState == GameState.Intro)
            {
                return;
            }
            hud.coinsText.text = string.Format(StringHelper.simple, UserState.coins);
            ui.coinShop.coins.text = string.Format(StringHelper.simple, UserState.coins);
            if (Singleton<Player>.Instance.isAlive)
            {
                hud.scoreText.text = string.Format(StringHelper.simple, Mathf.RoundToInt(UserState.score));
                string mask = GameTextData.Instance.scoreMask.GetCurrent();
                string label = string.Format(mask, UserState.bestScore);
                hud.bestScoreText.GetComponent<TextDisplayPack>().Set(label);
            }
            if (!ui.coinShop.window.gameObject.activeInHierarchy)
            {
                return;
            }
            // smallCoins.interactable stands for the current state of all three buttons, so the
            // buttons and the window text change only on the frame that reachability flips, not on
            // every frame.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (!ui.coinShop.smallCoins.interactable)
                {
                    ui.coinShop.noAds.interactable = true;
                    ui.coinShop.smallCoins.interactable = true;
                    ui.coinShop.bigCoins.interactable = true;
                    ui.coinShop.window.updateText();
                    return;
                }
            }
            else if (ui.coinShop.smallCoins.interactable)
            {
                ui.coinShop.noAds.interactable = false;
                ui.coinShop.smallCoins.interactable = false;
                ui.coinShop.bigCoins.interactable = false;
                ui.coinShop.window.updateText();
            }
        }

        public void CloseInterstitialTap()
        {
            SwitchButtonState.Deactivate(hud.InterstitialTap);
        }

        /// <summary>
        /// Forces the tap overlay on, hides the pause button and makes the overlay text fully
        /// transparent. OnApplicationPause sets the text back to white on resume.
        /// </summary>
        private void ActivateInterstitialTap()
        {
            SwitchButtonState.ForceActivate(hud.InterstitialTap);
            TogglePauseButton(false, false);
            hud.InterstitialTap.GetComponentInChildren<Text>().color = new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Ignored during Intro. With local notifications enabled, going to the background
        /// reschedules the easter egg notification unless it has been interacted with, and
        /// schedules the free coin one unless it has already been shown. Coming back cancels both.
        /// </summary>
        public void OnApplicationPause(bool is_paused)
        {
            if (CurrentState == GameState.Intro)
            {
                return;
            }
			if (ForceOnline_And_NotificationsConfig.hasLocalNotifications) {
				LocalNotificationDefine easterEggs = LocalNotificationsManager.instance.GetLocalNotificationDefine ("EasterEggSkinNotif");
				LocalNotificationDefine free_coin = LocalNotificationsManager.instance.GetLocalNotificationDefine ("GetCoinsNotif");
				if (is_paused) {
					if (!easterEggs.IsInteracted ()) {
						LocalNotificationsManager.instance.CancelSpecificNotification (easterEggs);
						LocalNotificationsManager.instance.PrepareLocalNotification (easterEggs);
					} 
					if (!free_coin.IsShown ()) {
						AttemptScheduleFreeCoinNotif ();
					}
				}else{
					LocalNotificationsManager.instance.CancelSpecificNotification (easterEggs);
					LocalNotificationsManager.instance.CancelSpecificNotification (free_coin);
				}
			}
            // On resume the sign-out check runs, though CheckIfGpgsLoggedOut skips it on the first
            // resume after launch.
            if (!is_paused)
            {
                CheckIfGpgsLoggedOut();
            }
            if (!is_paused && hud.InterstitialTap.activeSelf)
            {
                hud.InterstitialTap.GetComponentInChildren<Text>().color = Color.white;
            }
            // The app auto-pauses only mid-run, with no dialog or interstitial tap open.
            // cancelCountdown runs first, so a running countdown ends with timeScale back at 1
            // before the pause panel's timeScale check below.
            if (is_paused && Singleton<Player>.Instance.isAlive && Singleton<Player>.Instance.isActive && !ui.settings.gameObject.activeInHierarchy && !ui.shopDialog.gameObject.activeInHierarchy && !ui.pausePanel.gameObject.activeInHierarchy && !ui.continueUI.gameObject.activeInHierarchy && !ui.warningDialog.gameObject.activeInHierarchy && !ui.trialOverDialog.gameObject.activeInHierarchy && !ui.rateUsDialog.gameObject.activeInHierarchy && !hud.InterstitialTap.activeSelf)
            {
                cancelCountdown();
                if (Time.timeScale > 0f && CurrentState == GameState.InGame)
                {
                    ui.pausePanel.openWindow();
                }
            }
        }

        /// <summary>
        /// Only raises a flag; Update carries out the restart on its next frame.
        /// </summary>
        public void HandleAppRestartAfterReturnFromBackground()
        {
            _reloadSceneFlag = true;
        }

        /// <summary>
        /// Restores audio and timeScale, records MainMenu as the state, cancels every LeanTween and
        /// reloads the gameplay scene with TouchBlock switched on.
        /// </summary>
        private IEnumerator<float> _HandleAppRestartAfterReturnFromBackground()
        {
            Log.Message("Gameplay UI::Handling Event::Returning From Background::Restart Requested");
            // Recreates AudioManager when it is missing, so changePaused below has an instance to
            // act on.
            if (AudioManager.Instance == null)
            {
                DontDestroyOnLoad(Instantiate<GameObject>(audioManager));
            }
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.changePaused(0);
            }

            Time.timeScale = 1f;

            SetState(GameState.MainMenu);
            LeanTween.cancelAll();
            SceneManager.LoadScene(StringHelper.gameplay);
            TouchBlock.SetActive(true);
            yield return 0f;
        }

        /// <summary>
        /// Resets the player, camera, game manager and particles, in that order. It runs before
        /// each fresh run, after a skin change while dead, when a trial is offered and on returning
        /// home.
        /// </summary>
        public void ResetGame()
        {
            Singleton<Player>.Instance.Reset(true);
            Singleton<CameraManager>.Instance.reset();
            Singleton<GameManager>.Instance.reset();
            Singleton<ParticleManager>.Instance.clear();
        }

        /// <summary>
        /// A living player is reloaded in place and gets one forced OnUpdate 0.1 seconds later. A
        /// dead player goes through the full ResetForNewSkin path instead.
        /// </summary>
        public void OnPlayerFrameChanged()
        {
            if (Singleton<Player>.Instance.isAlive)
            {
                Singleton<Player>.Instance.Reload();
                LeanTween.delayedCall(gameObject, 0.1f, delegate ()
                {
                    Singleton<Player>.Instance.OnUpdate(true);
                });
            }
            else
            {
                ResetForNewSkin();
            }
        }

        public void ResetForNewSkin()
        {
            StartCoroutine(ResetForNewSkinCoro());
        }

        /// <summary>
        /// Turns the player object off for one frame and back on before Reload and ResetGame.
        /// Movement stays locked afterwards, so the player waits for the next run to unlock it.
        /// </summary>
        private IEnumerator ResetForNewSkinCoro()
        {
            Singleton<Player>.Instance.gameObject.SetActiveCustom(false);
            yield return null;
            Singleton<Player>.Instance.gameObject.SetActiveCustom(true);
            Singleton<Player>.Instance.Reload();
            ResetGame();
            Singleton<Player>.Instance.lockMovement = true;
        }

        /// <summary>
        /// Reached only from a rewarded Revive video. It switches to InGame before _revive runs.
        /// </summary>
        private void Revive()
        {
            SetState(GameState.InGame);
            LogDNA.rvRevive(RVType.Watched);
            Timing.RunCoroutine(_revive(), guid);
        }

        /// <summary>
        /// The debug helpers below that touch the player act only while the player is alive and
        /// active. The lock, unlock and trial ones act unconditionally.
        /// </summary>
        public void debugGodMode()
        {
            if (Singleton<Player>.Instance.isAlive && Singleton<Player>.Instance.isActive)
            {
                Singleton<Player>.Instance.toggleGodMode();
            }
        }

        public void debugAddCoins()
        {
            if (Singleton<Player>.Instance.isAlive && Singleton<Player>.Instance.isActive)
            {
                Singleton<Player>.Instance.debugAddCoins(10);
            }
        }

        public void debugAddScore()
        {
            if (Singleton<Player>.Instance.isAlive && Singleton<Player>.Instance.isActive)
            {
                Singleton<Player>.Instance.debugAddScore(10f);
            }
        }

        public void debugLockAll()
        {
            ItemManager.lockAllSkins();
            ItemManager.lockGameModes();
        }

        public void debugUnlockAll()
        {
            ItemManager.unlockGameModes();
            ItemManager.unlockAllSkins();
        }

        /// <summary>
        /// Wipes every saved pref and reloads the gameplay scene.
        /// </summary>
        public void debugResetPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();
            SceneManager.LoadScene(StringHelper.gameplay);
        }

        public void debugResetTrial()
        {
            ItemManager.trialCooldown = 200;
        }
			
		/// <summary>
		/// Always starts level 0. The first run of the scene goes through play, and later runs go
		/// through playAgain.
		/// </summary>
		public void PlaySurvivalClicked()
		{
			if (this.firstGame)
			{
				this.play(0);
			}
			else
			{
				this.playAgain(0);
			}
		}

        /// <summary>
        /// With the tutorial enabled, play(0) runs it. Otherwise the last level played is started
        /// again through playAgain.
        /// </summary>
        public void PlayEndlessClicked()
        {
            TouchBlock.SetActive(true);
            if (!UserState.isTutorialEnabled)
            {
                playAgain(this.sessionState.lastLevelPlayed);
            }
            else
            {
                play(0);
            }
        }

        /// <summary>
        /// Sets up a run from the menu. It selects the level, switches music, loads particles and,
        /// on the first play of this scene instance, updates the rate-us counters. Tutorial runs
        /// open the tutorial and skip _play. Other runs record the level and start the pre-level
        /// interstitial together with _play.
        /// </summary>
        private void play(int level)
        {
            // Direct write, so PreviousState keeps its old value here. The SetState call below
            // then records PrePlay as the previous state.
            this.CurrentState = GameState.PrePlay;
            Singleton<GameManager>.Instance.SetLevel(level);
            if (AudioManager.Instance!=null)
            {
                AudioManager.Instance.changeLoop(2);
            }

            Singleton<Player>.Instance.loadParticles();
            if (this.firstGame)
            {
                this.firstGame = false;
                // Counts scene instances that reached a play, up to 2. Going from 0 to 1 changes
                // nothing else; going from 1 to 2 also sets rateUsCount to 1. After that both
                // values stay as they are.
                if (UserState.rateUsSessionCount<2)
                {
					UserState.rateUsSessionCount++;
                    if (UserState.rateUsSessionCount==2)
                    {
                        UserState.rateUsCount=1;
                    }
                }
            }
            // Remembered so an endless game over can tell that the tutorial was just played and
            // move lastLevelPlayed to 1.
            this.sessionState.wasTutorialActive = UserState.isTutorialEnabled;
            SetState(GameState.InGame);
            if (UserState.isTutorialEnabled)
            {
					LogDNA.LastMissionStart = MissionStart.New;
					LogDNA.missionStarted(MissionTutorial.Included);
					GameStatistics.UpdateDailyRunCount();
                this.tutorialManager.openTutorial(0f);
            }
            else
            {
                this.sessionState.lastLevelPlayed = level;
				// _play waits for this interstitial to close before it resets the run.
				Timing.RunCoroutine (DisplayPreLevelInterstitial(false), this.guid);
				Timing.RunCoroutine (this._play(), this.guid);
            }
        }

        /// <summary>
        /// Unlike play, sets the level and score frames right away and always goes through
        /// _playAgain, which can turn aside to the trial offer instead of starting the run.
        /// </summary>
        public void playAgain(int level)
        {
            SetState(GameState.PrePlay);
            Singleton<GameManager>.Instance.SetLevel(level);
            this.sessionState.lastLevelPlayed = level;
            this.hud.levelFrame.gameObject.SetActiveCustom(!Singleton<GameManager>.Instance.IsRunEndless);
            this.hud.scoreFrame.gameObject.SetActiveCustom(Singleton<GameManager>.Instance.IsRunEndless);
            Debug.LogFormat("### PLAY AGAIN PRESSED ###");
            Singleton<AudioManager>.Instance.UpdateSoundVolume(false);
            Singleton<AudioManager>.Instance.changeLoop(MusicTrackType.Play);
            Timing.RunCoroutine(_playAgain(), this.guid);
        }

        /// <summary>
        /// Opens the pause panel only mid-run, with no interstitial tap showing and time not
        /// already stopped.
        /// </summary>
        public void pause()
        {
            if (Singleton<Player>.Instance.isAlive && Singleton<Player>.Instance.isActive && !this.hud.InterstitialTap.activeSelf && Time.timeScale > 0f)
            {
                // Back in a revive's countdown: the pause panel's Resume plays a new one.
                cancelCountdown();
                TogglePauseButton(false, false);
                this.ui.pausePanel.openWindow();
            }
        }

        /// <summary>
        /// Acts only while the countdown label is visible. It hides the label, sets timeScale back
        /// to 1 and kills the countdown coroutine through its handle. The player's lockMovement
        /// stays as the countdown set it.
        /// </summary>
        private void cancelCountdown()
        {
            if (hud.countdown.gameObject.activeSelf)
            {
				hud.countdown.gameObject.SetActiveCustom(false);
                Time.timeScale = 1f;
                Timing.KillCoroutines(_countdown_handler);
            }
        }

        /// <summary>
        /// When PSDKManager reports it could not show more apps, the generic rewarded-video error
        /// text is shown.
        /// </summary>
        public void showMoreApps()
        {
            if (!Singleton<PSDKManager>.Instance.showMoreApps())
            {
                this.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }

        /// <summary>
        /// Sets the purpose before showing, so HandleRewardedAdClosed grants coins. Once the video
        /// is shown, it marks the reward as used, shrinks the video button and keeps the loading
        /// indicator up until the close event.
        /// </summary>
        public void rewardCoins()
        {
            RewardedVideoType = RewardedVideoType.Coins;
            if (Singleton<PSDKManager>.Instance.showRewardVideo())
            {
                Singleton<PSDKManager>.Instance.hideBanners();
                LogDNA.rvCoinsGameOver(RVType.Clicked);
                Singleton<Player>.Instance.usedRewardCoins = true;
                LeanTween.scale(this.gameOver.rewardVideoButton, Vector3.zero, 0.3f).setEaseOutQuad();
                this.ui.loadingIndicator.SetLoggedActive(true);
            }
            else
            {
                this.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }

        /// <summary>
        /// Puts the rounded score into a fixed share message and opens the Android share sheet one
        /// frame later.
        /// </summary>
        public void share()
        {
            LogDNA.socialShare();
            string text = string.Format("Just scored {0} in #SausageRun! Think you can beat it? https://play.google.com/store/apps/details?id=com.norsano.sausage.run", Mathf.RoundToInt(UserState.score));
            Timing.RunCoroutine(_shareAndroid(text), this.guid);
        }

        /// <summary>
        /// Killing every coroutine tagged guid stops the game-over sequence that is waiting on the
        /// continue offer. The revive then carries on from HandleRewardedAdClosed instead of that
        /// sequence.
        /// </summary>
        public void rewardVideoRevive()
        {
			this.RewardedVideoType = RewardedVideoType.Revive;
            if (Singleton<PSDKManager>.Instance.showRewardVideo())
            {
                Singleton<PSDKManager>.Instance.hideBanners();
                Timing.KillCoroutines(this.guid);
                this.ui.loadingIndicator.SetLoggedActive(true);
            }
            else
            {
                this.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }

        /// <summary>
        /// Disables both free coin buttons and clears the shop flag while the video runs. An
        /// unrewarded close turns the buttons back on in HandleRewardedAdClosed.
        /// </summary>
        public void rvFreeCoins()
        {
			this.RewardedVideoType = RewardedVideoType.Coins;
            if (Singleton<PSDKManager>.Instance.showRewardVideo())
            {
                Singleton<PSDKManager>.Instance.hideBanners();
                this.ui.coinShop.rvFreeCoins.interactable = false;
                this.ui.coinShop.rvFreeCoinsIcon.interactable = false;
                UserState.freeCoinsShop = false;
                this.ui.loadingIndicator.SetLoggedActive(true);
            }
            else
            {
                this.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }

        public void openSettings()
        {
            if (this.ui.settings != null && !this.ui.settings.gameObject.activeInHierarchy)
            {
                this.ui.settings.openWindow();
            }
        }

        /// <summary>
        /// Accepting keeps the trial skin equipped and goes straight to _closeTrial, which starts
        /// the run.
        /// </summary>
        public void freeTrial()
        {
            Timing.RunCoroutine(_closeTrial(), this.guid);
        }

        /// <summary>
        /// Declining restores the pre-trial skin that _offerTrial saved, zeroes the trial cooldown
        /// and reloads the player, then follows the same _closeTrial path.
        /// </summary>
        public void closeFreeTrial()
        {
            ItemManager.lastTrialSkin = ItemManager.TrialSkin;
            ItemManager.TrialSkin = SkinType.None;
            ItemManager.trialCooldown = 0;
            ItemManager.CurrentSkinType = ItemManager.LastSkinType;
            Singleton<Player>.Instance.Reload();
            Timing.RunCoroutine(_closeTrial(), this.guid);
        }

        /// <summary>
        /// Needs a signed-in Social user; otherwise a localised error is shown in the warning
        /// dialog.
        /// </summary>
        public void openLeaderboards()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                this.ui.warningDialog.show(GameTextData.Instance.androidSocialLeaderboardError.GetCurrent());
            }
        }

        public void openAchievements()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                this.ui.warningDialog.show(GameTextData.Instance.androidSocialAchievementsError.GetCurrent());
            }
        }

        /// <summary>
        /// Does nothing when the window is missing or already open, so repeated taps do not reopen
        /// it.
        /// </summary>
        public void openCoinShop()
        {
            if (this.ui.coinShop.window == null || this.ui.coinShop.window.gameObject.activeInHierarchy)
            {
                return;
            }
            this.ui.coinShop.window.openWindow();
        }

        /// <summary>
        /// Runs on the SlowUpdate segment, tagged guid. The handle is kept so cancelCountdown can
        /// stop this countdown alone.
        /// </summary>
        public void playCountdown(float delay)
        {
            this._countdown_handler = Timing.RunCoroutine(_countdown(delay), Segment.SlowUpdate, guid);
        }

        public void showCoinAnimation()
        {
            if (this.hud.coinsAnimator != null)
            {
                this.hud.coinsAnimator.SetTrigger(StringHelper.play);
            }
        }

        public void showGameOver()
        {
            Debug.LogFormat("#### SHOWING GAME OVER ####");
            Timing.RunCoroutine(_openGameOver(), this.guid);
        }

        /// <summary>
        /// Opens the dialog and sets its item only when it is not already open, so a second request
        /// while it is showing is dropped.
        /// </summary>
        public void showShopDialog(SausageType item)
        {
            if (this.ui.shopDialog != null && !this.ui.shopDialog.gameObject.activeInHierarchy)
            {
                this.ui.shopDialog.openWindow();
                this.ui.shopDialog.setItem(item);
            }

        }

        public void showShopDialog(SkinType item)
        {
            if (this.ui.shopDialog != null && !this.ui.shopDialog.gameObject.activeInHierarchy)
            {
                this.ui.shopDialog.openWindow();
                this.ui.shopDialog.setItem(item);
            }

        }

        /// <summary>
        /// Fridge, Enlarge and Shrink show their label and reset the timer bar to its full 360
        /// width. Bun shows the shield animator instead, and Milk, CoinSpecial and None show
        /// nothing. Any other type shows the feedback animator with an empty label and a full bar.
        /// </summary>
        public void showPowerUpText(ItemType type)
        {
            if (type != ItemType.Milk && type != ItemType.CoinSpecial && type != ItemType.Bun && type != ItemType.None)
            {
                Text current = this.feedbackText.GetComponent<TextDisplayPack>().GetCurrent();
                current.text = string.Empty;
                switch (type)
                {
                    case ItemType.Bun:
                        current.text = GameTextData.Instance.bunPowerUp.GetCurrent();
                        break;
                    case ItemType.Fridge:
                        current.text = GameTextData.Instance.fridgePowerUp.GetCurrent();
                        break;
                    case ItemType.Enlarge:
                        current.text = GameTextData.Instance.enlargePowerUp.GetCurrent();
                        break;
                    case ItemType.Shrink:
                        current.text = GameTextData.Instance.shrinkPowerUp.GetCurrent();
                        break;
                }
                this.feedbackAnimator.gameObject.SetActiveCustom(true);
                if (type != ItemType.Bun)
                {
                    this.powerUpTimerBar.SetActiveCustom(true);
                    this.powerUpTimerBarFill.sizeDelta = new Vector2(360f, 65f);
                    return;
                }
            }
            else if (type == ItemType.Bun)
            {
                this.shieldAnimator.gameObject.SetActiveCustom(true);
            }
        }

        /// <summary>
        /// Starts the close animation on the feedback text if it exists and hides the timer bar
        /// straight away.
        /// </summary>
        public void hidePowerUpText()
        {
            if (this.feedbackAnimator != null)
            {
                this.feedbackAnimator.SetTrigger(StringHelper.close);
            }
            this.powerUpTimerBar.SetActiveCustom(false);
        }

        /// <summary>
        /// The width scales linearly: a total of 10 with 2.5 remaining gives 360 * 2.5 / 10 = 90. A
        /// zero totalTimer makes the float division give infinity or NaN.
        /// </summary>
        public void updatePowerUpTimer(float totalTimer, float currentTimer)
        {
            float x = 360f * currentTimer / totalTimer;
            powerUpTimerBarFill.sizeDelta = new Vector2(x, 65f);
        }

        public void getMultipleCoins(int coins)
        {
            Timing.RunCoroutine(_getMultipleCoinsAnimations(coins), this.guid);
        }

        public void offerTrial()
        {
            Timing.RunCoroutine(_offerTrial(), this.guid);
        }

        /// <summary>
        /// Shows 3, 2 and 1 with elastic tweens that ignore timeScale. With a delay of 0 the labels
        /// change at 0, 0.5 and 1.0 seconds, and play resumes at 1.5; the delay only lengthens the
        /// time spent on 3. It ends through SetInGameState, which unlocks movement and sets InGame.
        /// </summary>
        private IEnumerator<float> _countdown(float delay)
        {
            Singleton<Player>.Instance.lockMovement = true;
            this.hud.countdown.gameObject.SetActiveCustom(true);
            this.hud.countdown.transform.localScale = Vector3.zero;
            this.hud.countdown.text = "3";
            LeanTween.scale(this.hud.countdown.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
            yield return Timing.WaitForSeconds(delay);
            yield return Timing.WaitForSeconds(0.5f);
            this.hud.countdown.transform.localScale = Vector3.zero;
            this.hud.countdown.text = "2";
            LeanTween.scale(this.hud.countdown.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
            yield return Timing.WaitForSeconds(0.5f);
            this.hud.countdown.transform.localScale = Vector3.zero;
            this.hud.countdown.text = "1";
            LeanTween.scale(this.hud.countdown.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
            yield return Timing.WaitForSeconds(0.5f);
            this.hud.countdown.gameObject.SetActiveCustom(false);
            this.hud.countdown.text = string.Empty;
            Time.timeScale = 1f;
            this.TouchBlock.SetLoggedActive(false);
            this.SetInGameState();
            // On rush levels, rushText stays up through the countdown and is hidden only once play
            // resumes.
            if (Singleton<GameManager>.Instance.CurrentLevelData.isRushed)
            {
                this.rushText.SetActive(false);
            }
        }

        /// <summary>
        /// The common exit into active play. It lifts the touch block, unlocks movement, sets
        /// timeScale to 1, animates the pause button in and records InGame.
        /// </summary>
        private void SetInGameState()
        {
            TouchBlock.SetActive(false);
            Singleton<Player>.Instance.lockMovement = false;
            Time.timeScale = 1f;
            this.TogglePauseButton(true, true);
            this.SetState(GameState.InGame);
        }

        /// <summary>
        /// Runs as a Unity coroutine each time the scene loads. It first sets up items, statistics,
        /// the camera size, the player and every UI part, and tells PSDKManager the app is ready.
        /// It then waits in turn for the A/B test result, the offline popup and any interstitial.
        /// Next it starts the menu, music and banners, waits out the achievements and timed-offer
        /// popups and the pending notification callback, and only then enters MainMenu.
        /// </summary>
        private IEnumerator _intro()
        {
            SetState (GameState.Intro);
            introCounter++;
            ItemManager.Initialize();
            GameStatistics.UpdateDaysInARow();
            this.setOrthoSize(7.2f);
            Singleton<Player>.Instance.Reload();
            this.TogglePauseButton(false, false);
            this.mainMenu.Initialize();
            this.hud.Initialize();
            if (Singleton<PSDKManager>.Instance.IsAppLifeCycleFirstRun())
            {
                Singleton<PSDKManager>.Instance.AppIsReadyAfterFirstRun();
            }
            else
            {
                Singleton<PSDKManager>.Instance.AppIsReady();
            }
            this.ui.Initialize();
            this.gameOver.Initialize();
            UpdateSkinShopButton.Perform();
            UpdateSausageShopButton.Perform();
            this.skinShop.Initialize();
            this.sausageShop.Initialize();
            this.themeShop.Initialize();
            this.languageButton.Initialize();
            Singleton<Player>.Instance.resetColor();
            // The handler is subscribed before Initialize, so a result delivered while it runs
            // still clears WaitingForTest.
            WaitingForTest = CurrentTestData != null;
            if (WaitingForTest)
            {
                AbTestService.OnRecievedConfiguration += HandleTestArrived;
                AbTestService.Initialize(this, CurrentTestData);
            }

            yield return new WaitWhile(() => WaitingForTest);

            if (ForceOnline_And_NotificationsConfig.hasLocalNotifications)
            {
                LocalNotificationsManager.instance.RegisterLocalNotifications();
            }

            // With forceOnline on, the intro waits for as long as the offline popup is visible.
            // Only HandleConnectionEstablished clears it.
            if (ForceOnline_And_NotificationsConfig.forceOnline)
            {
                offlinePopupVisible = false;
                InternetManager.Instance.Disconnected += HandleDisconnected;

                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ShowOfflinePopup();
                }

                yield return new WaitUntil(() => offlinePopupVisible == false);
            }

            while (Singleton<PSDKManager>.Instance.interstitialShowing)
            {
                yield return null;
            }

            // On the first load of the scene, the menu's level starts at the furthest level
            // reached.
            if (firstGame)
            {
                this.sessionState.lastLevelPlayed = Singleton<GameManager>.Instance.ReachedLevel;
            }
            RefreshPlayAndLevelButtons();
            Singleton<PSDKManager>.Instance.showBanners();
            Singleton<AudioManager>.Instance.UpdateMusicVolume(true);
            loadingObj.SetActive(false);
            GooglePlayGames.Native.NativeClient.RegisterSignOutCallback(new System.Action(OnGoogleSignOut));
            if (UserState.loginLeaderboards)
            {
                authenticateUser();
            }
            Singleton<AudioManager>.Instance.StartMusic();
            SwitchButtonState.ActivateOfferButtons(this);
            // The achievements popup may come up during any of the steps below, so visibility is
            // checked again after the timed offer and after the notification callback.
            while (hud.AchievementsPopup.Visible)
            {
                yield return null;
            }

            TimedOfferManager.Instance.ResetOfferShownInSession();
            if (TimedOfferManager.Instance.CheckPopupShownAtLeastOnce())
            {
                TimedOfferManager.Instance.AttemptPopupFromTime();
                while (TimedOfferManager.Instance.Popup.Visible)
                {
                    yield return null;
                }
            }
            while (hud.AchievementsPopup.Visible)
            {
                yield return null;
            }

            ReportNotifCallback(LocalNotificationsManager.instance.GetPendingCallback());
            while (hud.AchievementsPopup.Visible)
            {
                yield return null;
            }
            // The timed achievements counter starts from zero only once the intro popups are done.
            AchievementPopupTimePassed = 0.0f;
            TimedPopupActive = true;

            yield return null;

            ui.coinShop.window.UsedRV = false;
            RunData.Reset();
            LogDNA.mainScreen();
            // MainMenu is set last, so Update's MainMenu handling, including deferred offline
            // popups, does not start until the intro is complete.
            SetState(GameState.MainMenu);
        }

        /// <summary>
        /// A null data returns early and leaves WaitingForTest set, so _intro keeps waiting. Any
        /// non-null result clears the flag; only the force-online test key also parses the result.
        /// </summary>
        private void HandleTestArrived(ABTestData data, string result)
        {
            if (data == null)
            {
                return;
            }

            Debug.LogFormat("Test::{0}::Result::{1}", data.test_key, result);
            if (data.test_key == ForceOnline_And_NotificationsConfig.test_key)
            {
                ForceOnline_And_NotificationsConfig.ParseTestResult(result);
            }
            WaitingForTest = false;
        }

        /// <summary>
        /// Resets the scales, hides the single play button and shows the levels holder. The level
        /// and survival buttons appear only when the tutorial is off.
        /// </summary>
        public void RefreshPlayAndLevelButtons()
        {
            mainMenu.playButton.transform.localScale = Vector3.one;
            mainMenu.levelsHolder.transform.localScale = Vector3.one;
            mainMenu.playButton.SetActiveCustom(false);
            mainMenu.levelsHolder.SetActiveCustom(true);
            mainMenu.levelsButton.SetActive(!UserState.isTutorialEnabled);
            mainMenu.survivalButtonHolder.SetActive(!UserState.isTutorialEnabled);
        }

        public void NotifyPlayStarting()
        {
            Raise(PlayStarting);
        }

        /// <summary>
        /// Resets the per-run counters and records this run's sausage, location and daily count
        /// before play begins.
        /// </summary>
        private void SetStatisticsNewRun()
        {
            RunCounter.OnRunStarted();
            GameStatistics.UpdateDaysInARow();
            GameStatistics.SetPlayedSausageType(Singleton<Player>.Instance.playerType);
            GameStatistics.SetPlayedAtLocation(Singleton<GameManager>.Instance.themeType);
            GameStatistics.ResetObstaclesPassedInRun();
            GameStatistics.ResetRanThroughInRow();
            GameStatistics.ResetItemsPickedUpInRun();
            GameStatistics.IncrementSausagePlayCount(ItemManager.CurrentSausageType);
            GameStatistics.UpdateDailyRunCount();
        }

        /// <summary>
        /// Starts a non-tutorial run. It zeroes the score, raises PlayStarting, records statistics
        /// and switches the HUD to the level or score frame. Unless a trial was just offered, it
        /// waits for any interstitial, resets the game and applies the pending skin or sausage.
        /// Normal levels then go straight to InGame, and rush levels first play a countdown.
        /// </summary>
        private IEnumerator<float> _play()
        {
            this.uiState = UIState.InGame;
            UserState.score = 0f;
            this.sessionState.didBreakHighscore = false;
            this.gameOver.nativeCampaignDisplay.SetActive(false);
            this.NotifyPlayStarting();
            this.SetStatisticsNewRun();
            mainMenu.survivalButtonHolder.SetActive(false);
            this.mainMenu.levelsHolder.SetActive(false);
            MoveUI.ShowScore(this);
            this.hud.levelFrame.gameObject.SetActiveCustom(!Singleton<GameManager>.Instance.IsRunEndless);
            this.hud.scoreFrame.gameObject.SetActiveCustom(Singleton<GameManager>.Instance.IsRunEndless);
            AttemptContinueOption.ReviveShown = false;
            Singleton<AudioManager>.Instance.UpdateSoundVolume(false);
            // After a trial offer, _offerTrial has already reset the game and equipped the trial
            // skin, so this block would undo it.
            if (!this.OfferedTrial)
            {
                this.TouchBlock.SetActive(false);
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }

                this.ResetGame();
                var replacing_next = Timing.RunCoroutine(UseNextSkinOrSausage(), this.guid);
                yield return Timing.WaitUntilDone(replacing_next);
                MoveUI.HideForPlay(this);
            }
            this.OfferedTrial = false;
            this.hud.coinsButton.interactable = false;
            PiggyBankManager.ShowIndicator();
            Singleton<Player>.Instance.resetColor();
            this.TouchBlock.SetActive(false);
            // Waits until the interstitial tap overlay is dismissed before enabling sound and
            // play.
            while (this.hud.InterstitialTap.activeSelf)
            {
                yield return 0f;
            }

            Singleton<AudioManager>.Instance.UpdateSoundVolume(true);
            if (!Singleton<GameManager>.Instance.CurrentLevelData.isRushed)
            {
                SetInGameState();
            }
            else
            {
                this.rushText.SetActive(true);
                this.playCountdown(0f);
            }
            if (RunData.ReviveUsed)
            {
                LogDNA.LastMissionStart = MissionStart.Restart;
            }
            LogDNA.missionStarted(MissionTutorial.NotIncluded);
        }

        /// <summary>
        /// Clears the previous run's power-up text, revive offer and menu, and fades the tutorial
        /// out. A dead player is switched off for a frame. After 0.2 seconds, a trial offer, if one
        /// is shown, ends this path and the trial buttons start the run instead. Otherwise run data
        /// is reset, a retry interstitial is awaited and _play starts.
        /// </summary>
        private IEnumerator<float> _playAgain()
        {
            this.hidePowerUpText();
            this.gameOver.nativeCampaignDisplay.SetActive(false);
            this.ui.continueUI.CancelRevive();
            MoveUI.HideForPlay(this);

            LeanTween.value(gameObject, tutorialManager.setTutorialFade, 1f, 0f, 0.3f);
            if (!Singleton<Player>.Instance.isAlive)
            {
                Singleton<Player>.Instance.gameObject.SetActiveCustom(false);
                yield return 0f;
            }
            this.hud.scoreText.text = string.Format(StringHelper.simple, 0);
            Singleton<Player>.Instance.resetColor();
            yield return Timing.WaitForSeconds(0.2f);
            if (ShowOfferTrial.Perform(this))
            {
                TouchBlock.SetActive(false);
                yield break;
            }
            RunData.Reset();
            var retry = Timing.RunCoroutine(DisplayRetryInterstitial(), guid);
            yield return Timing.WaitUntilDone(retry);
            Timing.RunCoroutine(_play(), this.guid);
        }

        /// <summary>
        /// Each interstitial helper does something only when the PSDK call reports that it showed.
        /// It can raise the tap overlay, then waits one frame and polls interstitialShowing until
        /// it clears. When nothing is shown it finishes at once, so callers' WaitUntilDone returns
        /// straight away.
        /// </summary>
        private IEnumerator<float> DisplayFailInterstitial(bool activate_tap)
        {
            if (Singleton<PSDKManager>.Instance.showFail())
            {
                if (activate_tap)
                {
                    ActivateInterstitialTap();
                }

                yield return 0f;
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }
            }
        }

        /// <summary>
        /// Same pattern, for the post-level placement.
        /// </summary>
        private IEnumerator<float> DisplayPostLevelInterstitial(bool activate_tap)
        {
            if (Singleton<PSDKManager>.Instance.showPostLevel())
            {
                if (activate_tap)
                {
                    ActivateInterstitialTap();
                }

                yield return 0f;
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }
            }
        }

        /// <summary>
        /// Same pattern, for the back-to-menu placement.
        /// </summary>
        private IEnumerator<float> DisplayHomeInterstitial(bool activate_tap)
        {
            if (Singleton<PSDKManager>.Instance.showBackToMainMenu())
            {
                if (activate_tap)
                {
                    ActivateInterstitialTap();
                }

                yield return 0f;
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }
            }
        }

        /// <summary>
        /// Same pattern, for the pre-level placement.
        /// </summary>
        private IEnumerator<float> DisplayPreLevelInterstitial(bool activate_tap)
        {
            if (Singleton<PSDKManager>.Instance.showPreLevel())
            {
                if (activate_tap)
                {
                    ActivateInterstitialTap();
                }

                yield return 0f;
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }
            }
        }

        /// <summary>
        /// Unlike the others, it always raises the interstitial tap overlay when the ad shows.
        /// </summary>
        private IEnumerator<float> DisplayRetryInterstitial()
        {
            if (Singleton<PSDKManager>.Instance.showRetry())
            {
                ActivateInterstitialTap();

                yield return 0f;
                while (Singleton<PSDKManager>.Instance.interstitialShowing)
                {
                    yield return 0f;
                }
            }
        }

        /// <summary>
        /// Marks the revive in run data and statistics, applies a pending skin unless it is the
        /// trial skin, clears particles and switches the player off for a frame before reviving the
        /// player and game manager. It fades back from the best-score display if that is showing,
        /// hides every menu and game-over button, and ends with a countdown that unlocks play.
        /// </summary>
        private IEnumerator<float> _revive()
        {
            Raise(PlayStarting);
            RunData.ReviveUsed = true;
            GameStatistics.RegisterRevive();
            GameStatistics.IncrementTotalRevivals();
            if (ItemManager.NextSkin != SkinType.None && ItemManager.NextSkin != ItemManager.TrialSkin)
            {
                var replacing_next = Timing.RunCoroutine(UseNextSkinOrSausage(), this.guid);
                yield return Timing.WaitUntilDone(replacing_next);
            }

            this.hud.coinsButton.interactable = false;
            Singleton<ParticleManager>.Instance.clear();
            Singleton<Player>.Instance.gameObject.SetActiveCustom(false);
            yield return 0f;
            LogDNA.LastMissionStart = MissionStart.Retry;
            Singleton<Player>.Instance.revive();
            Singleton<GameManager>.Instance.revive();
            if (this.hud.bestScoreStar.activeInHierarchy)
            {
                LeanTween.value(this.ui.fade.gameObject, this.setFadeAlpha, 1f, 0f, 0.3f).setEaseOutQuad();
                this.setTrigger(this.hud.scoreAnimator, StringHelper.reset);
            }
            MoveUI.HideForPlay(this);
            yield return Timing.WaitForSeconds(0.3f);
            this.mainMenu.SkinShopButton.SetActiveCustom(false);
            this.mainMenu.SausageShopButton.SetActiveCustom(false);
            this.mainMenu.ThemeShopButton.SetActiveCustom(false);
            this.gameOver.rewardVideoButton.SetActiveCustom(false);
            this.gameOver.playAgainButton.SetActiveCustom(false);
            this.gameOver.levelsButton.SetActiveCustom(false);
            this.gameOver.shareButton.SetActiveCustom(false);
            this.gameOver.shareBestButton.SetActiveCustom(false);
            this.gameOver.achievementButton.SetActiveCustom(false);
            this.hud.bestScoreStar.SetActiveCustom(false);
            this.hud.bestScoreLabel.SetActiveCustom(false);
            this.hud.MenuButton.SetActiveCustom(false);

            this.ui.fade.gameObject.SetActiveCustom(false);
            Singleton<Player>.Instance.resetColor();
            playCountdown(0f);
        }

        /// <summary>
        /// Counts the run, records endless scores and decides once whether the revive offer
        /// applies. After gameOverDelay it works through the timed offer, piggy bank, unlock and
        /// trial-end popups, rate-us, achievements and the continue offer, each shown only after
        /// the previous one closes. The fail interstitial comes before the continue offer when no
        /// revive is offered, and after it otherwise. A cancelled continue ends the sequence early.
        /// </summary>
        private IEnumerator<float> _openGameOver()
        {
            this.runsInSession++;
            RunCounter.OnRunEnded();
            this.SetState(GameState.GameOver);
            this.uiState = UIState.GameOver;
            this.Raise(GameOverStarting);

            if (Singleton<GameManager>.Instance.IsRunEndless)
            {
                int score = Mathf.RoundToInt(UserState.score);
                GameStatistics.SetLastScore(score);
                GameStatistics.SetLastScoreAtLocation(score, Singleton<GameManager>.Instance.themeType);
                GameStatistics.SetBestScoreAtLocation(score, Singleton<GameManager>.Instance.themeType);
            }
            GameStatistics.SaveObstaclesPassedData();

            LogDNA.mainScreen();
            ui.coinShop.window.UsedRV = false;

            // Decided before any popup shows, so the order of the fail interstitial stays fixed
            // even if conditions change during the popups.
            bool showReviveOffer = AttemptContinueOption.CheckShouldShow();
            LogDNA.missionFailed(RunData.Killer, showReviveOffer ? MissionFail.RevivialOfferedAccepted : MissionFail.RevivialOfferedRejected);
            TogglePauseButton(false, true);
            yield return Timing.WaitForSeconds(GameSettings.Instance.LevelSettings.gameOverDelay);

            TimedOfferManager.Instance.Popup.Visible = false;
            if (!TimedOfferManager.Instance.CheckPopupShownAtLeastOnce())
            {
                TimedOfferManager.Instance.AttemptPopupFromTime();
            }
            while (TimedOfferManager.Instance.Popup.Visible)
            {
                yield return 0f;
            }
            if (CanPopupPiggyBank.Perform())
            {
                PiggyBankManager piggybank = PiggyBankManager.Instance;
                if (piggybank.Popup != null)
                {
                    LogDNA.piggyBankPopupEnteredFromTimed();
                    piggybank.Popup.Show();
                    while (piggybank.Popup.gameObject.activeSelf)
                    {
                        yield return 0f;
                    }
                }
            }

            if (!showReviveOffer)
            {
                var fail = Timing.RunCoroutine(DisplayFailInterstitial(false), guid);
                yield return Timing.WaitUntilDone(fail);
            }
            hidePowerUpText();
            var unlock_showing = Timing.RunCoroutine(ShowUnlockedSkins.Perform(this));
            yield return Timing.WaitUntilDone(unlock_showing);
            // The trial-end popup is skipped on a game over that already showed unlock popups.
            if (!ShowUnlockedSkins.HadPopups)
            {
                ShowTrialEndPopup.Perform(this);
            }
            while (ui.trialOverDialog.gameObject.activeSelf)
            {
                yield return 0f;
            }

            ShowDeathRateUs.Perform(this);
            while (ui.rateUsDialog.gameObject.activeInHierarchy)
            {
                yield return 0f;
            }

            while (TimedOfferManager.Instance.Popup.Visible)
            {
                yield return 0f;
            }
            PiggyBankManager.HideIndicator();
            if (TimedPopupActive && TimedAchievementReached)
            {
                hud.AchievementsPopup.Show();
                while (hud.AchievementsPopup.gameObject.activeSelf)
                {
                    yield return 0f;
                }
            }

            ui.continueUI.Cancelled = false;
            AttemptContinueOption.Perform(this);
            var continue_process = Timing.RunCoroutine(HandleContinueActive.Perform(this));
            yield return Timing.WaitUntilDone(continue_process);

            // Set when the player leaves the continue flow another way, for example by reviving,
            // so the rest of the game-over steps must not run.
            if (ui.continueUI.Cancelled)
            {
                yield break;
            }

            if (showReviveOffer)
            {
                var fail = Timing.RunCoroutine(DisplayFailInterstitial(false), guid);
                yield return Timing.WaitUntilDone(fail);
            }

            while(ui.rateUsDialog.Showing)
            {
                yield return 0f;
            }
            // Endless runs handle a new best score, update score achievements and go back to the
            // menu state. Level runs open the level game-over dialog instead.
            if (Singleton<GameManager>.Instance.IsRunEndless)
            {
                if (Mathf.RoundToInt(UserState.score) > UserState.bestScore)
                {
                    HandleNewBestScore.Perform(this);
                }
                yield return Timing.WaitForSeconds(0.2f);
                AchievementManager.UpdateScoreProgress();
                this.uiState = UIState.EndlessGameOver;
                this.SetState(GameState.MainMenu);
                // A tutorial run hands over to level 1 for the next play.
                if (this.sessionState.wasTutorialActive)
                {
                    this.sessionState.wasTutorialActive = false;
                    this.sessionState.lastLevelPlayed = 1;
                }
                this.ShowMainMenuElements();
            }
            else
            {
                this.ui.levelGameoverDialog.openWindow();
            }
        }

        /// <summary>
        /// Brings back every game-over and menu button, refreshes the shop buttons and offers, and
        /// re-enables the coins button and the free coins shop.
        /// </summary>
        private void ShowMainMenuElements()
        {
            SwitchButtonState.ActivateShare(this);
            SwitchButtonState.ActivateAchievementButton(this);
            SwitchButtonState.Activate(this.gameOver.playAgainButton);
            SwitchButtonState.Activate(this.mainMenu.SkinShopButton);
            SwitchButtonState.Activate(this.mainMenu.SausageShopButton);
            SwitchButtonState.Activate(this.mainMenu.ThemeShopButton);
            SwitchButtonState.Activate(this.gameOver.levelsButton);
            SwitchButtonState.Activate(this.hud.MenuButton);
            UpdateSkinShopButton.Perform();
            UpdateSausageShopButton.Perform();
            SwitchButtonState.ActivateOfferButtons(this);
            ShowDeathCoinRV.Perform(this);
            FreeCoinsDisplay.Instance.Show();
            this.hud.coinsButton.interactable = true;
            UserState.freeCoinsShop = true;
            gameOver.nativeCampaignDisplay.SetActive(true);
        }

        /// <summary>
        /// Adds coins one at a time, with an animation every 0.15 seconds; 4 coins, for example,
        /// take 0.6 seconds. A count of 1 or less adds nothing here.
        /// </summary>
        private IEnumerator<float> _getMultipleCoinsAnimations(int coins)
        {
            if (coins > 1)
            {
                int i = 0;
                while (i < coins)
                {
                    UserState.coins++;
                    this.showCoinAnimation();
                    yield return Timing.WaitForSeconds(0.15f);
                    i++;
                }
            }
            yield return 0f;
            yield break;
        }

        /// <summary>
        /// Sets up a trial run. It resets the game and force-equips the trial skin, saves the
        /// previous skin as LastSkinType for closeFreeTrial to restore, clears any pending skin,
        /// and puts the locked player at its start position. It then fades in the trial panel with
        /// the skin's localised name.
        /// </summary>
        private IEnumerator<float> _offerTrial()
        {
            this.OfferedTrial = true;
            MoveUI.HideForPlay(this);
            ResetGame();
            // Read before ForceEquip, so LastSkinType holds the skin that was in use before the
            // trial.
            SkinType last_skin = ItemManager.CurrentSkinType;
            SkinShop.Instance.ForceEquip(ItemManager.TrialSkin);
            Singleton<Player>.Instance.Reload();
            ItemManager.LastSkinType = last_skin;
            ItemManager.NextSkin = SkinType.None;
            ItemManager.CurrentSkinType = ItemManager.TrialSkin;
            Singleton<Player>.Instance.lockMovement = true;
            Singleton<Player>.Instance.transform.position = Singleton<Player>.Instance.startPos;
            this.hud.scoreFrame.gameObject.SetActiveCustom(false);
            this.mainMenu.trialParticles.SetActiveCustom(true);
            this.ui.fade.gameObject.SetActiveCustom(true);
            LeanTween.value(this.ui.fade.gameObject, this.setFadeAlpha, 0f, 1f, 0.3f).setEaseOutQuad().setFrom(0f);
            SwitchButtonState.Activate(this.mainMenu.trialButton);
            this.mainMenu.trialName.SetActiveCustom(true);
            Text trial_skin = mainMenu.trialSkin.GetComponent<TextDisplayPack>().GetCurrent();
            trial_skin.text = SkinData.Instance.GetInfo(ItemManager.TrialSkin).Name.GetCurrent();
            yield return Timing.WaitForSeconds(0.3f);
        }

        /// <summary>
        /// Fades out the trial panel over 0.3 seconds, hides its buttons and starts the current
        /// level through play. OfferedTrial is still set, so _play keeps the trial setup.
        /// </summary>
        private IEnumerator<float> _closeTrial()
        {
            this.mainMenu.trialParticles.SetActiveCustom(false);
            this.mainMenu.trialName.SetActiveCustom(false);
            LeanTween.value(this.ui.fade.gameObject, this.setFadeAlpha, 1f, 0f, 0.3f).setEaseOutQuad();
            LeanTween.scale(this.mainMenu.trialButton, Vector3.zero, 0.3f);
            LeanTween.scale(this.mainMenu.closeTrialButton, Vector3.zero, 0.3f);
            yield return Timing.WaitForSeconds(0.3f);
            this.ui.fade.gameObject.SetActiveCustom(false);
            this.mainMenu.trialButton.SetActiveCustom(false);
            this.mainMenu.closeTrialButton.SetActiveCustom(false);
            ItemManager.NextSkin = SkinType.None;
            this.play(Singleton<GameManager>.Instance.CurrentLevel);
        }

        public void setOrthoSize(float val)
        {
            Singleton<CameraManager>.Instance.mainCamera.size = val;
        }

        /// <summary>
        /// Changes only the alpha of the fade overlay; this is the setter driven by the LeanTween
        /// value tweens.
        /// </summary>
        public void setFadeAlpha(float val)
        {
            Color color = this.ui.fade.color;
            color.a = val;
            this.ui.fade.color = color;
        }

        public void LogIAPShopEnteredFromIAPButton()
        {
            LogDNA.iapShopEnteredFromButton();
        }

        /// <summary>
        /// Asks for sign-in only when not already signed in. processAuthentication stores the
        /// outcome as the leaderboard login preference.
        /// </summary>
        public void authenticateUser()
        {
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate(new Action<bool>(this.processAuthentication));
            }
        }

        private void processAuthentication(bool success)
        {
            UserState.loginLeaderboards = success;
        }

        /// <summary>
        /// Signs out and clears the preference, so _intro does not sign in again on the next
        /// launch.
        /// </summary>
        public void logOutUser()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            UserState.loginLeaderboards = false;
            this.ui.warningDialog.show(GameTextData.Instance.androidSocialLogOut.GetCurrent());
        }

        public void OpenLevelsPanel()
        {
            ui.levelSelectionPanel.openWindow();
        }

        /// <summary>
        /// Waits 0.4 seconds for the panel to close. The first run of this scene goes through play,
        /// and any run after a game over goes through playAgain.
        /// </summary>
        public void PlayLevelButtonClicked(int level)
        {
            ui.levelSelectionPanel.closeWindow();
            LeanTween.delayedCall(gameObject, 0.4f, delegate ()
            {
                LogDNA.LastMissionStart = MissionStart.New;

                if (runsInSession == 0)
                {
                    play(level);
                }
                else
                {
                    playAgain(level);
                }
            });
        }

        public void ReplayLevelButtonClicked()
        {
            LogDNA.LastMissionStart = MissionStart.Retry;
            playAgain(Singleton<GameManager>.Instance.CurrentLevel);
        }

        /// <summary>
        /// Treats a missing video like a closed one: audio and banners return, the indicator hides
        /// and the game-over buttons come back if they were hidden.
        /// </summary>
        private void HandleRewardedAdNotReady()
        {
            Singleton<AudioManager>.Instance.UpdateAudioPlayback(true);
            Singleton<PSDKManager>.Instance.showBanners();
            ui.loadingIndicator.SetLoggedActive(false);
            AttemptActivatePlayAgain();
        }

        /// <summary>
        /// Acts only in GameOver, and only while the play-again button is scaled down to 0.01 or
        /// less. Otherwise the buttons are taken as already visible.
        /// </summary>
        private void AttemptActivatePlayAgain()
        {
            if (CurrentState != GameState.GameOver)
            {
                return;
            }
            if (gameOver.playAgainButton.transform.localScale.x > 0.01f)
            {
                return;
            }
            SwitchButtonState.Activate(hud.MenuButton);
            SwitchButtonState.ActivateShare(this);
            SwitchButtonState.Activate(gameOver.achievementButton);
            SwitchButtonState.Activate(gameOver.playAgainButton);
            SwitchButtonState.Activate(gameOver.levelsButton);
            SwitchButtonState.Activate(mainMenu.SkinShopButton);
            SwitchButtonState.Activate(mainMenu.SausageShopButton);
            SwitchButtonState.Activate(mainMenu.ThemeShopButton);
            UpdateSkinShopButton.Perform();
            UpdateSausageShopButton.Perform();
            ShowDeathCoinRV.Perform(this);
            FreeCoinsDisplay.Instance.Show();
        }

        /// <summary>
        /// Banners come back first. An unrewarded close re-enables the free coin buttons whenever a
        /// purpose has been set. A reward is then granted according to RewardedVideoType. An
        /// unrewarded double gift still gives the plain gift, and any other unrewarded close brings
        /// the game-over buttons back.
        /// </summary>
        private void HandleRewardedAdClosed(bool rewarded)
        {
            if (Singleton<PSDKManager>.Instance != null)
            {
                Singleton<PSDKManager>.Instance.showBanners();
            }

            if (!rewarded && RewardedVideoType != RewardedVideoType.Undefined)
            {
				ui.coinShop.rvFreeCoins.interactable = true;
				ui.coinShop.rvFreeCoinsIcon.interactable = true;
            }
            if (rewarded)
            {
                switch (RewardedVideoType)
                {
                    case RewardedVideoType.Revive:
                        Revive();
                        break;
                    case RewardedVideoType.Coins:
                        GiveFreeCoins();
                        break;
                    case RewardedVideoType.DoubleGift:
                        CoinGiftManager.Instance.GiveDoubleGift();
                        break;

                }
            }
            else
            {
                switch (RewardedVideoType)
                {
                    case RewardedVideoType.DoubleGift:
                        CoinGiftManager.Instance.GiveGift();
						break;               
                    default:
                        AttemptActivatePlayAgain();
                        break;
                }
            }
            ui.loadingIndicator.SetLoggedActive(false);
        }

        /// <summary>
        /// Grants a fixed 25 coins and marks the shop's video as used. The log entry depends on
        /// whether the coin shop window is open.
        /// </summary>
        private void GiveFreeCoins() {
            ui.coinShop.window.UsedRV = true;
            UserState.coins += 25;
            showCoinAnimation();
            if (ui.coinShop.window.gameObject.activeSelf) {
                LogDNA.rvCoinsShop(RVType.Watched);
            } else {
                LogDNA.rvCoinsGameOver(RVType.Watched);
            }
        }

        /// <summary>
        /// Builds an ACTION_SEND text/plain intent with a subject and the message, wraps it in a
        /// chooser and starts it from Unity's current activity. It waits one frame first.
        /// </summary>
        private IEnumerator<float> _shareAndroid(string text)
        {
            yield return 0f;
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent",new object[0]);
            intentObject.Call<AndroidJavaObject>("setAction", new object[]
            {
                intentClass.GetStatic<string>("ACTION_SEND")
            });

            intentObject.Call<AndroidJavaObject>("setType", new object[]{"text/plain"});
            intentObject.Call<AndroidJavaObject>("putExtra", new object[]{intentClass.GetStatic<string>("EXTRA_SUBJECT"),"Sausage Run"});
            intentObject.Call<AndroidJavaObject>("putExtra", new object[]{intentClass.GetStatic<string>("EXTRA_TEXT"),text});
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[]
            {
                intentObject,
                "Share Via"
            });
            currentActivity.Call("startActivity", new object[]{jChooser});
            yield break;
        }

        /// <summary>
        /// Skips the call when there are no subscribers and always passes null as the event args.
        /// </summary>
        public void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, null);
            }
        }

        private void OnGoogleSignOut()
        {
            UserState.loginLeaderboards = false;
        }

        /// <summary>
        /// Skips only the first resume in the app's lifetime and arms the check for every later
        /// one.
        /// </summary>
        private void CheckIfGpgsLoggedOut()
        {
            if (!mIsFirstResume)
            {
                StartCoroutine(CheckGpgsLogOut());
            }
            mIsFirstResume = false;
        }

        /// <summary>
        /// Samples authentication up to 4 times, half a second apart, about 2 seconds in all. The
        /// first unauthenticated sample clears the login preference; if all four are signed in,
        /// nothing changes.
        /// </summary>
        private IEnumerator CheckGpgsLogOut()
        {
            for (int i = 0; i < 4; i++)
            {
                if (!Social.localUser.authenticated)
                {
                    UserState.loginLeaderboards = false;
                    yield break;
                }
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Freezes the camera, shows the particles, sets Won so FixedUpdate stops following the
        /// player, and starts the end-of-level sequence.
        /// </summary>
        public void ShowLevelWon()
        {
			Singleton<CameraManager>.Instance.ToggleFreeze(true);
            endLevelParticles.SetActive(true);
            this.SetState(GameState.Won);
            this.TogglePauseButton(false, true);
            Timing.RunCoroutine(_openLevelWon(), this.guid);
        }

        /// <summary>
        /// After a 2.5 second celebration it ends the win sequence and unfreezes the camera, then
        /// shows trial-end, unlock and rate-us popups in turn. The post-level interstitial runs
        /// only when rate-us had no popups. The last level opens its own dialog; any other level
        /// advances lastLevelPlayed and opens the level-complete dialog.
        /// </summary>
        private IEnumerator<float> _openLevelWon()
        {
            yield return Timing.WaitForSeconds(2.5f);
            GameStatistics.SaveObstaclesPassedData();
            this.hidePowerUpText();
            Singleton<Player>.Instance.WinSequenceActive = false;
            Singleton<Player>.Instance.EndLevelSpeedModifier = 0f;
			Singleton<CameraManager>.Instance.ToggleFreeze(false);
            endLevelParticles.SetActive(false);
            LogDNA.FlushCachedEvents();
            ShowTrialEndPopup.Perform(this);
            while (ui.trialOverDialog.gameObject.activeSelf)
            {
                yield return 0f;
            }
            var unlock_showing = Timing.RunCoroutine(ShowUnlockedSkins.Perform(this));
            yield return Timing.WaitUntilDone(unlock_showing);
            ShowDeathRateUs.Perform(this);
            while (ui.rateUsDialog.gameObject.activeInHierarchy)
            {
                yield return 0f;
            }
            if (!ShowDeathRateUs.HadPopups)
            {
                var inter = Timing.RunCoroutine(DisplayPostLevelInterstitial(false), guid);
                yield return Timing.WaitUntilDone(inter);
            }
            if (Singleton<GameManager>.Instance.CurrentLevel < Singleton<GameManager>.Instance.levelsData.totalLevels)
            {
                this.sessionState.lastLevelPlayed++;
                ui.levelCompleteDialog.openWindow();
            }
            else
            {
                ui.lastLevelDialog.openWindow();
            }
        }

        /// <summary>
        /// Advances one level but clamps at the last one. For example, with 30 levels, level 29
        /// goes to 30, and level 30 replays 30.
        /// </summary>
        public void PlayNextLevelButtonClicked()
        {
            LogDNA.LastMissionStart = MissionStart.New;
            int level = Singleton<GameManager>.Instance.CurrentLevel; 
            if (Singleton<GameManager>.Instance.CurrentLevel < Singleton<GameManager>.Instance.levelsData.totalLevels)
            {
                level++;
            }
            this.playAgain(level);
        }

        public void HomeButtonClicked()
        {
            uiState = UIState.MainMenu;
            Timing.RunCoroutine(_home(), guid);
        }

        public void ResetAchievementPopupCounter()
        {
            AchievementPopupTimePassed = 0.0f;
        }

        /// <summary>
        /// Waits for the back-to-menu interstitial, goes to MainMenu at level 0 and switches the
        /// player off for a frame before ResetGame. It then restores the logo, the score frame
        /// position and the menu buttons.
        /// </summary>
        private IEnumerator<float> _home()
        {
            var inter = Timing.RunCoroutine(DisplayHomeInterstitial(false), guid);
            yield return Timing.WaitUntilDone(inter);
            SetState(GameState.MainMenu);
            Singleton<GameManager>.Instance.SetLevel(0);
            Singleton<Player>.Instance.gameObject.SetActiveCustom(false);
            yield return 0f;
            this.ResetGame();
            this.mainMenu.logo.SetActiveCustom(true);
            this.mainMenu.logo.transform.localScale = Vector3.one;
            this.mainMenu.levelsHolder.transform.localScale = Vector3.one;
            this.mainMenu.survivalButtonHolder.transform.localScale = Vector3.one;
            this.hud.countdown.text = string.Empty;
            this.TogglePauseButton(false, false);
            this.hud.scoreFrame.gameObject.SetActiveCustom(false);
            this.hud.scoreFrame.anchoredPosition = new Vector2(0f, 380f);
            this.hud.scoreFrame.localScale = Vector3.one;
            this.hud.bestScoreStar.SetActiveCustom(false);
            this.hud.bestScoreLabel.SetActiveCustom(false);
            this.hud.coinsButton.gameObject.SetActiveCustom(true);
            this.hud.coinsButton.interactable = true;
            this.hud.coinsText.text = string.Format(StringHelper.simple, UserState.coins);
            RefreshPlayAndLevelButtons();
            hud.levelFrame.gameObject.SetActive(false);
            SwitchButtonState.ActivateAchievementButton(this);
            SwitchButtonState.Activate(this.mainMenu.SkinShopButton);
            SwitchButtonState.Activate(this.mainMenu.SausageShopButton);
            SwitchButtonState.Activate(this.mainMenu.ThemeShopButton);
            SwitchButtonState.Activate(this.hud.MenuButton);
            UpdateSkinShopButton.Perform();
            UpdateSausageShopButton.Perform();
            SwitchButtonState.ActivateOfferButtons(this);
            ShowDeathCoinRV.Perform(this);
            FreeCoinsDisplay.Instance.Show();
            this.hud.coinsButton.interactable = true;
            UserState.freeCoinsShop = true;
            ShowDeathCoinRV.Perform(this);
            FreeCoinsDisplay.Instance.Show();
        }

        public void TogglePauseButton(bool toggle, bool animated = false)
        {
            this.hud.pauseButton.Toggle(toggle, animated);
        }

        /// <summary>
        /// A true value clears offlinePopupVisible, which also releases _intro's wait. A false
        /// value shows the connection error dialog instead.
        /// </summary>
        private void HandleConnectionEstablished(bool isConnected)
        {
            if (isConnected)
            {
                offlinePopupVisible = false;
            }
            else
            {
                ui.connectionErrorDialog.show();
            }
        }

        /// <summary>
        /// Unlocks the Easter skin and shows the achievement popup with its shop frame.
        /// </summary>
        public void OpenLocalNotifRewardSkinPopup()
        {
            SkinFrame easterFrame = SkinShop.Instance.FindFrame(SkinType.Easter);
            Assets.Project.Scripts.Data.SkinAchievementData.SetUnlocked(SkinType.Easter);
            ui.AchievementUnlocked.Show(easterFrame);
        }

        /// <summary>
        /// Reacts only with forceOnline on and no offline popup showing. InGame and MainMenu show
        /// it at once; Won, GameOver and PrePlay defer it; Intro ignores it, since _intro checks
        /// reachability itself.
        /// </summary>
        private void HandleDisconnected(object sender, EventArgs e)
        {
            if (!offlinePopupVisible && ForceOnline_And_NotificationsConfig.forceOnline)
            {
                if (CurrentState == GameState.InGame || CurrentState == GameState.MainMenu)
                {
                    ShowOfflinePopup();
                }
                else if (CurrentState == GameState.Won || CurrentState == GameState.GameOver || CurrentState == GameState.PrePlay)
                {
                    offlinePopupPending = true;
                }
            }
        }

        /// <summary>
        /// Shows a popup deferred by HandleDisconnected; called from Update only in InGame and
        /// MainMenu.
        /// </summary>
        private void CheckPendingOfflinePopup()
        {
            if (offlinePopupPending)
            {
                offlinePopupPending = false;
                ShowOfflinePopup();
            }
        }

        /// <summary>
        /// Pauses a running game first. It then marks the popup visible, which blocks further
        /// disconnect popups and holds _intro, and clears any deferred one.
        /// </summary>
        private void ShowOfflinePopup()
        {
            if (CurrentState == GameState.InGame)
            {
                pause();
            }
            offlinePopupVisible = true;
            offlinePopupPending = false;
            LogDNA.OfflinePopup();
            ui.airplaneModeDialog.show();
        }

		/// <summary>
		/// Reschedules the free coin notification when it has not been shown, or has been shown and
		/// interacted with. One that was shown but not interacted with is left alone.
		/// </summary>
		public void AttemptScheduleFreeCoinNotif()
		{
			if (ForceOnline_And_NotificationsConfig.hasLocalNotifications) {
				LocalNotificationDefine free_coin = LocalNotificationsManager.instance.GetLocalNotificationDefine ("GetCoinsNotif");
				if (!free_coin.IsShown () || (free_coin.IsShown () && free_coin.IsInteracted ())) {
					LocalNotificationsManager.instance.CancelSpecificNotification (free_coin);
					LocalNotificationsManager.instance.PrepareLocalNotification (free_coin);
				}
			}
							
		}
    }
}
