/*
 * Shows a popup with the title and message sent through LocalNotificationsManager's static
 * ReportNotifCallback event, and hides it again five seconds later. Each time the application
 * regains focus, it cancels notifications through the manager instance.
 */
using SausageRun.LocalNotifications;
using UnityEngine;
using UnityEngine.UI;

public class LocalNotificationsHandler : MonoBehaviour {

    public GameObject callbackPopup;
    public Text callbackTitle;
    public Text callbackMessage;


	// Use this for initialization
	void Start () {

        // The static event holds a reference to this component, so the unsubscribe in OnDestroy is
        // what keeps the event from calling a destroyed handler.
        LocalNotificationsManager.ReportNotifCallback += ReportNotifCallback;
	}

    void OnDestroy () {
        LocalNotificationsManager.ReportNotifCallback -= ReportNotifCallback;
    }

	private void OnApplicationFocus(bool hasFocus) {

        // Only gaining focus cancels notifications; losing focus does nothing.
        if (!hasFocus) {
            return;
        }

        LocalNotificationsManager.instance.CancelNotifications();
    }

    public void ReportNotifCallback (string titleText, string callBack) {
        
        callbackTitle.text = titleText;
        callbackMessage.text = callBack;
        callbackPopup.SetActive(true);
        // The popup closes 5 seconds after the latest callback; an earlier pending close is dropped.
        CancelInvoke("CloseCallbackPopup");
        Invoke("CloseCallbackPopup", 5);
    }

    public void CloseCallbackPopup () {

        callbackPopup.SetActive(false);
    }
}
