/*
 * Shows and hides the piggy bank popup. While it is open it stays registered with
 * BackButtonService, so a back press closes it.
 */
using UnityEngine;

namespace SausageRun.Popups
{
    /// <summary>
    /// Offers the piggy bank power-up; its buy button calls Manager.Purchase.
    /// </summary>
    public class PiggyBankPopup : MonoBehaviour, IBackButtonHandler
    {
        public PiggyBankManager Manager;

        public void Show()
        {
            gameObject.SetActiveCustom(true);
            BackButtonService.Register(this);
        }

        public void Hide()
        {
            // This guard keeps Unregister from running when the popup was never shown or is
            // already closed.
            if (!gameObject.activeSelf)
            {
                return;
            }
            BackButtonService.Unregister(this);
            gameObject.SetActiveCustom(false);
        }

        public bool HandleBackButton()
        {
            Hide();
            return true;
        }
    }
}
