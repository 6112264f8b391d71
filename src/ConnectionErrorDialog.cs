/*
 * Modal no-connection dialog. show fills the title, message and button labels from GameTextData
 * and opens the window, and the dialog closes only once InternetConnectionChecker reports
 * connectivity. While enabled it is registered with BackButtonService, and the back button acts as
 * a retry tap.
 */
using SausageRun;
using SausageRun.Data;
using SausageRun.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionErrorDialog : BaseWindow, IBackButtonHandler {
    public Text msgText, msgTitle, tryAgainBtnText;

    public Text MessageDisplay => msgText.GetComponent<TextDisplayPack>().GetCurrent();
    public Text TitleDisplay => msgTitle.GetComponent<TextDisplayPack>().GetCurrent();
    public Text TryAgainBtnDisplay => tryAgainBtnText.GetComponent<TextDisplayPack>().GetCurrent();

    private void OnEnable()
    {
        BackButtonService.Register(this);
    }

    private void OnDisable()
    {
        BackButtonService.Unregister(this);
    }

    /// <summary>
    /// Returns true even when still offline, so the back press is consumed and the dialog stays
    /// open.
    /// </summary>
    public bool HandleBackButton()
    {
        TryAgainBtnClicked();
        return true;
    }

    public void show()
    {
        MessageDisplay.text = GameTextData.Instance.noConnectionErrorText.GetCurrent();
        TitleDisplay.text = GameTextData.Instance.noConnectionErrorTitle.GetCurrent();
        TryAgainBtnDisplay.text = GameTextData.Instance.tryAgainButtonText.GetCurrent();
        openWindow();
    }

    public void TryAgainBtnClicked() {
        if (InternetConnectionChecker.instance.CheckConnectivity()) {
            closeWindow();
        }
    }
}
