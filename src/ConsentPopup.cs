/*
 * Shows a consent popup when PSDKManager raises its consent-form event. It stores the player's
 * choice with the consent service, PA on accept or NPA on decline, and then hides the popup.
 */
using UnityEngine;
using SausageRun;

public class ConsentPopup : MonoBehaviour
{
	public GameObject popupObj;

	void Awake()
	{
		PSDKManager.Instance.OnShowConsentForm += OnShowForm;
	}

	void Start () 
	{
		
	}
	
	void OnShowForm () 
	{
		popupObj.SetActiveCustom(true);

        Debug.LogError("Rowan popup setactive");
	}

	void HideForm()
    {
        Debug.LogError("Rowan hide pop");

		popupObj.SetActiveCustom(false);
	}

	public void OnClickAccept()
	{
		Debug.LogError("Rowan consentAccepted");

		TabTale.Plugins.PSDK.PSDKMgr.Instance.GetConsentService().SetConsent(TabTale.Plugins.PSDK.ConsentType.PA);
		// The popup is hidden only after the choice has been stored.
		HideForm();
	}
	
	public void OnClickDecline()
	{
		Debug.LogError("Rowan consentDeclined");

		TabTale.Plugins.PSDK.PSDKMgr.Instance.GetConsentService().SetConsent(TabTale.Plugins.PSDK.ConsentType.NPA);

		HideForm();
	}
}
