/*
 * Only tags its GameObject with one language value.
 */
using UnityEngine;

namespace HyperCasual.Locale
{
    public class LocaleLanguage : MonoBehaviour
    {
        public LanguageType language;
    }
}
