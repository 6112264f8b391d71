// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): native campaigns, which keep the locations on show.
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// A campaign is available at every location; showing one marks it on show until it is hidden.
    /// </summary>
    public class PsdkNativeCampaign
    {
        private readonly HashSet<string> shown = new HashSet<string>();

        public bool IsShown(string location)
        {
            return shown.Contains(location);
        }

        public bool Show(string location)
        {
            shown.Add(location);
            return true;
        }

        public bool ShowLocation(string location, RectTransform frame, Camera camera)
        {
            return Show(location);
        }

        public void HideLocation(string location)
        {
            shown.Remove(location);
        }
    }
}
