/*
 * In-process tests of the game's saved state, item rules, window stack and background colours.
 * Each starts from World.Fresh and drives the game's static classes and scenes directly.
 * EngineHost.Frame and RunSeconds advance the engine between an action and its checks. The
 * round-trip test expects values written before EngineHost.Reset to be read back after it.
 */
using System;
using Host;
using SausageRun;
using UnityEngine;
using Xunit;

namespace Tests
{
    // The base layer's rules as the game reads them: saved state, item rules, windows, the floor.
    public class BaseTests
    {
        [Fact]
        public void FirstLaunchHasTheDefaults()
        {
            World.Fresh();
            Assert.True(UserState.isTutorialEnabled);
            Assert.True(UserState.firstPlay);
            Assert.True(UserState.isVibrateEnabled);
            Assert.True(AudioManager.isMusicEnabled);
            Assert.True(AudioManager.isSoundEnabled);
            // Unlike the other counters, rateUsCount is expected to start at 12, not 0.
            Assert.Equal(12, UserState.rateUsCount);
            Assert.Equal(0, UserState.coins);
            Assert.Equal(0, UserState.bestScore);
            Assert.Equal(DateTime.MinValue, UserState.lastBestScore);
        }

        [Fact]
        public void UserStateRoundTripsThroughPlayerPrefs()
        {
            World.Fresh();
            UserState.isTutorialEnabled = false;
            AudioManager.isMusicEnabled = false;
            UserState.coins = 250;
            UserState.bestScore = 42;
            UserState.bestScorePosition = 12.5f;
            // DateTime equality compares ticks only, so the later Assert.Equal passes whatever
            // Kind comes back; only the instant itself has to survive.
            DateTime when = new DateTime(2020, 5, 1, 10, 30, 0, DateTimeKind.Utc);
            UserState.lastBestScore = when;
            PlayerPrefs.Save();

            // A new launch reads the saved file.
            EngineHost.Reset();
            Assert.False(UserState.isTutorialEnabled);
            Assert.False(AudioManager.isMusicEnabled);
            // Sound was never switched off, so it must still read true after the reset; turning
            // music off may not carry over to sound.
            Assert.True(AudioManager.isSoundEnabled);
            Assert.Equal(250, UserState.coins);
            Assert.Equal(42, UserState.bestScore);
            Assert.Equal(12.5f, UserState.bestScorePosition);
            Assert.Equal(when, UserState.lastBestScore);
            // The boundary is checked on both sides: 250 coins afford exactly 250 but not 251, so
            // the comparison is expected to be inclusive.
            Assert.True(UserState.CanAfford(250));
            Assert.False(UserState.CanAfford(251));
        }

        [Fact]
        public void ItemManagerSelectsAndUnlocks()
        {
            World.Fresh();
            // The first read picks and unlocks the first sausage and skin.
            Assert.Equal(SausageType.Smoked, ItemManager.CurrentSausageType);
            Assert.True(ItemManager.isAvailable(SausageType.Smoked));
            Assert.Equal(SkinType.Default, ItemManager.CurrentSkinType);
            Assert.True(ItemManager.isAvailable(SkinType.Default));
            Assert.Equal(SkinType.None, ItemManager.TrialSkin);
            Assert.False(ItemManager.isAvailable(SausageType.None));

            Assert.False(ItemManager.isAvailable(SausageType.Weisswurst));
            ItemManager.unlock(SausageType.Weisswurst);
            Assert.True(ItemManager.isAvailable(SausageType.Weisswurst));
            ItemManager.lockGameModes();
            Assert.False(ItemManager.isAvailable(SausageType.Weisswurst));
            // xUnit's Assert.Throws matches the exact type, so only a plain Exception passes here;
            // a subclass such as ArgumentException would fail.
            Assert.Throws<Exception>(() => ItemManager.CurrentSausageType = SausageType.None);

            // CanUseNextSkin is expected to be false with no next skin, true once NextSkin names a
            // skin other than the current one, and false again once that skin becomes current.
            ItemManager.Initialize();
            Assert.False(ItemManager.CanUseNextSkin);
            ItemManager.NextSkin = SkinType.Ninja;
            Assert.True(ItemManager.CanUseNextSkin);
            ItemManager.CurrentSkinType = SkinType.Ninja;
            Assert.False(ItemManager.CanUseNextSkin);
            Assert.Throws<Exception>(() => ItemManager.CurrentSkinType = SkinType.None);
        }

        [Fact]
        public void TheNewestOpenWindowTakesTheBackButton()
        {
            World.Fresh();
            GetCoinsRewardDialog first = Dialog("first");
            GetCoinsRewardDialog second = Dialog("second");

            first.openWindow();
            second.openWindow();
            EngineHost.Frame();
            Assert.True(first.IsOpen && second.IsOpen);

            // With both dialogs open, one Escape press is expected to close only the newer one and
            // leave the older one active.
            Input.PressKey(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(second.gameObject.activeInHierarchy);
            Assert.False(second.Visible);
            Assert.True(first.gameObject.activeInHierarchy);

            EngineHost.Frame();
            Input.PressKey(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(first.gameObject.activeInHierarchy);
        }

        private static GetCoinsRewardDialog Dialog(string name)
        {
            GameObject gameObject = new GameObject(name);
            // The object is inactive when the component is added, so World.ComponentAdded runs
            // neither Awake nor OnEnable until the object is switched on.
            gameObject.SetActive(false);
            return gameObject.AddComponent<GetCoinsRewardDialog>();
        }

        [Fact]
        public void EachColourBandDiffersFromTheOneBefore()
        {
            World.Fresh();
            UserState.isTutorialEnabled = false;
            RunScene.Build();
            GameplayUI ui = UiScene.Build();
            ShopScene.Build(ui);
            EngineHost.RunSeconds(1f);
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(0.2f);
            Player player = Player.Instance;
            player.toggleGodMode();
            Input.SetTouch(true, new Vector2(Screen.width / 2f, Screen.height / 2f));

            // A divider marks each colour change; the colour after it is never the one before.
            GameManager manager = GameManager.Instance;
            int bands = 0;
            float divider = manager.div.transform.position.x;
            BackgroundColor colour = manager.currentColor;
            // The loop stops at x 650 or at Time.time 60, whichever comes first, so a stalled run
            // ends the test instead of hanging it.
            while (player.transform.position.x < 650f && Time.time < 60f)
            {
                EngineHost.Frame();
                // A change in the divider's x counts as a new band; the colour kept from the
                // previous frame must differ from the one now shown.
                if (manager.div.transform.position.x != divider)
                {
                    bands++;
                    Assert.NotEqual(colour, manager.currentColor);
                    divider = manager.div.transform.position.x;
                }
                colour = manager.currentColor;
                Assert.InRange((int) colour, 0, 3);
            }
            Assert.True(bands >= 4);
        }
    }
}
