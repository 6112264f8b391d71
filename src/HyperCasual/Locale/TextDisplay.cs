/*
 * Pairs a Text component with the language it is shown for.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.Locale
{
    public class TextDisplay : MonoBehaviour
    {
        public LanguageType Language;
        public Text Text;
    }
}
