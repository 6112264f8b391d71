namespace SausageRun
{
    public static class ShowDeathCoinRV
    {
        /// <summary>
        /// The free coins video button shows once per run, while online and a video is ready.
        /// </summary>
        public static void Perform(GameplayUI controller)
        {
            var button = controller.gameOver.rewardVideoButton;
            if (!Player.Instance.usedRewardCoins && InternetManager.Instance.IsConnected && PSDKManager.Instance.IsRewardVideoReady())
            {
                SwitchButtonState.Activate(button);
                LogDNA.rvCoinsGameOver(RVType.Impression);
            }
            else
            {
                SwitchButtonState.Deactivate(button);
            }
        }
    }
}
