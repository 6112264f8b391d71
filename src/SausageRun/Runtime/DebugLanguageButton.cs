/*
 * Cycles the game language from a button that is active only in debug builds. Each click advances
 * GameplayUI.Instance.Language to the next enum value, activates it through LanguageManager and
 * shows its name on the label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SausageRun.Data;
using LanguageType = HyperCasual.Locale.LanguageType;

namespace SausageRun.Runtime
{
    public class DebugLanguageButton : MonoBehaviour
    {
        public void Initialize()
        {
            this.gameObject.SetActiveCustom(Debug.isDebugBuild);

            // In non-debug builds the object has just been deactivated, so no listener is added.
            if (!this.gameObject.activeSelf)
                return;

            GetComponent<Button>().onClick.AddListener(HandleClick);
            GetComponent<Button>().GetComponentInChildren<Text>(true).text = GameplayUI.Instance.Language.ToString();
        }

        private void HandleClick()
        {
            var next = FindNextLanguage();
            GameplayUI.Instance.Language = next;
            GameplayUI.Instance.GetComponent<LanguageManager>().ActivateLanguage(next);

            GetComponent<Button>().GetComponentInChildren<Text>(true).text = next.ToString();
        }

        private LanguageType FindNextLanguage()
        {
            var values = Enum.GetValues(typeof(LanguageType));
            var available = new List<LanguageType>();

            foreach (var item in values)
            {
                available.Add((LanguageType)item);
            }

            // Uses the current value's integer as a list index, which assumes enum values run from
            // 0 to N-1. The modulo wraps around: with 3 values, 2 moves to 0.
            var cur = (int)GameplayUI.Instance.Language;
            var next = ((cur + 1) % available.Count);
            return available[next];
        }
    }
}
