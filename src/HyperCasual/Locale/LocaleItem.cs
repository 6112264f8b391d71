using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual.Locale
{
    /// <summary>
    /// A Text shown in the current language: Init translates textId through LocaleManager, and
    /// SetText shows a text already in that language.
    /// </summary>
    public class LocaleItem : MonoBehaviour
    {
        public string textId;
        public Text text;

        public void Init()
        {
            if (!string.IsNullOrEmpty(textId))
            {
                text.text = LocaleManager.Instance.Translate(textId);
            }
        }

        /// <summary>
        /// The id is dropped so a later Init keeps the text given here.
        /// </summary>
        public void SetText(string value)
        {
            textId = string.Empty;
            text.text = value;
        }
    }
}
