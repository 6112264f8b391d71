using UnityEngine;
using UnityEngine.UI;
#if (UNITY_ANDROID || UNITY_IOS || UNITY_TVOS || UNITY_EDITOR)
using UnityEngine.Purchasing;
#endif
using SausageRun;
using SausageRun.Data;

public class SettingsUI : BaseWindow
{
    public Button closeButton;
    public Button tutorialButton;
    public Button restoreButton;
    public Button googlePlayButton;
    public Text googlePlayButtonText;
    public Toggle sfxToggle;
    public Toggle musicToggle;
    public Toggle vibrateToggle;
    public BaseWindow tutorialDialog;
    public GameObject privacySettingsObj;
    public GameObject termsAndPolicyObj;

    public override void openWindow(float delay = 0.0f)
    {
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.changeLoop(MusicTrackType.Shop);
        }
        restoreButton.gameObject.SetActiveCustom(false);
        googlePlayButton.gameObject.SetActiveCustom(true);
        base.openWindow(delay);
        sfxToggle.isOn = AudioManager.isSoundEnabled;
        musicToggle.isOn = AudioManager.isMusicEnabled;
        vibrateToggle.isOn = UserState.isVibrateEnabled;
        if (PSDKManager.Instance.shouldShowPrivacySettings())
        {
            privacySettingsObj.SetActiveCustom(true);
            termsAndPolicyObj.SetActiveCustom(false);
        }
        else
        {
            privacySettingsObj.SetActiveCustom(false);
            termsAndPolicyObj.SetActiveCustom(true);
        }
        closeButton.transform.localScale = Vector3.zero;
        LeanTween.scale(closeButton.gameObject, Vector3.one, 0.25f).setFrom(Vector3.zero).setDelay(0.3f).setEaseInOutElastic().setIgnoreTimeScale(true);
    }

    public override void closeWindow()
    {
        base.closeWindow();
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.changeLoop(GameplayUI.Instance.CurrentState == GameState.InGame ? 2 : 1);
        }
    }

    public void LateUpdate()
    {
        if (!googlePlayButtonText.gameObject.activeInHierarchy)
        {
            return;
        }

        googlePlayButtonText.text = Social.localUser.authenticated ? "SIGN OUT" : "SIGN IN";
    }

    public void openTutorial()
    {
        tutorialDialog.openWindow(0f);
    }

    public void restorePurchase()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            IAPManager.Instance.restorePurchase(delegate (bool result)
            {
                if (result)
                {
                    restoreButton.gameObject.SetActive(false);
                }
                return;
            });
        }
        else
        {
            GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
        }
    }

    public void authGooglePlay()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!Social.localUser.authenticated)
            {
                UserState.loginLeaderboards = true;
                GameplayUI.Instance.authenticateUser();
            }
            else
            {
                GameplayUI.Instance.logOutUser();
            }
        }
        else
        {
            GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
        }
    }

    public void toggleSFX()
    {
        AudioManager.isSoundEnabled = sfxToggle.isOn;
        AudioManager.Instance.UpdateSoundVolume(sfxToggle.isOn);
    }

    public void toggleMusic()
    {
        AudioManager.isMusicEnabled = musicToggle.isOn;
        AudioManager.Instance.ToggleMusic(musicToggle.isOn);
    }

    public void toggleVibrate()
    {
        UserState.isVibrateEnabled = vibrateToggle.isOn;
    }
}
