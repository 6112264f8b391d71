/*
 * Reports UI interactions to LogDNA.uiInteraction. In Awake it subscribes to a Button click and a
 * Toggle value change on the same object, whichever exist. Each event sends Location together with
 * a name.
 */
using UnityEngine;
using UnityEngine.UI;



namespace SausageRun.Runtime
{
    public class DeltaUIEvent : MonoBehaviour
    {
        public string Name;
        public string Location;

        public void Awake()
        {
            RegisterToButton();
            RegisterToToggle();
        }

        private void RegisterToToggle()
        {
            Toggle toggle = this.GetComponent<Toggle>();
            if (toggle != null)
            {
                // The toggle's new value is discarded, so switching on and switching off log the
                // same event.
                toggle.onValueChanged.AddListener((value) =>
                {
                    this.SendEvent();
                });
            }
        }

        private void RegisterToButton()
        {
            Button button = this.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(this.SendEvent);
            }
        }

        private void SendEvent()
        {
            // A null or empty Name falls back to the GameObject's name.
            string name = string.IsNullOrEmpty(Name) ? this.name: Name;
            //Send gene event based on current button name and location
            LogDNA.uiInteraction(Location, name);
        }
    }

}
