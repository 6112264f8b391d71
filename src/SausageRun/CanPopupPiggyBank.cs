/*
 * Decides whether the piggy bank popup may appear: never while its power-up is enabled or while
 * offline, and only on one specific run day.
 */
namespace SausageRun
{
    public static class CanPopupPiggyBank
    {
        public static bool Perform()
        {
            var piggyBankManager = PiggyBankManager.Instance;
            if (piggyBankManager.PowerUpEnabled)
            {
                return false;
            }
            if(!InternetManager.Instance.IsConnected)
            {
                return false;
            }

            // A timed offer shown this session or still active moves the popup from day 3 to day
            // 4.
            var day = CheckDelayForOffer() ? 4 : 3;
            return GameStatistics.GetCurrentDayRun() == day;
        }

        private static bool CheckDelayForOffer()
        {
            var timedOffer = TimedOfferManager.Instance;
            return timedOffer.OfferShownTimedInSession || timedOffer.HasActiveOffer;
        }
    }
}
