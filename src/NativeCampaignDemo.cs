/*
 * Demo handlers that show and hide a PSDK native campaign at locationName. The campaign is placed
 * over the scene object named NativeCampaignImage, found once at Start, and uses the main camera.
 */
using TabTale.Plugins.PSDK;
using UnityEngine;

public class NativeCampaignDemo : MonoBehaviour {

    private RectTransform _nativeCampaignRt = null;
    public string locationName = "coverPage";

    private void Start() {
        _nativeCampaignRt = GameObject.Find("NativeCampaignImage").GetComponent<RectTransform>();        
    }

    public void OnClickShow() {
        PSDKMgr.Instance.GetNativeCampaign().ShowLocation(locationName, _nativeCampaignRt, Camera.main);
    }

    public void OnClickHide() {
        PSDKMgr.Instance.GetNativeCampaign().HideLocation(locationName);
    }
}
