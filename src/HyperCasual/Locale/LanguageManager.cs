using System.Collections.Generic;
using UnityEngine;

namespace HyperCasual.Locale
{
    /// <summary>
    /// Used for disabling GameObject inside a group of roots by Language enumerator
    /// 1.Add LanguageManager to component you want to set a language
    /// 2.Add children GameObjects to RootList, they will be managed as well
    /// 3.Add TextDisplay to any Gameobject in root/roots you want to display and select a language from enum
    /// 4.Set Translated text component to be assigned
    /// </summary>
    public class LanguageManager : MonoBehaviour
    {
        public List<LocaleSpriteDynamic> SpriteList;

        public List<GameObject> RootList;

        public void ActivateLanguage()
        {
            // Its own hierarchy is handled first, then each extra root. A display reached twice
            // gets the same result both times.
            ActivateInRoot(gameObject);
            foreach (var root in RootList)
            {
                ActivateInRoot(root);
            }
        }

        private static void ActivateInRoot(GameObject root)
        {
            // Inactive objects are included because displays for other languages are deactivated;
            // without this, switching back could never reactivate them.
            TextDisplay[] textDisplays = root.GetComponentsInChildren<TextDisplay>(true);
            foreach (var textDisplay in textDisplays)
            {
                bool isActive = textDisplay.Language == LocaleManager.lanaguage;
                textDisplay.gameObject.SetActiveCustom(isActive);
                // Both the GameObject and its Text are toggled.
                textDisplay.Text.enabled = isActive;
            }
        }
    }
}
