using Assets.Project.Scripts.Data;
using Assets.Project.Scripts.Utils;
using SausageRun;
using SausageRun.Data;
using SausageRun.Runtime;
using SausageRun.ShopComponents;
using SausuageRun.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Shop tile for one SkinType; tapping equips it when owned and, when locked, buys it the way
/// its price type says: coins through the shop dialog, an IAP through IAPManager, and an
/// achievement skin shows the achievements it waits for.
/// </summary>
public class SkinFrame : BaseBehavior, IPointerClickHandler
{
    /// <summary>
    /// The selected tile; refresh keeps only one tile showing the selected state.
    /// </summary>
    public static SkinFrame current;

    public SkinType type;

    public Text nameText;
    public Image icon;
    public Image background;
    public GameObject trial;

    public Animator buyButton;
    public GameObject equipButton;
    public GameObject equipped;
    public Text priceText;

    public Color selected;
    public Color unselected;

    private bool _isSelected;
    private bool _isAvailable;
    private bool _isEquipped;

    public string SkinName
    {
        get { return SkinData.Instance.GetInfo(type).Name.GetCurrent(); }
    }

    /// <summary>
    /// Equips the skin chosen at game over, which waits in ItemManager.NextSkin.
    /// </summary>
    public static void EquipNextType()
    {
        SkinShop.Instance.FindFrame(ItemManager.NextSkin).equip();
    }

    public Sprite GetUnlockedIcon()
    {
        return SkinData.Instance.GetInfo(type).IconPack.GetNormal(Player.Instance.playerType);
    }

    public void buy()
    {
        if (GameplayUI.lockInterface)
            return;

        var information = SkinData.Instance.GetInfo(type);
        if (information.IsAchievementBased)
        {
            GameplayUI.Instance.hud.AchievementsPopup.Show();
        }
        else if (information.IsIAP)
        {
            buyWithIAP();
        }
        else if (UserState.CanAfford(information.SkinPrice))
        {
            LogDNA.unlockSkinWithCoinsEntered(type);
            GameplayUI.Instance.showShopDialog(type);
        }
        else
        {
            LogDNA.iapShopEnteredFromNotEnoughCoins("Skin Shop Button");
            GameplayUI.Instance.openCoinShop();
        }
    }

    /// <summary>
    /// IAP skins come with the golden skins product; IAPManager unlocks them once the store pays.
    /// </summary>
    private void buyWithIAP()
    {
        var product = MerchandiseData.Instance.GoldenSkins.Name;
        if (!IAPManager.Instance.IsItemAvailable(product))
        {
            GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.unavailable.GetCurrent());
            return;
        }

        GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(true);
        IAPManager.Instance.onPurchase += HandlePurchase;
        IAPManager.Instance.buy(product);
    }

    private void HandlePurchase(Product product, bool success)
    {
        IAPManager.Instance.onPurchase -= HandlePurchase;
        GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(false);
        if (success)
        {
            equip();
        }
    }

    public void equip()
    {
        if (!ItemManager.isAvailable(type))
            return;

        // Outside game over the player reloads at once; at game over the change waits in
        // ItemManager.NextSkin for the next play.
        if (GameplayUI.Instance.CurrentState != GameState.GameOver)
        {
            ItemManager.CurrentSkinType = type;
            GameplayUI.Instance.OnPlayerFrameChanged();
        }
        else
        {
            ItemManager.NextSkin = type;
        }

        LogAnalytics.Skins_selected(type.ToString());
        SkinShop.Instance.UpdateSelectedText();
        refresh();
    }

    public void refresh()
    {
        // A hidden tile is refreshed when its shop shows.
        if (!gameObject.activeInHierarchy)
            return;

        var information = SkinData.Instance.GetInfo(type);
        _isSelected = type == ItemManager.CurrentSkinType;
        _isAvailable = ItemManager.isAvailable(type);
        // Equipped needs both ownership and selection, so the trial skin shows neither equip nor
        // equipped.
        _isEquipped = _isAvailable && _isSelected;

        icon.sprite = information.IconPack.Get(Player.Instance.playerType, !_isAvailable);
        background.color = _isSelected ? selected : unselected;

        Text text = nameText.GetComponent<TextDisplayPack>().GetCurrent();
        text.text = information.Name.GetCurrent();

        if (information.IsAchievementBased)
        {
            priceText.text = SkinAchievementData.FindAchievement(type).Requirement.GetCurrent();
        }
        else if (information.IsIAP)
        {
            priceText.text = IAPManager.Instance.getPrice(MerchandiseData.Instance.GoldenSkins.Name);
        }
        else
        {
            priceText.text = string.Format(StringHelper.simple, information.SkinPrice);
        }

        buyButton.gameObject.SetActiveCustom(!_isAvailable);
        // Only coin skins the player can afford are highlighted.
        if (buyButton.gameObject.activeInHierarchy)
        {
            buyButton.ResetTrigger(StringHelper.reset);
            buyButton.ResetTrigger(StringHelper.highlight);
            bool affordable = information.IsCoinBased && UserState.CanAfford(information.SkinPrice);
            setTrigger(buyButton, affordable ? StringHelper.highlight : StringHelper.reset);
        }

        equipButton.SetActiveCustom(!_isEquipped && _isAvailable);
        equipped.SetActiveCustom(_isEquipped);

        trial.SetActiveCustom(!_isAvailable && ItemManager.IsTrialSkin(type));

        if (!_isSelected)
            return;

        // Refreshing the previously selected tile clears its highlight; it is no longer selected,
        // so it returns early and cannot recurse back here.
        if (current != null && current != this)
            current.refresh();
        current = this;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isEquipped && _isAvailable)
        {
            LogDNA.ReportSkinEquipped(type.ToString(), true);
            equip();
        }
        else if (!_isEquipped && !_isAvailable)
        {
            buy();
        }
    }
}
