/*
 * Sets the Image on this GameObject to the sprite assigned for the current language, with any
 * language other than Japanese or Korean using English. LocaleManager calls Init for each entry in
 * its dynamicSprites list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.Locale
{
    public class LocaleSpriteDynamic : MonoBehaviour
    {
        public Sprite English;
        public Sprite Japanese;
        public Sprite Korean;

        public void Init()
        {
            var image = GetComponent<Image>();

            if(LocaleManager.lanaguage == LanguageType.Japanese)
            {
                image.sprite = Japanese;
            }
            else if(LocaleManager.lanaguage == LanguageType.Korean)
            {
                image.sprite = Korean;
            }
            else
            {
                image.sprite = English;
            }
        }
    }
}
