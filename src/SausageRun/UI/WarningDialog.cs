using UnityEngine.UI;

namespace SausageRun.UI
{
    /// <summary>
    /// A message with an OK button.
    /// </summary>
    public class WarningDialog : BaseWindow
    {
        public Text message;

        public void show(string text)
        {
            message.text = text;
            openWindow();
        }
    }
}
