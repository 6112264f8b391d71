/*
 * Keeps a canvas group hidden until the native campaign reports a successful show on the
 * "homeScreen" placement, and does nothing when PSDKManager.noAds is set. isActive is static, so
 * all instances share it, and Toggle changes visibility only after a show has succeeded.
 */
using System.Collections;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace SausageRun.Scripts.UI
{
    public class NativeCampaignDisplay : MonoBehaviour, ITogglable
    {
        private CanvasGroup cg;
        private static bool isActive = false;

        private void Awake()
        {
            cg = GetComponent<CanvasGroup>();
            ToggleView(false);

    	    isActive = false;
        }

        void ToggleView(bool toggle)
        {
            // Cancelling tweens on this object stops a running tween from overwriting the values
            // set here.
            LeanTween.cancel(this.gameObject);

	    if(!toggle)
	    {
      		cg.alpha = 0f;
	    }
	    else
	    {
	        cg.alpha = 1f;
	    }
            cg.interactable = toggle;
            cg.blocksRaycasts = toggle;
        }

        void OnEnable()
        { 
            ToggleView(false);  
            if(PSDKManager.noAds) return;
            StartCoroutine(ShowNativeCampaignCoro());
        }

        IEnumerator ShowNativeCampaignCoro()
        { 
            // Show is called one frame after enabling, and the view is updated one frame after
            // that.
            yield return null;
            isActive = PSDKMgr.Instance.GetNativeCampaign().Show("homeScreen");
            yield return null;
            ToggleView(isActive);
        }

        void OnDisable()
        { 
            // Disabling stops a pending show, so the view stays hidden.
            StopAllCoroutines(); 
        }

        public void Toggle(bool toggle)
        {
            if (isActive)
            {
                ToggleView(toggle);
            }
        }
    }
}
