/*
 * Tests of the coin store, no-ads purchase, coin gift, timed offer, offline popup, reminders,
 * consent and language on the main scene. Each is driven through the game's classes and checked on
 * what it shows or stores. Scene starts from World.Fresh, while Start alone keeps any prefs a test
 * set first, so those act as values from an earlier launch. Tests that place the player in an A/B
 * group parse the all-off group in finally, so later tests do not inherit the group.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using Host;
using SausageRun;
using SausageRun.Data;
using SausageRun.LocalNotifications;
using SausageRun.Runtime;
using SausuageRun.Data;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using LanguageType = HyperCasual.Locale.LanguageType;

namespace Tests
{
    // Scene 1's money and platform services, driven through the game's classes and the stand-ins.
    public class PlatformTests
    {
        private static GameplayUI Scene()
        {
            World.Fresh();
            return Start();
        }

        // Scene 1 on the device as it is (PlayerPrefs set before the start count as earlier launches).
        private static GameplayUI Start()
        {
            GameplayUI ui = World.Game();
            // Every test begins on the main menu, so a scene that opens anywhere else fails here,
            // before the test's own checks.
            Assert.Equal(GameState.MainMenu, ui.CurrentState);
            return ui;
        }

        [Fact]
        public void ACoinPackGrantsNothingUnpaidAndItsCoinsOncePaid()
        {
            GameplayUI ui = Scene();
            UserState.coins = 50;
            ui.openCoinShop();
            EngineHost.Frame();
            CoinShopUI shop = ui.ui.coinShop.window;

            // Without PayForTests the purchase is expected to grant nothing: coins stay at 50 and
            // the loading indicator is hidden again.
            shop.buyCoinsSmallClick();
            EngineHost.Frame();
            Assert.Equal(50, UserState.coins);
            Assert.False(ui.ui.loadingIndicator.activeSelf);

            StandInStore.PayForTests = true;
            shop.buyCoinsSmallClick();
            EngineHost.Frame();
            // Once paid, the small pack is expected to add 300 coins, 50 + 300 = 350, and to hide
            // the loading indicator as well.
            Assert.Equal(350, UserState.coins);
            Assert.False(ui.ui.loadingIndicator.activeSelf);
        }

        [Fact]
        public void NoAdsHidesTheBannersAndStopsTheInterstitials()
        {
            GameplayUI ui = Scene();
            IPsdkBanners banners = PSDKMgr.Instance.GetBannersService();
            int shown = 0;
            // The handler counts every onShownEvent; the first Home press and half a second are
            // expected to raise exactly one.
            PsdkEventSystem.Instance.onShownEvent += (location, attributes) => shown++;
            Assert.True(banners.IsVisible);
            ui.HomeButtonClicked();
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(1, shown);

            StandInStore.PayForTests = true;
            ui.openCoinShop();
            ui.ui.coinShop.window.buyNoAdsClick();
            EngineHost.Frame();
            // The purchase is expected to take effect within the same frame: noAds set, the
            // banners hidden and the purchased mark shown.
            Assert.True(PSDKManager.noAds);
            Assert.False(banners.IsVisible);
            Assert.True(ui.ui.coinShop.window.purchasedNoAds.activeSelf);

            ui.ui.coinShop.window.closeWindow();
            ui.HomeButtonClicked();
            EngineHost.RunSeconds(0.5f);
            // The count is still 1 after the same Home press and wait, so no further show event
            // came once noAds was set.
            Assert.Equal(1, shown);
            Assert.False(banners.IsVisible);
        }

        [Fact]
        public void TheCoinGiftWaitsForItsCooldown()
        {
            GameplayUI ui = Scene();
            GameObject giftButton = FreeCoinsDisplay.Instance.giftButton;
            Assert.True(giftButton.activeSelf);
            CoinGiftManager gift = CoinGiftManager.Instance;
            int coins = UserState.coins;

            gift.ShowGiftBox();
            gift.OpenGiftBox();
            gift.GiveGift();
            EngineHost.Frame();
            // Going through ShowGiftBox, OpenGiftBox and GiveGift is expected to add
            // CurrentCoinsGiftValue once, and to swap the gift button for the timer.
            Assert.Equal(coins + gift.CurrentCoinsGiftValue, UserState.coins);
            Assert.False(giftButton.activeSelf);
            Assert.True(FreeCoinsDisplay.Instance.timer.activeSelf);

            // Six hours on.
            ui.FreeCoinsCooldown = UnbiasedTime.Instance.UtcNow().AddSeconds(-1);
            EngineHost.Frame();
            Assert.True(giftButton.activeSelf);
        }

        [Fact]
        public void AnOfferExpiresAtItsDeadline()
        {
            World.Fresh();
            // The starter pack was picked two days ago and has three seconds left.
            DateTime deadline = UnbiasedTime.Instance.UtcNow().AddSeconds(3);
            // The deadline is stored before Start, so the offer manager is expected to find a live
            // starter pack at launch.
            Prefs.SetTimeUtc("StarterPack_deadline", deadline);
            GameplayUI ui = Start();
            TimedOfferManager offers = TimedOfferManager.Instance;
            TimedIAP starter = MerchandiseData.Instance.StarterPack;
            Assert.Same(starter, offers.CurrentOffer);
            Assert.True(offers.Button.Visible);

            Stopwatch clock = Stopwatch.StartNew();
            // Real time has to pass for UnbiasedTime to reach the deadline, so each frame is
            // followed by a 10 ms sleep. The stopwatch ends the loop after 8 seconds if the offer
            // never ends.
            while (offers.HasActiveOffer && clock.Elapsed.TotalSeconds < 8)
            {
                // While the offer is still active, the clock may be at most one second past the
                // deadline, so the offer must end within that second.
                Assert.True(UnbiasedTime.Instance.UtcNow() < deadline.AddSeconds(1));
                EngineHost.Frame();
                Thread.Sleep(10);
            }

            Assert.False(offers.HasActiveOffer);
            // An offer that ended before its deadline fails here.
            Assert.True(UnbiasedTime.Instance.UtcNow() >= deadline);
            Assert.True(starter.IsExpired());
            Assert.False(offers.Button.Visible);
        }

        [Fact]
        public void GoingOfflineWithForceOnlineShowsTheOfflinePopup()
        {
            World.Fresh();
            // A player the A/B test put in the force-online group on an earlier launch.
            PlayerPrefs.SetString("force_online_and_notifications_state", "Included");
            PlayerPrefs.SetString("force_online_and_notifications_group", "force_online_on_notifications_off");
            try
            {
                GameplayUI ui = Start();
                Assert.True(ForceOnline_And_NotificationsConfig.forceOnline);
                Assert.False(ui.ui.airplaneModeDialog.gameObject.activeSelf);

                // Losing connectivity is expected to open the dialog with its message within the
                // next two frames.
                Application.internetReachability = NetworkReachability.NotReachable;
                EngineHost.Frame();
                EngineHost.Frame();

                Assert.True(ui.ui.airplaneModeDialog.gameObject.activeSelf);
                Assert.Equal("Turn off airplane mode to play", ui.ui.airplaneModeDialog.MessageDisplay.text);
            }
            finally
            {
                // forceOnline is read as a static, so the all-off group is parsed here to put it
                // back for the other tests, even when an assertion fails.
                ForceOnline_And_NotificationsConfig.ParseTestResult("force_online_off_notifications_off");
            }
        }

        [Fact]
        public void AReminderTheAppIsOpenedThroughCountsAndReportsItsCallback()
        {
            World.Fresh();
            // A player the A/B test put in the notifications group on an earlier launch.
            PlayerPrefs.SetString("force_online_and_notifications_state", "Included");
            PlayerPrefs.SetString("force_online_and_notifications_group", "force_online_off_notifications_on");
            try
            {
                Start();
                LocalNotificationsManager notifications = LocalNotificationsManager.instance;
                LocalNotificationDefine easter = notifications.GetLocalNotificationDefine("EasterEggSkinNotif");
                string reported = null;
                Action<string, string> listener = (title, callback) => reported = callback;
                // The listener keeps the callback argument and is removed before the checks, so
                // later reports do not reach this test's local.
                LocalNotificationsManager.ReportNotifCallback += listener;

                // The player leaves the game, then comes back through the reminder.
                EngineHost.SetApplicationPause(true);
                // Pausing is expected to schedule the Easter egg reminder, and Open is expected to
                // return true for its id.
                Assert.True(easter.IsScheduled());
                Assert.True(NotificationManager.Open(easter.notifID));
                EngineHost.SetApplicationPause(false);
                LocalNotificationsManager.ReportNotifCallback -= listener;

                // After resuming, the callback is expected to be reported, kept as pending and
                // counted once. The reminder is marked interacted and is no longer scheduled.
                Assert.Equal("EasterEggSkinNotif", reported);
                Assert.Equal("EasterEggSkinNotif", notifications.GetPendingCallback());
                Assert.Equal(1, GameStatistics.GetLocalNotificationCount());
                Assert.True(easter.IsInteracted());
                Assert.False(easter.IsScheduled());
            }
            finally
            {
                ForceOnline_And_NotificationsConfig.ParseTestResult("force_online_off_notifications_off");
            }
        }

        [Fact]
        public void ANewPlayerIsAskedForConsentOnce()
        {
            World.Fresh();
            GameplayUI ui = Start();
            ConsentPopup consent = UnityEngine.Object.FindObjectOfType<ConsentPopup>();
            Assert.True(consent.popupObj.activeSelf);

            // Declining and then opening settings is expected to leave the popup closed and show
            // the privacy settings.
            consent.OnClickDecline();
            ui.openSettings();
            Assert.False(consent.popupObj.activeSelf);
            Assert.True(ui.ui.settings.privacySettingsObj.activeSelf);

            // The next start on the same device.
            EngineHost.Reset();
            Start();
            // After the reset and a new Start the popup stays hidden, so the decline must have
            // been stored.
            Assert.False(UnityEngine.Object.FindObjectOfType<ConsentPopup>().popupObj.activeSelf);
        }

        [Fact]
        public void AReturnAfterAnHourThroughTheEasterReminderRestartsIntoTheRewardSkin()
        {
            World.Fresh();
            PlayerPrefs.SetString("force_online_and_notifications_state", "Included");
            PlayerPrefs.SetString("force_online_and_notifications_group", "force_online_off_notifications_on");
            try
            {
                GameplayUI ui = Start();
                EngineHost.SetApplicationPause(true);
                // 61 * 60 is 3660 seconds, just over an hour of paused time before the reminder is
                // opened.
                EngineHost.RunSeconds(61 * 60);
                Assert.True(NotificationManager.Open(LocalNotificationsManager.instance.GetLocalNotificationDefine("EasterEggSkinNotif").notifID));
                EngineHost.SetApplicationPause(false);
                EngineHost.RunSeconds(1f);

                // A different GameplayUI instance means the scene was loaded again. The new one
                // must open on the main menu with the achievement shown.
                Assert.NotSame(ui, GameplayUI.Instance);
                Assert.Equal(GameState.MainMenu, GameplayUI.Instance.CurrentState);
                Assert.True(GameplayUI.Instance.ui.AchievementUnlocked.gameObject.activeSelf);
            }
            finally
            {
                ForceOnline_And_NotificationsConfig.ParseTestResult("force_online_off_notifications_off");
            }
        }

        [Fact]
        public void SwitchingLanguageChangesAText()
        {
            World.Fresh();
            Application.systemLanguage = SystemLanguage.Japanese;
            // The variable is set before Start and removed in finally, so later tests start
            // without it.
            Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", "1");
            try
            {
                GameplayUI ui = Start();
                Assert.Equal(LanguageType.Japanese, ui.Language);
                TextDisplayPack best = ui.hud.bestScoreText.GetComponent<TextDisplayPack>();
                Text japanese = best.GetCurrent();
                Assert.Equal(LanguageType.Japanese, japanese.GetComponent<TextDisplay>().Language);
                Assert.Equal("ベスト 0", japanese.text);

                // The debug panel's language button.
                ui.languageButton.GetComponent<Button>().onClick.Invoke();
                // The score changes after the button press but before the frame, so that one frame
                // must both switch to Korean and show 12.
                UserState.bestScore = 12;
                EngineHost.Frame();

                Assert.Equal(LanguageType.Korean, ui.Language);
                Text korean = best.GetCurrent();
                Assert.Equal(LanguageType.Korean, korean.GetComponent<TextDisplay>().Language);
                Assert.Equal("최고 12", korean.text);
                // The Japanese Text is expected to be disabled and its object switched off, so it
                // is not left showing beside the Korean one.
                Assert.False(japanese.enabled);
                Assert.False(japanese.gameObject.activeSelf);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", null);
            }
        }
    }
}
