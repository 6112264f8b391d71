/*
 * Stores one piece of text in English, Japanese and Korean, and returns the version for a
 * requested language. GetCurrent reads the language from the GameplayUI singleton, so that
 * instance has to exist when it is called.
 */
using System;
using SausageRun;
using UnityEngine;
using LanguageType = HyperCasual.Locale.LanguageType;

namespace SausageRun.Data
{
    [Serializable]
    public class GameText
    {
        public string English;
        public string Japanese;
        public string Korean;

        /// <summary>
        /// Japanese and Korean are set to empty strings, so Get returns empty text for those
        /// languages and does not fall back to English.
        /// </summary>
        public static GameText FromEnglish(string english)
        {
            return new GameText
            {
                English = english,
                Japanese = string.Empty,
                Korean = string.Empty
            };
        }

        public string GetCurrent()
        {
            return Get(Singleton<GameplayUI>.Instance.Language);
        }

        public string Get(LanguageType language)
        {
            switch (language)
            {
                case LanguageType.English: return English;
                case LanguageType.Japanese: return Japanese;
                case LanguageType.Korean: return Korean;
            }
            throw new NotImplementedException("unknown language requested for game text::" + language);
        }
    }
}
