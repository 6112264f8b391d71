/*
 * Raises static events when this object is enabled or disabled. The events start with empty
 * handlers, so Invoke works with no subscribers.
 */
using System;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HyperCasual.PsdkSupport
{
    public class NativeCampaignBG : MonoBehaviour
    {
        public static event Action EnableEvent = delegate { return; };
        public static event Action DisableEvent = delegate { return; };

        private void OnEnable()
        {
            EnableEvent.Invoke();
        }

        private void OnDisable()
        {
            DisableEvent.Invoke();
        }
    }
}
