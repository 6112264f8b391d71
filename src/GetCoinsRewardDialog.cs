/*
 * Gift dialog: show writes the free-coins message and the come-back-gift title from GameTextData
 * into the current TextDisplayPack variants and opens the window, and the go button only closes
 * it.
 */
using SausageRun.Runtime;
using UnityEngine.UI;
using SausageRun;
using SausageRun.Data;

public class GetCoinsRewardDialog : BaseWindow
{
    public Text msgText, msgTitle, goBtnText;

    public Text MessageDisplay => msgText.GetComponent<TextDisplayPack>().GetCurrent();

    public Text TitleDisplay  => msgTitle.GetComponent<TextDisplayPack>().GetCurrent();

    public void show()
    {
        MessageDisplay.text = GameTextData.Instance.getFreeCoinsText.GetCurrent();
        TitleDisplay.text = GameTextData.Instance.comeBackGiftText.GetCurrent();
        openWindow();
    }

    public void GoButtonClicked()
    {
        closeWindow();
    }
}
