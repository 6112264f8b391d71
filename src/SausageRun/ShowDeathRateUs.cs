namespace SausageRun
{
    public static class ShowDeathRateUs
    {
        /// <summary>
        /// Deaths between two prompts, the count UserState starts with.
        /// </summary>
        private const int DeathsBetweenPrompts = 12;

        public static bool HadPopups;

        /// <summary>
        /// Counts rateUsCount down at the end of each run while the player has not rated; at 0 the dialog
        /// opens and the count starts over.
        /// </summary>
        public static void Perform(GameplayUI controller)
        {
            HadPopups = false;
            if (!UserState.showRateUs)
            {
                return;
            }
            UserState.rateUsCount--;
            if (UserState.rateUsCount > 0)
            {
                return;
            }
            UserState.rateUsCount = DeathsBetweenPrompts;
            controller.ui.rateUsDialog.openWindow();
            HadPopups = true;
        }
    }
}
