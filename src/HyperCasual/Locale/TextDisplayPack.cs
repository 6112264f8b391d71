/*
 * Writes text into whichever TextDisplay child is currently active. This relies on only the
 * current language's child having been activated, as LanguageManager does.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.Locale
{
    public class TextDisplayPack : MonoBehaviour
    {
        public void Set(string text)
        {
            GetCurrent().text = text;
        }

        public Text GetCurrent()
        {
            // GetComponentInChildren skips inactive objects by default, so this returns the first
            // active TextDisplay's Text.
            return GetComponentInChildren<TextDisplay>().Text;
        }
    }

    public static class TextDisplayPackExtensions
    {
        /// <summary>
        /// A null pack is ignored rather than dereferenced.
        /// </summary>
        public static void SetText(this TextDisplayPack display, string text)
        {
            if (display != null)
            {
                display.Set(text);
            }
        }

        public static void Set(this TextDisplayPack display, GameText text)
        {
            if (display != null)
            {
                display.Set(text.GetCurrent());
            }
        }

        /// <summary>
        /// Includes inactive children, so every language variant takes the color, not just the
        /// visible one.
        /// </summary>
        public static void SetColor(this TextDisplayPack display, Color value)
        {
            foreach (var textDisplay in display.GetComponentsInChildren<TextDisplay>(true).ToList())
            {
                textDisplay.Text.color = value;
            }
        }
    }
}
