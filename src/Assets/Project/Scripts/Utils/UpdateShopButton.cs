
/*
 * Sets the main menu's equip button animation from two checks, an achievement marker and the
 * standard shop highlight, firing the highlight trigger and logging analytics if either holds,
 * otherwise the reset trigger.
 */
namespace Assets.Project.Scripts.Utils
{
    public static class UpdateShopButton
    {
        /// <summary>
        /// Both checks run on every call before the branch, so the marker activation happens even
        /// when the standard highlight already applies.
        /// </summary>
        public static void Perform(GameplayUI controller)
        {
            var mainMenu = controller.mainMenu;

            // Achievement shop marker
            var isAchievementItem = ShopAchievementMarker.Activate(mainMenu);

            // Standard shop highlight behaviour
            bool needHighlight = CheckShopHighlight.Perform();

            if (needHighlight || isAchievementItem) // Activate highlight or marker animation
            {
                // Clearing both triggers first keeps a trigger still pending from an earlier call
                // from firing alongside the newly chosen one.
                mainMenu.equipButtonAnimator.ResetTrigger(StringHelper.highlight);
                mainMenu.equipButtonAnimator.ResetTrigger(StringHelper.reset);
                controller.setTrigger(mainMenu.equipButtonAnimator, StringHelper.highlight);

                LogAnalytics.Skins_shop_highlight();
            }
            else
            {
                mainMenu.equipButtonAnimator.ResetTrigger(StringHelper.highlight);
                mainMenu.equipButtonAnimator.ResetTrigger(StringHelper.reset);
                controller.setTrigger(mainMenu.equipButtonAnimator, StringHelper.reset);
            }
        }
    }
}
