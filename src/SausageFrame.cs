/*
 * Drives one shop tile for a sausage type, where clicks lead to buying, equipping or nothing,
 * based on flags that refresh recomputes. refresh compares the type with the player's current type
 * and its availability, then sets the icon, colors, name and price, and chooses which of the buy,
 * equip and equipped controls show. equip either changes the current type at once or, during game
 * over, stores it in ItemManager.NextSausage, and EquipNextType calls equip on the tile found for
 * that stored type. The static current field lets a newly selected tile refresh the one it
 * replaces.
 */
using Assets.Project.Scripts.Utils;
using SausageRun;
using SausageRun.Data;
using SausageRun.Runtime;
using SausageRun.ShopComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Shop tile for one SausageType; tapping buys it when locked, equips it when owned, and does
/// nothing once equipped.
/// </summary>
public class SausageFrame : BaseBehavior, IPointerClickHandler {
    /// <summary>
    /// Tile that was selected at its last refresh, shared by all tiles so that a refresh can update
    /// the tile it replaces.
    /// </summary>
    public static SausageFrame current;

    public SausageType type;

    public Text nameText;
    public NicerOutline nameOutline;
    public Image icon;
    public Image background;
    public Image frame;
    public GameObject trial;

    public Animator buyButton;
    public GameObject equipButton;
    public GameObject equipped;
    public Text priceText;

#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
    public Color blue;
#pragma warning restore CS0108 // Member hides inherited member; missing new keyword
    public Color selected;
    public Color unselected;

    /// <summary>
    /// Set by refresh and read by OnPointerClick, so clicks act on the state shown at the last
    /// refresh.
    /// </summary>
    private bool _isSelected;
    private bool _isAvailable;
    private bool _isEquipped;

    /// <summary>
    /// Equips the sausage chosen at game over, which waits in ItemManager.NextSausage.
    /// </summary>
    public static void EquipNextType() {
        SausageShop.Instance.FindFrame(ItemManager.NextSausage).equip();
    }

    public bool IsAvailable() {
        return ItemManager.isAvailable(type);
    }

    protected override void Awake() {
        base.Awake();
    }

    public void buy() {
        if (GameplayUI.lockInterface)
            return;

        // Affordable types open the purchase dialog, and the coin shop opens otherwise.
        if (UserState.CanAfford(type)) {
            LogDNA.unlockSausageWithCoinsEntered(type);
            GameplayUI.Instance.showShopDialog(type);
        } else {
            LogDNA.iapShopEnteredFromNotEnoughCoins("Sausage Shop Button");
            GameplayUI.Instance.openCoinShop();
        }
    }

    public void equip() {
        if (!ItemManager.isAvailable(type))
            return;

        // Outside game over the player reloads at once; at game over the change waits in
        // ItemManager.NextSausage for the next play.
        if (GameplayUI.Instance.CurrentState != GameState.GameOver) {
            ItemManager.CurrentSausageType = type;
            GameplayUI.Instance.OnPlayerFrameChanged();
        } else {
            ItemManager.NextSausage = type;
        }

        LogAnalytics.Skins_selected(type.ToString());
        SausageShop.Instance.UpdateSelectedText();
        refresh();
    }

    public void refresh() {
        // A hidden tile is refreshed when its shop shows.
        if (!gameObject.activeInHierarchy)
            return;

        _isSelected = type == Player.Instance.playerType;
        _isAvailable = ItemManager.isAvailable(type);
        // A tile counts as equipped only when the type is owned and is also the player's current
        // type, so a selected but locked type is not equipped.
        _isEquipped = _isAvailable && _isSelected;

        SkinInformation information = SkinData.Instance.GetInfo(Player.Instance.skinType);
        // The icon comes from the pack of the player's current skin, with the locked state passed
        // along.
        this.icon.sprite = information.IconPack.Get(type, !_isAvailable);
        this.background.color = _isSelected ? selected : unselected;

        Text text = this.nameText.GetComponent<TextDisplayPack>().GetCurrent();
        text.text = StringHelper.GetSausageName(type);

        priceText.text = string.Format(StringHelper.simple, StringHelper.GetSausagePrice(type));

        buyButton.gameObject.SetActiveCustom(!_isAvailable);
        // Both triggers are cleared before one is set, so a trigger left pending from an earlier
        // refresh cannot fire.
        if (buyButton.gameObject.activeInHierarchy) {
            buyButton.ResetTrigger(StringHelper.reset);
            buyButton.ResetTrigger(StringHelper.highlight);
            string state = UserState.CanAfford(type) ? StringHelper.highlight : StringHelper.reset;
            setTrigger(buyButton, state);
        }

        equipButton.SetActiveCustom(!_isEquipped && _isAvailable);
        equipped.SetActiveCustom(_isEquipped);

        trial.SetActiveCustom(false);

        if (!_isSelected)
            return;

        // The previous tile is refreshed so it drops its selected look, and it returns early
        // because it is no longer selected. Without the current != this check, a tile would keep
        // refreshing itself.
        if (current != null && current != this)
            current.refresh();
        current = this;
    }

#region IPointerClickHandler implementation
    public void OnPointerClick(PointerEventData eventData) {
        // Clicks on an equipped tile do nothing. Owned tiles are equipped, and locked tiles start
        // a purchase.
        if (!_isEquipped && _isAvailable) {
            LogDNA.ReportSausageEquipped(type.ToString(), true);
            equip();
        } else if (!_isEquipped && !_isAvailable) {
            buy();
        }
    }
#endregion
}
