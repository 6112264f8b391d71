/*
 * Switches the screen from menu to play. HideForPlay turns off the menu, shop and game-over
 * buttons, the HUD menu button, and the free coins, piggy bank and timed offer displays. ShowScore
 * brings in the score frame.
 */
using SausageRun.Runtime;
using SausageRun.Settings;
using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// Clears the menu for a run and brings the score in.
    /// </summary>
    public static class MoveUI
    {
        public static void HideForPlay(GameplayUI controller)
        {
            MainMenu menu = controller.mainMenu;
            GameOver gameOver = controller.gameOver;
            SwitchButtonState.Deactivate(menu.logo);
            SwitchButtonState.Deactivate(menu.playButton);
            SwitchButtonState.Deactivate(menu.levelsHolder);
            SwitchButtonState.Deactivate(menu.survivalButtonHolder);
            SwitchButtonState.Deactivate(menu.SkinShopButton);
            SwitchButtonState.Deactivate(menu.SausageShopButton);
            SwitchButtonState.Deactivate(menu.ThemeShopButton);
            SwitchButtonState.Deactivate(gameOver.rewardVideoButton);
            SwitchButtonState.Deactivate(gameOver.playAgainButton);
            SwitchButtonState.Deactivate(gameOver.levelsButton);
            SwitchButtonState.Deactivate(gameOver.shareButton);
            SwitchButtonState.Deactivate(gameOver.shareBestButton);
            SwitchButtonState.Deactivate(gameOver.achievementButton);
            SwitchButtonState.Deactivate(controller.hud.MenuButton);
            FreeCoinsDisplay.Instance.Hide();
            PiggyBankManager.HideMenuButton();
            // Hidden only when visible, so Hide is not called on a button that is already off.
            if (TimedOfferManager.Instance.Button.Visible)
            {
                TimedOfferManager.Instance.Button.Hide();
            }
        }

        /// <summary>
        /// The score frame slides from its hidden spot above the screen to its place.
        /// </summary>
        public static void ShowScore(GameplayUI controller)
        {
            RectTransform frame = controller.hud.scoreFrame;
            // Activated before the tween starts, so the frame can be seen while it moves.
            frame.gameObject.SetActiveCustom(true);
            // Tweens anchoredPosition to zero over UISettings.moveUITime. Starting from
            // HUD.Initialize's (0, 380), that is a 380-unit drop, and the out-back ease overshoots
            // zero before it settles.
            LeanTween.move(frame, Vector3.zero, GameSettings.Instance.UISettings.moveUITime).setEaseOutBack();
        }
    }
}
