/*
 * Holds localized game texts. GameText keeps one string per supported language and returns the one
 * for LocaleManager.lanaguage. GameTextData is an asset grouping fonts with texts for general UI,
 * challenges, power-ups and platform messages. Its Instance loads the asset from Resources on
 * first use and caches it.
 */
using UnityEngine;

namespace HyperCasual.Locale
{
    [System.Serializable]
    public class GameText
    {
        public string id;
        public string English;
        public string Japanese;
        public string Korean;

        /// <summary>
        /// Uses the English text as id and leaves the other languages empty, so GetCurrent returns
        /// an empty string for Japanese or Korean.
        /// </summary>
        public static GameText FromEnglish(string english)
        {
            return new GameText
            {
                id = english,
                English = english,
                Japanese = string.Empty,
                Korean = string.Empty
            };
        }
        
        /// <summary>
        /// Korean and Japanese return their own fields; every other language falls back to English.
        /// </summary>
        public string GetCurrent()
        {
            if (LocaleManager.lanaguage == LanguageType.Korean)
            {
                return Korean;
            }
            else if (LocaleManager.lanaguage == LanguageType.Japanese)
            {
                return Japanese;
            }
            return English;
        }
    }

    [System.Serializable]
    public class ChallengeText
    {
        public string id;
        public GameText text;
    }

    public class GameTextData : ScriptableObject
    {
        [Header("Fonts")]
        public Font englishFont;
        public Font koreanFont;
        public Font chineseFont;

        [Header("General")]
        public GameText freeCoinsMask;

        public GameText scoreMask;
        public GameText trialMask;
        public GameText lastTrialLeft;

        [Header("Challenges")]
        public System.Collections.Generic.List<GameText> genericTexts = new System.Collections.Generic.List<GameText>();

        public System.Collections.Generic.List<GameText> challengeDescriptinos = new System.Collections.Generic.List<GameText>();
        public System.Collections.Generic.List<GameText> challengeParameters = new System.Collections.Generic.List<GameText>();

        [Header("Powerups")]
        public GameText enlargePowerUp;

        public GameText shrinkPowerUp;
        public GameText fridgePowerUp;
        public GameText bunPowerUp;

        [Header("For Psdk")]
        public GameText unavailable;

        public GameText iosRestorePurchase;
        public GameText iosSocialError;

        public GameText androidSocialLeaderboardError;
        public GameText androidSocialAchievementsError;
        public GameText androidSocialLogOut;
        public GameText rvError;

        public GameText googlePlaySignIn;
        public GameText googlePlaySignOut;

        public GameText loginLeaderboards;

        public GameText offerTimeMask;

        public static GameTextData Instance => GetInstance();

        private static GameTextData _instance;
        /// <summary>
        /// Resources.Load returns null when the asset is absent, so the cache stays empty and each
        /// access tries again.
        /// </summary>
        private static GameTextData GetInstance()
        {
            if (_instance != null)
                return _instance;
            
            return _instance = Resources.Load<GameTextData>("Data/GameTextData");
        }
    }
}
