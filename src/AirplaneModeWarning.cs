/*
 * Shows a localized no-connection warning with two buttons: one opens the Android Wi-Fi settings
 * screen, and OK runs the connectivity check again and closes the window. The window handles the
 * back button only while it is enabled, and a back press does the same as OK.
 */
using UnityEngine;
using UnityEngine.UI;
using SausageRun.Data;
using SausageRun.Utilities;

public class AirplaneModeWarning : BaseWindow, SausageRun.IBackButtonHandler
{
	public Text msgText;
	public Text settingsBtnText;
	public Text okBtnText;

	/// <summary>
	/// Each display property asks the TextDisplayPack on the assigned Text for its current Text, so
	/// show writes to that variant, which need not be the assigned Text itself.
	/// </summary>
	public Text MessageDisplay { get { return msgText.GetComponent<SausageRun.Runtime.TextDisplayPack>().GetCurrent(); } }
	public Text SettingsBtnDisplay { get { return settingsBtnText.GetComponent<SausageRun.Runtime.TextDisplayPack>().GetCurrent(); } }
	public Text OKBtnDisplay { get { return okBtnText.GetComponent<SausageRun.Runtime.TextDisplayPack>().GetCurrent(); } }

	void OnEnable () {
		SausageRun.BackButtonService.Register (this);
	}

	void OnDisable () {
		SausageRun.BackButtonService.Unregister (this);
	}

	public bool HandleBackButton()
	{
		OKBtnClicked();
		
		return true;
	}
    
	#region ContentControl
	/// <summary>
	/// All three labels are filled from GameTextData before opening, so each call shows the text
	/// current at that moment.
	/// </summary>
	public void show()
	{
	    MessageDisplay.text = GameTextData.Instance.airplaneModeError.GetCurrent();
		
		SettingsBtnDisplay.text = GameTextData.Instance.settingsBtnText.GetCurrent();

		OKBtnDisplay.text = GameTextData.Instance.okButtonText.GetCurrent();
		
		openWindow();
	}
	
	/// <summary>
	/// Starts the Wi-Fi settings intent from Unity's current activity, and the using blocks dispose
	/// each Java reference afterwards.
	/// </summary>
	public void SettingsBtnClicked()
	{
		// Code to run on Android 
		using (AndroidJavaClass UnityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject currentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity"))
			{
				using(AndroidJavaObject WifiSettings = new AndroidJavaObject("android.content.Intent",
					"android.settings.WIFI_SETTINGS"))
				{
				 	currentActivity.Call("startActivity",WifiSettings);    
				}
			}
		}
	}
	
	public void OKBtnClicked()
	{
		// The check runs before the window closes.
		InternetConnectionChecker.instance.CheckConnectivity();
		closeWindow();
	}
	#endregion
}
