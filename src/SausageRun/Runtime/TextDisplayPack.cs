/*
 * Shows localized UI content by language: SpriteDisplay puts the sprite assigned to a given
 * language into an Image, and TextDisplayPack writes strings into whichever TextDisplay child is
 * active. The extension methods add setters that skip a null pack and a color setter that reaches
 * every child.
 */
namespace SausageRun.Runtime
{
    #region

    using System.Linq;
    using Data;
    using SausageRun;
    using UnityEngine;
    using UnityEngine.UI;
    using LanguageType = HyperCasual.Locale.LanguageType;

    #endregion

    [System.Serializable]
    public class SpriteDisplay
    {
        public Image Container;
        public Sprite English;
        public Sprite Japanese;
        public Sprite Korean;

        public void Update(LanguageType language)
        {
            // Assigns whatever SelectSprite returns, so a field left unassigned leaves the image
            // with no sprite instead of failing.
            Container.sprite = SelectSprite(language);
        }

        private Sprite SelectSprite(LanguageType language)
        {
            switch (language)
            {
                case LanguageType.English:
                    return English;

                case LanguageType.Japanese:
                    return Japanese;

                case LanguageType.Korean:
                    return Korean;
            }

            // Any language other than these three ends here, and Container.sprite keeps its
            // previous sprite.
            throw new System.NotImplementedException("unknown language sprite requested");
        }
    }

    /// <summary>
    /// Marks one language variant's Text inside a pack; TextDisplayPack only reads Text and never
    /// compares Language.
    /// </summary>
    public class TextDisplay : MonoBehaviour
    {
        public LanguageType Language;
        public Text Text;
    }

    public class TextDisplayPack : MonoBehaviour
    {
        public void Set(string text)
        {
            GetCurrent().text = text;
        }

        public Text GetCurrent()
        {
            // Takes the first TextDisplay child LanguageManager left active, regardless of its
            // Language field, also while the pack itself is hidden; with none, reading Text throws.
            return GetComponentsInChildren<TextDisplay>(true).FirstOrDefault(display => display.gameObject.activeSelf).Text;
        }
    }

    public static class TextDisplayPackExtensions
    {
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
        /// Includes inactive children because of the true argument, so a variant switched on later
        /// already has the color, while Set writes only to the active one.
        /// </summary>
        public static void SetColor(this TextDisplayPack display, Color value)
        {
            foreach (var component in display.GetComponentsInChildren<TextDisplay>(true))
            {
                component.Text.color = value;
            }
        }
    }
}
