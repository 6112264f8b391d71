/*
 * Tracks whether the piggy bank power-up is on and stores it as a 0/1 PlayerPrefs flag. It keeps
 * the main-menu button, the active indicator, the popup and the coin-shop button in step with that
 * flag. Awake registers the static Instance, reads the flag and lays out the UI, and Activate sets
 * the flag and switches to the active state. The button and indicator are animated with LeanTween,
 * and the layout hides the button while offline or while a timed offer's button is visible.
 * Multiplier gives 2 while the power-up is on.
 */
using SausageRun.Settings;
using UnityEngine;
using UnityEngine.Events;
using SausageRun.Data;
using SausageRun.Popups;
using SausuageRun.Data;

namespace SausageRun
{
public class PiggyBankManager : MonoBehaviour 
{
    public bool PowerUpEnabled;
    public PiggyBankPopup Popup;
    public GameObject MenuButton;
    public GameObject ActiveIndicator;
    public Vector3 MenuButtonShowTarget;
    /// <summary>
    /// Set in Awake from the button's starting local position, so wherever the button sits in the
    /// scene is where it hides.
    /// </summary>
    public Vector3 MenuButtonHideTarget { get; private set; }
    const string PrefKey = "piggy_bank";
    /// <summary>
    /// Gives 2 when the power-up is enabled and 1 otherwise. It reads Instance, so Awake must have
    /// run first.
    /// </summary>
    public static int Multiplier { get { return Instance.PowerUpEnabled ? 2 : 1; } }
    public static PiggyBankManager Instance { get; private set; }

    public static void ShowMenuButton() { Instance.ChangeMenuButton(Instance.MenuButtonShowTarget); }
    public static void HideMenuButton() { Instance.ChangeMenuButton(Instance.MenuButtonHideTarget); }
    public static void ShowIndicator() { Instance.ChangeIndicator(Vector3.one); }
    public static void HideIndicator() { Instance.ChangeIndicator(Vector3.zero); }
    public void OpenPopupFromButton() { LogDNA.piggyBankPopupEnteredFromButton(); Popup.Show(); }
    public void AttemptShowButton()
    {
        if(CheckValidGameState() && !PowerUpEnabled)
        {
            ShowMenuButton();
        }
    }
    public void RefreshElements()
    {
        if (CheckValidGameState())
        {
            UpdateElementState(PowerUpEnabled);
        }
    }
    public void Awake()
    {
        // Assigned first so the static helpers, used later in this method and by other objects,
        // resolve to this component.
        Instance = this;
        if(Popup != null)
        {
            Popup.Manager = this;
        }
        if(MenuButton != null)
        {
            MenuButtonHideTarget = MenuButton.transform.localPosition;
        }
        PowerUpEnabled = GetPowerUpState();
        UpdateElementState(PowerUpEnabled);
    }
    public void Activate()
    {
        PowerUpEnabled = SetPowerUpEnabled();  
        UpdateElementState(true);
    }
    public void Start()
    {
        // Hides the menu button whenever the connection drops.
        InternetManager.Instance.Disconnected += HandleInternetDisconnected;
    }
    void HandleInternetDisconnected(object sender, System.EventArgs args)
    {
        HideMenuButton();
    }
    public void Purchase()
    {
        if (InternetManager.Instance.IsConnected)
        {
            Singleton<GameplayUI>.Instance.ui.loadingIndicator.SetLoggedActive(true);
                // Subscribes just before buying and HandlePurchase unsubscribes, so the handler
                // runs once per purchase whatever the result.
                IAPManager.Instance.onPurchase += HandlePurchase;
            IAPManager.Instance.buy(MerchandiseData.Instance.SelectedPiggyBankName);
        }
        else
        {
            Singleton<GameplayUI>.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
        }
    }
    /// <summary>
    /// Only clears the loading indicator and unsubscribes; it does not read the product or the
    /// success flag.
    /// </summary>
    void HandlePurchase(UnityEngine.Purchasing.Product product, bool purchase_successful)
    {
        IAPManager.Instance.onPurchase -= HandlePurchase;
        Singleton<GameplayUI>.Instance.ui.loadingIndicator.SetLoggedActive(false);
    }
    bool SetPowerUpEnabled()
    {
        PlayerPrefs.SetInt(PrefKey, 1);
        return true;
    }
    bool GetPowerUpState()
    {
        // Writes 0 on first run so the key always exists; any stored value other than 1 counts as
        // disabled.
        if(!PlayerPrefs.HasKey(PrefKey))
        {
            PlayerPrefs.SetInt(PrefKey, 0);
        }
        return PlayerPrefs.GetInt(PrefKey) == 1;
    }
    void UpdateElementState(bool powerup_activated)
    {
        Singleton<GameplayUI>.Instance.ui.coinShop.window.UpdatePiggyBankButton(powerup_activated);
        // Button and indicator are mutually exclusive: the button is active only without the
        // power-up and the indicator only with it.
        MenuButton.SetActiveCustom(!powerup_activated);
        ActiveIndicator.SetActiveCustom(powerup_activated);

        if (powerup_activated && Popup != null) Popup.Hide();

        InitializeElementsVisibility(powerup_activated);
    }
    void ChangeIndicator(Vector3 target)
    {
        if (ActiveIndicator == null) return;
        RectTransform rt = ActiveIndicator.GetComponent<RectTransform>();
        LeanTween.scale(rt, target, GameSettings.Instance.PiggyBankSettings.moveTime).setEaseOutQuad();
    }
    void ChangeMenuButton(Vector3 target)
    {
        // Being offline forces the hidden position, even when ShowMenuButton asked for the shown
        // one.
        if (!InternetManager.Instance.IsConnected)
        {
            target = MenuButtonHideTarget;
        }
        if (MenuButton == null) return;
        RectTransform rt = MenuButton.GetComponent<RectTransform>();
        LeanTween.move(rt, target, GameSettings.Instance.PiggyBankSettings.moveTime).setEaseOutQuad();
    }
    void InitializeElementsVisibility(bool powerup_active)
    {
        TimedOfferManager timedOffer = TimedOfferManager.Instance;
        // A visible timed-offer button sends the menu button to its hidden position and scales the
        // indicator to zero. For example, with the power-up active and no offer showing, the
        // button hides and the indicator scales to one.
        bool visibility_locked = timedOffer != null && timedOffer.Button.Visible;

        Vector3 button_target = powerup_active || visibility_locked ? MenuButtonHideTarget : MenuButtonShowTarget;
        ChangeMenuButton(button_target);

        Vector3 indicator_target = powerup_active && !visibility_locked ? Vector3.one : Vector3.zero;
        ChangeIndicator(indicator_target);
    }
    bool CheckValidGameState()
    {
        // Only the main menu counts, so AttemptShowButton and RefreshElements do nothing in any
        // other state.
        return Singleton<GameplayUI>.Instance.CurrentState == GameState.MainMenu;
    }
}
}
