/*
 * Holds the active language in a static field, detects it once from the device system language,
 * and looks up translated strings by id in three tables of GameTextData. LocaleItems passed to
 * Register are initialized at once and again, together with dynamicSprites, each time SetLanguage
 * runs: at Start and after DebugForceLanguage. LocaleSpriteDynamic, LanguageManager and the debug
 * button read the same static field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace HyperCasual.Locale
{
    public class LocaleManager : Singleton<LocaleManager>
    {
        /// <summary>
        /// Static, so other components read it without an instance. Until Initialize runs it holds
        /// the enum default, English (0).
        /// </summary>
        public static LanguageType lanaguage;

        public GameTextData data;

        [Header("Fonts")]
        public Font englishFont;
        public Font koreanFont;
        public Font japaneseFont;

        private bool isInitialized = false;

        [Header("Local items")]
        private List<LocaleItem> items = new List<LocaleItem>();
        public List<LocaleSpriteDynamic> dynamicSprites = new List<LocaleSpriteDynamic>();
        public void Initialize()
        {
            // The guard stops a second call from overwriting the language with the system language
            // again, such as one forced for debugging.
            if(isInitialized)
            {
                return;
            }

            // Any system language other than Japanese or Korean falls back to English.
            if(Application.systemLanguage == SystemLanguage.Japanese)
            {
                 lanaguage = LanguageType.Japanese;
            }
             else if(Application.systemLanguage == SystemLanguage.Korean)
            {
                lanaguage = LanguageType.Korean;
            }
            else
            {
                lanaguage = LanguageType.English;
            }
            isInitialized = true;
        }

        public void Register(LocaleItem item)
        {
            items.Add(item);
            // Init runs at registration, so an item registered after Start still shows the current
            // language.
            item.Init();
        }

        public void Start()
        {
            SetLanguage();
        }

        public void SetLanguage()
        {
            foreach (var item in items)
            {
                item.Init();
            }
            foreach (var item in dynamicSprites)
            {
                item.Init();
            }
        }

        /// <summary>
        /// Linear scan of genericTexts; the first entry with a matching id wins. An empty id, or an
        /// id with no entry, yields an empty string. For example, with the language set to Korean,
        /// a matching entry returns its Korean field.
        /// </summary>
        public string Translate(string textId)
        {
            if (textId == string.Empty)
            {
                return string.Empty;
            }
            foreach (var item in data.genericTexts)
            {
                if (item.id != textId)
                {
                    continue;
                }
                if (lanaguage == LanguageType.Japanese) return item.Japanese;
                if (lanaguage == LanguageType.Korean) return item.Korean;
                return item.English;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as Translate, over the challengeDescriptinos table.
        /// </summary>
        public string TranslateChallengeDescription(string textId)
        {
            if (textId == string.Empty)
            {
                return string.Empty;
            }
            foreach (var item in data.challengeDescriptinos)
            {
                if (item.id != textId)
                {
                    continue;
                }
                if (lanaguage == LanguageType.Japanese) return item.Japanese;
                if (lanaguage == LanguageType.Korean) return item.Korean;
                return item.English;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same lookup as Translate, over the challengeParameters table.
        /// </summary>
        public string TranslateChallengeParameter(string textId)
        {
            if (textId == string.Empty)
            {
                return string.Empty;
            }
            foreach (var item in data.challengeParameters)
            {
                if (item.id != textId)
                {
                    continue;
                }
                if (lanaguage == LanguageType.Japanese) return item.Japanese;
                if (lanaguage == LanguageType.Korean) return item.Korean;
                return item.English;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only re-inits registered items and dynamic sprites. Toggling TextDisplay objects is left
        /// to the caller, as DebugLanguageButton does through LanguageManager.
        /// </summary>
        public void DebugForceLanguage(LanguageType debugLanguage)
        {
            lanaguage = debugLanguage;
            SetLanguage();
        }
    }
}
