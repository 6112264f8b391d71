/*
 * Holds a set of GameText entries in a ScriptableObject asset and exposes it through a lazily
 * loaded static Instance. The first access loads the asset from Resources, and later accesses
 * return the cached object.
 */
using UnityEngine;

namespace SausageRun.Data
{
    public class GameTextData : ScriptableObject
    {
        private static GameTextData _instance;
        public static GameTextData Instance
        {
            get
            {
                return GetInstance();
            }
        }

        public GameText freeCoinsMask;
        public GameText scoreMask;
        public GameText trialMask;
        public GameText lastTrialLeft;

        public GameText enlargePowerUp;
        public GameText shrinkPowerUp;
        public GameText fridgePowerUp;
        public GameText bunPowerUp;
        public GameText unavailable;
        public GameText iosRestorePurchase;
        public GameText iosSocialError;
        public GameText iosSocialErrorAchievements;
        public GameText androidSocialLeaderboardError;
        public GameText androidSocialAchievementsError;
        public GameText androidSocialLogOut;
        public GameText rvError;

        public GameText airplaneModeError;
        public GameText noConnectionErrorText;
        public GameText noConnectionErrorTitle;

        public GameText settingsBtnText;
        public GameText tryAgainButtonText;
        public GameText okButtonText;
        public GameText getFreeCoinsText;
        public GameText getNewSkinRewardText;
        public GameText comeBackGiftText;

        public GameText googlePlaySignIn;
        public GameText googlePlaySignOut;
        public GameText loginLeaderboards;

        public GameText offerTimeMask;

        /// <summary>
        /// Returns the cached asset when there is one; otherwise it loads the asset from Resources
        /// at Data/GameTextData. If the load yields null, nothing is cached, so each later access
        /// tries the load again.
        /// </summary>
        private static GameTextData GetInstance()
        {
            // Unity's overloaded != treats a destroyed asset as null, so a destroyed asset is
            // reloaded rather than returned.
            if (_instance != null)
                return _instance;

            _instance = Resources.Load<GameTextData>("Data/GameTextData");

            return _instance;
        }
    }
}
