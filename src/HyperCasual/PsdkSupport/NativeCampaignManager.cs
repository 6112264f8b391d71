/*
 * Shows a PSDK native campaign at location while a NativeCampaignBG is enabled, and hides it when
 * that background is disabled. It subscribes to the static events in Awake and unsubscribes in
 * OnDestroy. Enabling starts a coroutine that retries ShowLocation every half second until the
 * campaign reports it is shown. videoFrame is active only while the last attempt succeeded. The
 * PSDK manager is cached lazily and looked up again while it is still null.
 */
using HyperCasual.PsdkSupport;
using System.Collections;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.Events;

namespace HyperCasual.PsdkSupport
{
    public class NativeCampaignManager : MonoBehaviour
    {
        public Camera guiCamera;
        public GameObject videoFrame;
        public RectTransform videoRect;

        public string location = "homeScreen";

        private PSDKMgr psdk = null;

        private void Awake()
        {
            NativeCampaignBG.EnableEvent += NativeCampaignBgOnEnableEvent;
            NativeCampaignBG.DisableEvent += NativeCampaignBgOnDisableEvent;
        }

        private void OnDestroy()
        {
            NativeCampaignBG.EnableEvent -= NativeCampaignBgOnEnableEvent;
            NativeCampaignBG.DisableEvent -= NativeCampaignBgOnDisableEvent;
        }

        private void NativeCampaignBgOnDisableEvent()
        {
            if (psdk == null)
            {
                psdk = PSDKMgr.Instance;
            }

            // Stops any pending retry first, so the coroutine cannot show the location again after
            // it has been hidden.
            StopAllCoroutines();
            if (psdk != null && psdk.GetNativeCampaign() != null)
            {
                psdk.GetNativeCampaign().HideLocation(location);
            }
        }

        private void NativeCampaignBgOnEnableEvent()
        {
            StartCoroutine(CheckNativeCampaignCoro());
        }

        private IEnumerator CheckNativeCampaignCoro()
        {
            // There is no attempt limit. It keeps polling until a show succeeds, or until
            // coroutines stop because of a disable or destroy.
            while (!ShowLocation())
            {
                yield return new WaitForSeconds(0.5f);
            }
        }

        private bool ShowLocation()
        {
            var result = false;

            if (psdk == null)
            {
                psdk = PSDKMgr.Instance;
            }

            if (psdk != null && PSDKMgr.Instance.GetNativeCampaign() != null)
            {
                result = psdk.GetNativeCampaign().ShowLocation(location, videoRect, guiCamera);
            }

            // videoFrame is hidden on each failed attempt.
            videoFrame.SetActive(result);
            return result;
        }
    }
}
