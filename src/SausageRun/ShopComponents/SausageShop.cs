namespace SausageRun.ShopComponents
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    #endregion

    /// <summary>
    /// Sausage tab of the shop, one SausageFrame per sausage; Instance is set on initialize.
    /// </summary>
    public class SausageShop : ShopTab
    {
        public List<SausageFrame> SausageList;

        public static SausageShop Instance { get; private set; }

        public SausageFrame FindFrame(SausageType type)
        {
            // Returns null when no frame in SausageList has this type.
            return SausageList.FirstOrDefault(element => element.type == type);
        }

        protected override void HandleInitializing()
        {
            Debug.Log("SausageShop::Handle::Initializing");

            Instance = this;
            UpdateSelectedText();
        }

        protected override string GetSelectedName()
        {
            return StringHelper.GetSausageName(ItemManager.CurrentSausageType);
        }

        protected override void HandleRefreshing()
        {
            foreach (var sausageFrame in SausageList)
            {
                sausageFrame.refresh();
            }
        }
    }
}
