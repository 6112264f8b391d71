/*
 * Buys and equips skins, sausages and themes in scene 1 through the shop frames, the buy dialog
 * and the store, then checks what is unlocked, equipped and charged. Shops are opened from the
 * main-menu buttons through Click. A frame is then taken with FindFrame and tapped, which opens
 * the buy dialog or, with too few coins, the coin shop. The last tests call the achievement,
 * highlight and daily-count code directly on a fresh world, with dates and the culture set by
 * hand.
 */
using System;
using System.Globalization;
using Assets.Project.Scripts.Data;
using Host;
using MovementEffects;
using SausageRun;
using SausageRun.ShopComponents;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The three shops of scene 1, opened from the main menu and bought from through their frames.
    public class ShopTests
    {
        private static GameplayUI Scene()
        {
            World.Fresh();
            return World.Game();
        }

        /// <summary>
        /// One frame after onClick lets the opened shop show before the test reads it.
        /// </summary>
        private static void Click(GameObject button)
        {
            button.GetComponent<Button>().onClick.Invoke();
            EngineHost.Frame();
        }

        [Fact]
        public void BuyingASkinWithEnoughCoinsUnlocksAndEquipsIt()
        {
            GameplayUI ui = Scene();
            // Starting at 600 coins, buying leaves 100, so the Ninja costs 500.
            UserState.coins = 600;
            Click(ui.mainMenu.SkinShopButton);
            Assert.True(SkinShop.Instance.Showing);

            SkinFrame ninja = SkinShop.Instance.FindFrame(SkinType.Ninja);
            // A tap with no pointer data. With enough coins it opens the buy dialog, and buy
            // spends the coins and equips the skin.
            ninja.OnPointerClick(null);
            Assert.True(ui.ui.shopDialog.gameObject.activeSelf);
            ui.ui.shopDialog.buy();
            // 0.5 s lets the purchase reach the player. Then the saved choice,
            // Player.Instance.skinType and the frame's equipped mark are all checked.
            EngineHost.RunSeconds(0.5f);

            Assert.True(ItemManager.isAvailable(SkinType.Ninja));
            Assert.Equal(SkinType.Ninja, ItemManager.CurrentSkinType);
            Assert.Equal(SkinType.Ninja, Player.Instance.skinType);
            Assert.Equal(100, UserState.coins);
            Assert.True(ninja.equipped.activeSelf);
        }

        [Fact]
        public void ASkinWithTooFewCoinsStaysLockedAndTheCoinShopOpens()
        {
            GameplayUI ui = Scene();
            // 100 is below the Ninja's 500, so the tap opens the coin shop instead of the buy
            // dialog. Default stays on and the coins stay at 100.
            UserState.coins = 100;
            Click(ui.mainMenu.SkinShopButton);

            SkinShop.Instance.FindFrame(SkinType.Ninja).OnPointerClick(null);
            EngineHost.RunSeconds(0.5f);

            Assert.False(ui.ui.shopDialog.gameObject.activeSelf);
            Assert.True(ui.ui.coinShop.window.gameObject.activeSelf);
            Assert.False(ItemManager.isAvailable(SkinType.Ninja));
            Assert.Equal(SkinType.Default, ItemManager.CurrentSkinType);
            Assert.Equal(100, UserState.coins);
        }

        [Fact]
        public void BuyingASausageWithEnoughCoinsUnlocksAndEquipsIt()
        {
            GameplayUI ui = Scene();
            // The coins are set to exactly the price, so buying leaves 0. The next test sets one
            // coin less, which is not enough.
            int price = StringHelper.GetSausagePrice(SausageType.Weisswurst);
            UserState.coins = price;
            Click(ui.mainMenu.SausageShopButton);
            Assert.True(SausageShop.Instance.Showing);

            SausageShop.Instance.FindFrame(SausageType.Weisswurst).OnPointerClick(null);
            ui.ui.shopDialog.buy();
            EngineHost.RunSeconds(0.5f);

            Assert.True(ItemManager.isAvailable(SausageType.Weisswurst));
            Assert.Equal(SausageType.Weisswurst, ItemManager.CurrentSausageType);
            Assert.Equal(SausageType.Weisswurst, Player.Instance.playerType);
            Assert.Equal(0, UserState.coins);
        }

        [Fact]
        public void ASausageWithTooFewCoinsStaysLocked()
        {
            GameplayUI ui = Scene();
            UserState.coins = StringHelper.GetSausagePrice(SausageType.Weisswurst) - 1;
            Click(ui.mainMenu.SausageShopButton);

            SausageShop.Instance.FindFrame(SausageType.Weisswurst).OnPointerClick(null);
            EngineHost.RunSeconds(0.5f);

            Assert.False(ui.ui.shopDialog.gameObject.activeSelf);
            Assert.True(ui.ui.coinShop.window.gameObject.activeSelf);
            Assert.False(ItemManager.isAvailable(SausageType.Weisswurst));
            // The current sausage is still Smoked.
            Assert.Equal(SausageType.Smoked, ItemManager.CurrentSausageType);
        }

        [Fact]
        public void AnIapSkinIsGrantedOnlyWhenTheStorePays()
        {
            GameplayUI ui = Scene();
            Click(ui.mainMenu.SkinShopButton);
            SkinFrame potus = SkinShop.Instance.FindFrame(SkinType.Potus);

            // Without PayForTests the store does not pay, and a frame later the skin is still
            // locked.
            potus.OnPointerClick(null);
            EngineHost.Frame();
            Assert.False(ItemManager.isAvailable(SkinType.Potus));

            // With it on, the same tap unlocks and equips the skin.
            StandInStore.PayForTests = true;
            potus.OnPointerClick(null);
            EngineHost.RunSeconds(0.5f);
            Assert.True(ItemManager.isAvailable(SkinType.Potus));
            Assert.Equal(SkinType.Potus, ItemManager.CurrentSkinType);
        }

        [Fact]
        public void EquippingAThemeRebuildsTheWorldInIt()
        {
            GameplayUI ui = Scene();
            Click(ui.mainMenu.ThemeShopButton);
            Assert.True(ThemeShop.Instance.Showing);

            // The tap equips the theme and closes the shop within one frame. After that, every
            // Platform in the scene has Beach in its name, and at least one exists.
            ThemeShop.Instance.FindFrame(ThemeType.Beach).OnPointerClick(null);
            EngineHost.Frame();

            Assert.False(ThemeShop.Instance.Showing);
            Assert.Equal(ThemeType.Beach, GameManager.Instance.themeType);
            int tiles = 0;
            foreach (Platform platform in UnityEngine.Object.FindObjectsOfType<Platform>())
            {
                Assert.Contains("Beach", platform.name);
                tiles++;
            }
            Assert.True(tiles > 0);
        }

        [Fact]
        public void AStatisticReachingItsTargetUnlocksTheSkin()
        {
            GameplayUI ui = Scene();
            // Revivals are counted to one short of the Ghost's target, so the Ghost is neither
            // listed as unlocked now nor available. A target of 5 gives 4 increments here.
            int target = SkinAchievementData.FindAchievement(SkinType.Ghost).Target;
            for (int i = 1; i < target; i++)
            {
                GameStatistics.IncrementTotalRevivals();
            }
            // Earlier tests of this process may leave in-run counts behind; those skins unlock here.
            Assert.DoesNotContain(SkinType.Ghost, SkinAchievementData.GetUnlockedNowList());
            Assert.False(ItemManager.isAvailable(SkinType.Ghost));

            // The last increment reaches the target. Perform runs as a coroutine, and one frame
            // later the skin is unlocked and shown in the popup.
            GameStatistics.IncrementTotalRevivals();
            Timing.RunCoroutine(ShowUnlockedSkins.Perform(ui));
            EngineHost.Frame();
            Assert.True(ItemManager.isAvailable(SkinType.Ghost));
            Assert.Equal(SkinType.Ghost, ui.ui.AchievementUnlocked.SkinFrame.type);

            // Used from the popup, the skin is put on when the next run starts.
            ui.ui.AchievementUnlocked.UseSkin();
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(SkinType.Ghost, ItemManager.CurrentSkinType);
            Assert.Equal(SkinType.Ghost, Player.Instance.skinType);
        }

        [Fact]
        public void WithoutCoinsNoSkinHighlightsTheShop()
        {
            World.Fresh();
            UserState.coins = 0;
            // The free skins, unlocked when the game first starts.
            ItemManager.unlock(SkinType.Default);
            ItemManager.unlock(SkinType.BowKini);
            // With 0 coins and only the free skins unlocked, no skin is affordable, so there is no
            // highlight.
            Assert.False(CheckShopHighlight.ForSkins());

            // Exactly the Ninja's price is enough to turn the highlight on.
            UserState.coins = SausageRun.Data.SkinData.Instance.GetInfo(SkinType.Ninja).SkinPrice;
            Assert.True(CheckShopHighlight.ForSkins());
        }

        [Fact]
        public void TheDailyRunCountStartsAgainOnANewDay()
        {
            World.Fresh();
            // Yesterday is written with the current culture's date format, as the last day and as
            // the day of a daily count of 3.
            string yesterday = DateTime.Today.AddDays(-1).ToString();
            PlayerPrefs.SetString(GameStatistics.pref_key.last_date, yesterday);
            PlayerPrefs.SetString(GameStatistics.pref_key.daily_run_date, yesterday);
            PlayerPrefs.SetInt(GameStatistics.pref_key.daily_run_count, 3);

            // A new run records the day first, then the run of the day, as GameplayUI does.
            GameStatistics.UpdateDaysInARow();
            // On a new day the count restarts at 1 rather than going to 4; the next run on the
            // same day makes 2.
            GameStatistics.UpdateDailyRunCount();
            Assert.Equal(1, GameStatistics.GetCurrentDayRun());

            GameStatistics.UpdateDaysInARow();
            GameStatistics.UpdateDailyRunCount();
            Assert.Equal(2, GameStatistics.GetCurrentDayRun());
        }

        [Fact]
        public void TheDailyCountsKeepTheirDayWhenTheDeviceLanguageChanges()
        {
            World.Fresh();
            // The thread's culture is restored in finally even when an assert fails, so later
            // tests keep the culture they started with.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                GameStatistics.UpdateDaysInARow();
                GameStatistics.UpdateDailyRunCount();

                // The next launch, on the same day, with the device in German.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                // The date written under en-US is read back under de-DE, which orders day and
                // month differently. The count still goes to 2 rather than restarting, and the
                // last date is still today.
                GameStatistics.UpdateDaysInARow();
                GameStatistics.UpdateDailyRunCount();
                Assert.Equal(2, GameStatistics.GetCurrentDayRun());
                Assert.Equal(DateTime.Today, GameStatistics.GetLastDate());
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
