/*
 * A debug-only button that steps through the languages on each click. Initialize hides the button
 * outside debug builds and returns before wiring the click handler, so release builds never hook
 * it up. Each click forces the next language into LocaleManager, re-toggles the per-language text
 * under GameplayUI, relabels the button and tells ChallengeManager.
 */
using HyperCasual.Challenges;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.Locale
{
    public class DebugLanguageButton : MonoBehaviour
    {
        public void Initialize()
        {      
            gameObject.SetActiveCustom(Debug.isDebugBuild);
            if (!gameObject.activeSelf)
            {
                return;
            }
            GetComponent<Button>().onClick.AddListener(HandleClick);
            GetComponent<Button>().GetComponentInChildren<Text>(true).text = LocaleManager.lanaguage.ToString();
        }

        private void HandleClick()
        {
            var nextLanguage = FindNextLanguage();

            // Updates the static language and re-inits registered locale items and sprites before
            // the TextDisplay objects are toggled below.
            Singleton<LocaleManager>.Instance.DebugForceLanguage(nextLanguage);

            Singleton<GameplayUI>.Instance.GetComponent<LanguageManager>().ActivateLanguage();

            GetComponent<Button>().GetComponentInChildren<Text>(true).text = nextLanguage.ToString();

            Singleton<ChallengeManager>.Instance.DebugChangeLanguage();
        }

        private LanguageType FindNextLanguage()
        {
            var enumValues = Enum.GetValues(typeof(LanguageType));
            var enumList = new List<LanguageType>();

            foreach (var item in enumValues)
            {
                enumList.Add((LanguageType)item);
            }

            // The enum value is used as a list index, which works because LanguageType values run
            // 0, 1, 2 with no gaps.
            var currentIndex = (int)LocaleManager.lanaguage;

            // Wraps around at the end: from Korean (2), (2 + 1) % 3 = 0 gives English.
            var nextIndex = (currentIndex + 1) % enumList.Count;

            return enumList[nextIndex];
        }
    }
}
