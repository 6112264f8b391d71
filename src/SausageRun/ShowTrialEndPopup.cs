namespace SausageRun
{
    public static class ShowTrialEndPopup
    {
        /// <summary>
        /// Ends a trial run: the player wears the skin worn before again, and the trial skin is
        /// offered for coins unless it is owned by now.
        /// </summary>
        public static void Perform(GameplayUI controller)
        {
            SkinType trial = ItemManager.TrialSkin;
            if (trial == SkinType.None)
            {
                return;
            }
            ItemManager.lastTrialSkin = trial;
            ItemManager.TrialSkin = SkinType.None;
            ItemManager.CurrentSkinType = ItemManager.LastSkinType;
            Player.Instance.Reload();
            if (!ItemManager.isAvailable(trial))
            {
                controller.ui.trialOverDialog.open(trial);
            }
        }
    }
}
