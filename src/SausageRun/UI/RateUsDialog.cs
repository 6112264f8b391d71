using UnityEngine;

namespace SausageRun.UI
{
    /// <summary>
    /// Asks for a store rating. Rating opens the store page and stops the prompts; closing asks
    /// again later.
    /// </summary>
    public class RateUsDialog : BaseWindow
    {
        public string storeUrl;

        public bool Showing
        {
            get { return Visible; }
        }

        public void rate()
        {
            UserState.showRateUs = false;
            Application.OpenURL(storeUrl);
            closeWindow();
        }
    }
}
