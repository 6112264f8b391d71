namespace SausageRun.ShopComponents
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using Data;
    using UnityEngine;

    #endregion

    /// <summary>
    /// Skin tab of the shop, one SkinFrame per skin; Instance is set on initialize.
    /// </summary>
    public class SkinShop : ShopTab
    {
        public List<SkinFrame> SkinList;

        public static SkinShop Instance { get; private set; }

        public SkinFrame FindFrame(SkinType type)
        {
            // Returns null when no frame in SkinList has this type.
            return SkinList.FirstOrDefault(element => element.type == type);
        }

        /// <summary>
        /// Selects the skin whether it is owned or not (the trial skin is not); the caller reloads
        /// the player.
        /// </summary>
        public SkinFrame ForceEquip(SkinType type)
        {
            ItemManager.CurrentSkinType = type;
            return FindFrame(type);
        }

        protected override void HandleInitializing()
        {
            Debug.Log("SkinShop::Handle::Initializing");

            Instance = this;
            UpdateSelectedText();
        }

        protected override string GetSelectedName()
        {
            return SkinData.Instance.GetInfo(ItemManager.CurrentSkinType).Name.GetCurrent();
        }

        protected override void HandleRefreshing()
        {
            foreach (var skinFrame in SkinList)
            {
                skinFrame.refresh();
            }
        }
    }
}
