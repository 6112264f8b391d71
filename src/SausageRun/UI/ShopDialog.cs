/*
 * Keeps one pending purchase, either a sausage or a skin, and carries it out when confirmed. A
 * setItem overload records which item is pending and fills in its name and price. Cost reads that
 * item's price from the sausage or skin data. buy charges the coins, unlocks and equips the item
 * through its shop frame, then refreshes both shops and both menu shop buttons.
 */
using Assets.Project.Scripts.Utils;
using SausageRun.Data;
using SausageRun.ShopComponents;
using SausageRun.Utilities;
using UnityEngine.UI;

namespace SausageRun.UI
{
    /// <summary>
    /// Asks to confirm buying a sausage or a skin with coins. Buying takes the coins, unlocks it
    /// and equips it; with too few coins the coin shop opens instead.
    /// </summary>
    public class ShopDialog : BaseWindow
    {
        public Text itemName;
        public Text price;

        /// <summary>
        /// None marks the kind that is not pending; each setItem clears the other field, so at most
        /// one of the two holds a real value.
        /// </summary>
        private SausageType _sausage = SausageType.None;
        private SkinType _skin = SkinType.None;

        public void setItem(SausageType type)
        {
            _sausage = type;
            _skin = SkinType.None;
            itemName.text = StringHelper.GetSausageName(type);
            price.text = string.Format(StringHelper.simple, Cost);
        }

        public void setItem(SkinType type)
        {
            _skin = type;
            _sausage = SausageType.None;
            itemName.text = SkinData.Instance.GetInfo(type).Name.GetCurrent();
            price.text = string.Format(StringHelper.simple, Cost);
        }

        private int Cost
        {
            get
            {
                // The sausage field is tested first, so the skin branch runs whenever no sausage
                // is pending.
                return _sausage != SausageType.None
                    ? StringHelper.GetSausagePrice(_sausage)
                    : SkinData.Instance.GetInfo(_skin).SkinPrice;
            }
        }

        public void buy()
        {
            int cost = Cost;
            LogDNA.coinItemClicked(_sausage != SausageType.None ? _sausage.ToString() : _skin.ToString(), cost);
            // The window closes before the coin check, so with too few coins it is already gone
            // when the coin shop opens.
            closeWindow();
            if (!UserState.CanAfford(cost))
            {
                GameplayUI.Instance.openCoinShop();
                return;
            }
            // Coins are taken only after the afford check has passed.
            UserState.coins -= cost;
            // The frame equips it: at once, or at the next play when bought on the game over.
            if (_sausage != SausageType.None)
            {
                ItemManager.unlock(_sausage);
                LogDNA.transactionBoughtSausage(_sausage, cost);
                LogDNA.ReportSausageEquipped(_sausage.ToString(), false);
                SausageShop.Instance.FindFrame(_sausage).equip();
            }
            else
            {
                ItemManager.unlock(_skin);
                LogDNA.transactionBoughtSkin(_skin, cost);
                LogDNA.ReportSkinEquipped(_skin.ToString(), false);
                SkinShop.Instance.FindFrame(_skin).equip();
            }
            // Both shops refresh because the coin balance has changed, and skin tiles choose their
            // buy highlight from what the player can afford.
            SkinShop.Instance.Refresh();
            SausageShop.Instance.Refresh();
            UpdateSkinShopButton.Perform();
            UpdateSausageShopButton.Perform();
        }
    }
}
