/*
 * One theme entry in the shop. Refresh marks it selected and equipped when its type matches
 * GameManager.Instance.themeType, sets the matching controls, and tracks the selected entry in the
 * static current. A click on an unequipped entry logs it, sets a pref flag and calls equip.
 */
using SausageRun;
using SausageRun.ShopComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ThemeFrame : BaseBehavior, IPointerClickHandler
{
    public ThemeType type;
    public static ThemeFrame current;
    public Text nameText;
    public NicerOutline nameOutline;
    public Image icon;
    public Image background;
    public Image frame;
    public GameObject equipButton;
    public GameObject equipped;
    public Color blue;
    public Color selected;
    public Color unselected;

    private bool _isSelected;
    private bool _isAvailable;
    private bool _isEquipped;

    public void equip()
    {
        GameManager.Instance.despawnAll();
        GameManager.Instance.themeType = type;
        GameManager.Instance.EndlessThemeType = type;
        // reset(false) runs after both theme fields are set, so anything inside it that reads them
        // sees the new theme.
        GameManager.Instance.reset(false);

        refresh();

        ThemeShop.Instance.Hide();
    }

    public void refresh()
    {
        _isSelected = type == GameManager.Instance.themeType;
        // Because availability is always true, _isEquipped equals _isSelected, and the equip
        // button shows exactly on unselected frames.
        _isAvailable = true;
        _isEquipped = _isAvailable && _isSelected;

        background.color = _isSelected ? selected : unselected;
        equipButton.SetActiveCustom(!_isEquipped && _isAvailable);
        equipped.SetActiveCustom(_isEquipped);

        if (!_isSelected)
        {
            return;
        }

        // If A was current and B is now selected, B refreshes A; A sees itself unselected, returns
        // early without recursing, and B becomes current.
        if (current != null && (current != this))
        {
            current.refresh();
        }

        current = this;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_isEquipped && _isAvailable)
        {
            LogDNA.ReportThemeEquipped(type);
            Prefs.SetInt("selectedThemeOnce", 1);
            equip();
        }
    }
}
