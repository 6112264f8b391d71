/*
 * Registers with BackButtonService while enabled; a back press hides this menu object and reports
 * the press as handled.
 */
using UnityEngine;

namespace SausageRun.PopUps
{
    public class MainMenuDisplay : MonoBehaviour, IBackButtonHandler
    {
        private void OnEnable()
        {
            BackButtonService.Register(this);
        }
     
        private void OnDisable()
        {
            BackButtonService.Unregister(this);
        }
        
        public bool HandleBackButton()
        {
            gameObject.SetActive(false);
            return true;
        }
    }
}
