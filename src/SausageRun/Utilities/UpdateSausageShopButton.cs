/*
 * Sets the sausage shop button animation to highlight or reset, based on the sausage shop check.
 */
using Assets.Project.Scripts.Utils;
using UnityEngine;

namespace SausageRun.Utilities
{
    public static class UpdateSausageShopButton
    {
        public static void Perform()
        {
            var gameplayUI = GameplayUI.Instance;
            var menu = gameplayUI.mainMenu;
            var animator = menu.SausageShopButtonAnimator;

            if (CheckShopHighlight.ForSausages())
            {
                // Both triggers are cleared first so only the new one can fire.
                animator.ResetTrigger(StringHelper.highlight);
                animator.ResetTrigger(StringHelper.reset);
                gameplayUI.setTrigger(animator, StringHelper.highlight);
                // The highlight is logged with the same analytics call the skin shop button uses.
                LogAnalytics.Skins_shop_highlight();
            }
            else
            {
                animator.ResetTrigger(StringHelper.highlight);
                animator.ResetTrigger(StringHelper.reset);
                gameplayUI.setTrigger(animator, StringHelper.reset);
            }
        }
    }
}
