/*
 * Sets the main menu's skin shop button animation to highlight or reset. It highlights when the
 * skin check or the achievement marker reports something. Highlighting is also logged to
 * analytics.
 */
using SausageRun;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Project.Scripts.Utils
{
    public static class UpdateSkinShopButton
    {
        public static void Perform()
        {
            var gameplayUI = GameplayUI.Instance;
            var menu = gameplayUI.mainMenu;
            // Both checks run before the condition, so the achievement marker's Activate is called
            // every time, even when the skin highlight alone would decide.
            var isAchievementItem = ShopAchievementMarker.Activate(menu);
            var isSkinHighlight = CheckShopHighlight.ForSkins();

            if (isSkinHighlight || isAchievementItem)
            {
                // Animator triggers stay set until consumed, so both are cleared before one is
                // set; otherwise a stale trigger could fire on a later transition.
                menu.SkinShopButtonAnimator.ResetTrigger(StringHelper.highlight);
                menu.SkinShopButtonAnimator.ResetTrigger(StringHelper.reset);
                gameplayUI.setTrigger(menu.SkinShopButtonAnimator, StringHelper.highlight);
                LogAnalytics.Skins_shop_highlight();
            }
            else
            {
                menu.SkinShopButtonAnimator.ResetTrigger(StringHelper.highlight);
                menu.SkinShopButtonAnimator.ResetTrigger(StringHelper.reset);
                gameplayUI.setTrigger(menu.SkinShopButtonAnimator, StringHelper.reset);
            }
        }
    }
}
