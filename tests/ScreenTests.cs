/*
 * Plays scene 1 from the main menu into the game-over, level, pause and settings screens. It
 * checks which dialogs show, the game and UI states, and the saved values left behind. Tests start
 * through Scene, then call GameplayUI and dialog methods directly, as their buttons do, and step
 * time with EngineHost and World. RunAndDie is the shared set-up for the death screens: it plays
 * to a score of 10 in god mode, then pins the player under the next guillotine without god mode
 * until it dies. PlayUntil and TapThroughAd clear the popups and the post-ad overlay that come up
 * along these flows.
 */
using Host;
using SausageRun;
using SausageRun.Data;
using SausageRun.Runtime;
using SausageRun.ShopComponents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The screens of scene 1, driven through GameplayUI and its dialogs as their buttons do.
    public class ScreenTests
    {
        private static GameplayUI Scene()
        {
            World.Fresh();
            GameplayUI ui = World.Game();
            // Every test here starts from MainMenu, so a fresh game that opens anywhere else fails
            // at set-up.
            Assert.Equal(GameState.MainMenu, ui.CurrentState);
            return ui;
        }

        // Frames until the condition holds; the popups that come up on the way (a skin won, the
        // timed offer) are closed as their X buttons do.
        private static void PlayUntil(GameplayUI ui, System.Func<bool> condition, float seconds)
        {
            // The popups are checked and hidden on every frame of the wait, before the condition
            // itself is read.
            World.RunUntil(() =>
            {
                if (ui.ui.AchievementUnlocked.gameObject.activeSelf)
                {
                    ui.ui.AchievementUnlocked.Hide();
                }
                if (TimedOfferManager.Instance.Popup.Visible)
                {
                    TimedOfferManager.Instance.Popup.Hide();
                }
                return condition();
            }, seconds);
        }

        // After an interstitial the game waits for a tap on its overlay.
        private static void TapThroughAd(GameplayUI ui)
        {
            // Waits up to 1 s for the overlay and asserts it appeared. The last second after the
            // tap lets the game go on.
            World.RunUntil(() => ui.hud.InterstitialTap.activeSelf, 1f);
            Assert.True(ui.hud.InterstitialTap.activeSelf);
            ui.CloseInterstitialTap();
            EngineHost.RunSeconds(1f);
        }

        private static Cutter CutterAhead(Player player)
        {
            Cutter next = null;
            foreach (Cutter cutter in Object.FindObjectsOfType<Cutter>())
            {
                // Only blades still beyond their own trigger distance count. With the player at x
                // = 40, a Cutter at 55 with distanceToActivate 10 counts since 55 > 50, and one at
                // 48 does not. Among those, the smallest x wins; the result is null if none is
                // ahead.
                float x = cutter.transform.position.x;
                // One the player has not yet come close enough to set off.
                if (x > player.transform.position.x + cutter.distanceToActivate && (next == null || x < next.transform.position.x))
                {
                    next = cutter;
                }
            }
            return next;
        }

        // A run of guillotines (endless unless a level is given): the player runs to 10 points, then
        // stops under the next blade.
        private static Player RunAndDie(GameplayUI ui, int level = 0)
        {
            GameManager.Instance.obstacleTest = ObstacleType.Guillotine;
            GameManager.Instance.modifierTest = ItemType.Coin;
            // A level of 0 means the endless run. Any other number plays that level, with 0.5 s
            // more for it to start.
            if (level == 0)
            {
                ui.PlaySurvivalClicked();
            }
            else
            {
                ui.PlayLevelButtonClicked(level);
                EngineHost.RunSeconds(0.5f);
            }
            EngineHost.RunSeconds(0.2f);
            Player player = Player.Instance;
            // God mode is toggled on for the run to 10 points and toggled back before the player
            // is placed. This leaves it in the state it started in, so only the pinned blade can
            // kill.
            player.toggleGodMode();
            World.Hold(true);
            // Waits for both 10 points and a blade still ahead, so the CutterAhead call below
            // finds one. After 20 s without both, next is null and the position line throws.
            World.RunUntil(() => UserState.score >= 10f && CutterAhead(player) != null, 20f);
            World.Hold(false);
            player.toggleGodMode();
            Cutter next = CutterAhead(player);
            player.lockMovement = true;
            player.transform.position = new Vector3(next.transform.position.x, 0f, 0f);
            // Allows up to 6 s for the blade to come down on the pinned player.
            World.RunUntil(() => !player.isAlive, 6f);
            Assert.False(player.isAlive);
            return player;
        }

        [Fact]
        public void APlayerWhoDiesEndsOnTheGameOverButtons()
        {
            GameplayUI ui = Scene();
            RunAndDie(ui);
            // Rounded to a whole number here because the saved best score is compared as one.
            int score = Mathf.RoundToInt(UserState.score);

            // The revive offer comes up while the state is GameOver. Left alone, it closes, the UI
            // moves to EndlessGameOver and CurrentState returns to MainMenu.
            PlayUntil(ui, () => ui.ui.continueUI.gameObject.activeSelf, 5f);
            Assert.Equal(GameState.GameOver, ui.CurrentState);
            // The revive offer runs out on its own.
            PlayUntil(ui, () => ui.uiState == UIState.EndlessGameOver, 12f);

            Assert.Equal(UIState.EndlessGameOver, ui.uiState);
            Assert.Equal(GameState.MainMenu, ui.CurrentState);
            Assert.False(ui.ui.continueUI.gameObject.activeSelf);
            // A further 0.5 s lets the game-over buttons come in. The play-again button is
            // expected at full scale, Vector3.one.
            EngineHost.RunSeconds(0.5f);
            Assert.True(ui.gameOver.playAgainButton.activeSelf);
            Assert.Equal(Vector3.one, ui.gameOver.playAgainButton.transform.localScale);
            Assert.Equal(score, UserState.bestScore);
            Assert.True(ui.gameOver.shareBestButton.activeSelf);
            // One finished run has been counted.
            Assert.Equal(1, RunCounter.GetCurrent());

            // Play again goes through an interstitial. After the tap a new run is in game with a
            // score below the one that ended.
            ui.playAgain(0);
            TapThroughAd(ui);
            Assert.Equal(GameState.InGame, ui.CurrentState);
            Assert.True(Player.Instance.isAlive);
            Assert.True(UserState.score < score);
        }

        [Fact]
        public void AScoreRoundingToTheBestIsNoNewBest()
        {
            GameplayUI ui = Scene();
            RunAndDie(ui);
            // Set after the death and before the game-over flow. 10.3 rounds to 10, equal to the
            // best, so bestScore stays 10 and the newBest flag stays off.
            UserState.bestScore = 10;
            UserState.score = 10.3f;

            PlayUntil(ui, () => ui.uiState == UIState.EndlessGameOver, 12f);

            Assert.Equal(UIState.EndlessGameOver, ui.uiState);
            Assert.Equal(10, UserState.bestScore);
            Assert.False(ui.hud.scoreAnimator.GetBool(StringHelper.newBest));
            Assert.False(ui.ui.fade.gameObject.activeSelf);
        }

        [Fact]
        public void HomeFromALostLevelWaitsForTheInterstitial()
        {
            GameplayUI ui = Scene();
            RunAndDie(ui, 1);
            // A lost level may first show the revive offer. Closing it as its X does leads on to
            // the level game-over dialog.
            PlayUntil(ui, () => ui.ui.levelGameoverDialog.gameObject.activeSelf || ui.ui.continueUI.gameObject.activeSelf, 5f);
            if (ui.ui.continueUI.gameObject.activeSelf)
            {
                ui.ui.continueUI.closeWindow();
            }
            PlayUntil(ui, () => ui.ui.levelGameoverDialog.gameObject.activeSelf, 5f);
            Assert.True(ui.ui.levelGameoverDialog.gameObject.activeSelf);

            // OnTapHome shows the interstitial at once. The state must stay GameOver on every
            // frame while it shows, and the game goes home only after it closes.
            ui.ui.levelGameoverDialog.OnTapHome();
            Assert.True(PSDKManager.Instance.interstitialShowing);
            while (PSDKManager.Instance.interstitialShowing)
            {
                Assert.Equal(GameState.GameOver, ui.CurrentState);
                EngineHost.Frame();
            }
            EngineHost.RunSeconds(0.5f);

            // Home means MainMenu in both states, CurrentLevel 0, the level list shown and a
            // living player again.
            Assert.Equal(GameState.MainMenu, ui.CurrentState);
            Assert.Equal(UIState.MainMenu, ui.uiState);
            Assert.Equal(0, GameManager.Instance.CurrentLevel);
            Assert.True(ui.mainMenu.levelsHolder.activeSelf);
            Assert.True(Player.Instance.isAlive);
        }

        [Fact]
        public void AWatchedVideoRevivesThePlayer()
        {
            GameplayUI ui = Scene();
            Player player = RunAndDie(ui);
            PlayUntil(ui, () => ui.ui.continueUI.gameObject.activeSelf, 5f);
            Assert.True(ui.ui.continueUI.gameObject.activeSelf);
            // Read before the revive to check that the revive leaves the score as it was.
            float score = UserState.score;

            ui.ui.continueUI.revive();
            // The revive is over once the game is back InGame and the player is free to move.
            // timeScale at 1 and the hidden countdown show the countdown ran out.
            World.RunUntil(() => ui.CurrentState == GameState.InGame && !player.lockMovement, 5f);

            Assert.True(player.isAlive);
            Assert.True(RunData.ReviveUsed);
            Assert.Equal(score, UserState.score);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ui.ui.continueUI.gameObject.activeSelf);
            Assert.False(ui.hud.countdown.gameObject.activeSelf);
        }

        [Fact]
        public void PauseStopsTheRunAndResumeCountsItBackIn()
        {
            GameplayUI ui = Scene();
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(0.5f);
            Player player = Player.Instance;

            // The pause panel stops time. With timeScale 0, a second of frames leaves x exactly
            // unchanged.
            ui.pause();
            Assert.True(ui.ui.pausePanel.gameObject.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            float x = player.transform.position.x;
            EngineHost.RunSeconds(1f);
            Assert.Equal(x, player.transform.position.x);

            // Resume does not restart time at once: it shows a countdown from "3" and time stays
            // stopped until it ends. After that, timeScale is 1, the countdown is gone and the
            // player moves again.
            ui.ui.pausePanel.Resume();
            Assert.False(ui.ui.pausePanel.gameObject.activeSelf);
            Assert.True(ui.hud.countdown.gameObject.activeSelf);
            Assert.Equal("3", ui.hud.countdown.text);
            World.RunUntil(() => Time.timeScale > 0f, 3f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ui.hud.countdown.gameObject.activeSelf);
            Assert.Equal(GameState.InGame, ui.CurrentState);
            x = player.transform.position.x;
            EngineHost.RunSeconds(0.5f);
            Assert.True(player.transform.position.x > x);
        }

        [Fact]
        public void TheSettingsTogglesStoreTheirValue()
        {
            GameplayUI ui = Scene();
            SettingsUI settings = ui.ui.settings;
            ui.openSettings();
            // In a fresh game all three toggles read on.
            Assert.True(settings.sfxToggle.isOn);
            Assert.True(settings.musicToggle.isOn);
            Assert.True(settings.vibrateToggle.isOn);

            settings.sfxToggle.isOn = false;
            settings.musicToggle.isOn = false;
            settings.vibrateToggle.isOn = false;
            // After closeWindow, sound, music and vibration read off, and the toggles reopen off.
            settings.closeWindow();

            Assert.False(AudioManager.isSoundEnabled);
            Assert.False(AudioManager.isMusicEnabled);
            Assert.False(UserState.isVibrateEnabled);
            ui.openSettings();
            Assert.False(settings.sfxToggle.isOn);
            Assert.False(settings.musicToggle.isOn);
            Assert.False(settings.vibrateToggle.isOn);

            // A toggle changed while the window is open takes effect at once, without closeWindow,
            // and only for that setting.
            settings.musicToggle.isOn = true;
            Assert.True(AudioManager.isMusicEnabled);
            Assert.False(AudioManager.isSoundEnabled);
        }

        [Fact]
        public void BackClosesTheLevelSelectAndLeavesTheMainMenu()
        {
            GameplayUI ui = Scene();
            // 0.6 s lets the panel open before Escape. Back must close it and stay on the main
            // menu without quitting.
            ui.OpenLevelsPanel();
            EngineHost.RunSeconds(0.6f);
            Input.PressKey(KeyCode.Escape);
            EngineHost.RunSeconds(1f);
            Assert.False(ui.ui.levelSelectionPanel.gameObject.activeSelf);
            Assert.False(EngineHost.HasQuit);
            Assert.Equal(GameState.MainMenu, ui.CurrentState);
        }

        [Fact]
        public void BackOnTheTutorialsFirstStepLeavesItOn()
        {
            GameplayUI ui = Scene();
            // The tutorial flag is set before the play click, so the run starts on its first step.
            UserState.isTutorialEnabled = true;
            ui.PlaySurvivalClicked();
            EngineHost.RunSeconds(1f);
            // Escape there neither quits nor opens the pause panel.
            Input.PressKey(KeyCode.Escape);
            EngineHost.RunSeconds(0.5f);
            Assert.False(EngineHost.HasQuit);
            Assert.False(ui.ui.pausePanel.gameObject.activeSelf);

            // A hold afterwards still makes the player run and the tutorial is still on, so Back
            // neither skipped nor ended it.
            World.Hold(true);
            EngineHost.RunSeconds(0.5f);
            Assert.True(Player.Instance.IsRunning);
            Assert.True(UserState.isTutorialEnabled);
        }

        // Back in the revive's countdown pauses; the countdown stops with it and does not start time under the panel.
        [Fact]
        public void BackInTheReviveCountdownPausesTheRun()
        {
            GameplayUI ui = Scene();
            RunAndDie(ui);
            PlayUntil(ui, () => ui.ui.continueUI.gameObject.activeSelf, 5f);
            ui.ui.continueUI.revive();
            // Escape is pressed once the countdown shows. 3 s later, as long as a countdown from
            // "3", time is still at 0 under the pause panel.
            World.RunUntil(() => ui.hud.countdown.gameObject.activeSelf, 2f);
            Input.PressKey(KeyCode.Escape);
            EngineHost.RunSeconds(3f);
            Assert.False(EngineHost.HasQuit);
            Assert.True(ui.ui.pausePanel.gameObject.activeSelf);
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void AWonLevelOffersTheNextOne()
        {
            GameplayUI ui = Scene();
            // God mode before the level, so only the finish can end the run.
            Player.Instance.toggleGodMode();
            ui.OpenLevelsPanel();
            EngineHost.RunSeconds(0.6f);
            ui.PlayLevelButtonClicked(1);
            EngineHost.RunSeconds(1f);
            Assert.Equal(1, GameManager.Instance.CurrentLevel);

            World.Hold(true);
            // Holds for up to 30 s, closing popups on the way, until the level-complete dialog
            // shows.
            PlayUntil(ui, () => ui.ui.levelCompleteDialog.gameObject.activeSelf, 30f);
            World.Hold(false);
            Assert.True(ui.ui.levelCompleteDialog.gameObject.activeSelf);
            Assert.Equal(GameState.Won, ui.CurrentState);
            Assert.Equal(2, GameManager.Instance.ReachedLevel);

            // Next goes through an interstitial, after which level 2 is running with a living
            // player.
            ui.ui.levelCompleteDialog.OnTapNext();
            TapThroughAd(ui);
            Assert.False(ui.ui.levelCompleteDialog.gameObject.activeSelf);
            Assert.Equal(2, GameManager.Instance.CurrentLevel);
            Assert.Equal(GameState.InGame, ui.CurrentState);
            Assert.True(Player.Instance.isAlive);
        }

        [Fact]
        public void TheSausageShopNamesEachSausageInThePhonesLanguage()
        {
            World.Fresh();
            // The system language is set after the fresh world and before the scene is made.
            Application.systemLanguage = SystemLanguage.Japanese;
            GameplayUI ui = World.Game();
            ui.mainMenu.SausageShopButton.GetComponent<Button>().onClick.Invoke();
            EngineHost.Frame();
            // The Text that the frame's TextDisplayPack currently uses is the one compared with
            // the Japanese name.
            Text name = SausageShop.Instance.FindFrame(SausageType.HoneyBun).nameText.GetComponent<TextDisplayPack>().GetCurrent();
            Assert.Equal("ハニーバン", name.text);
        }
    }
}
