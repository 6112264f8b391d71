/*
 * Shop tab that lists ThemeFrame entries and positions its scroll view. Initializing calls
 * UpdateSelectedText and publishes the tab as the static Instance that ThemeFrame.equip uses to
 * hide the shop. Refreshing redraws every frame. Scrolling jumps to the top, then snaps to the
 * frame for GameManager's current theme.
 */
namespace SausageRun.ShopComponents
{
    #region

    using System.Collections.Generic;
    using System.Linq;
    using Data;
    using Runtime;
    using UnityEngine;
    using UnityEngine.UI;
    using Utilities;

    #endregion

    public class ThemeShop : ShopTab
    {
        public ScrollRect ScrollView;
        public RectTransform ContentPanel;

        public List<ThemeFrame> ThemeList;

        public GameObject CloseTouchArea;

        public static ThemeShop Instance { get; private set; }

        /// <summary>
        /// Returns null when no frame has that type, and ForceEquip calls equip on the result
        /// directly, so the type must be in ThemeList.
        /// </summary>
        public ThemeFrame FindFrame(ThemeType type)
        {
            return ThemeList.FirstOrDefault(element => element.type == type);
        }

        public ThemeFrame ForceEquip(ThemeType type)
        {
            var target = FindFrame(type);
            target.equip();
            return target;
        }

        protected override void HandleInitializing()
        {
            Debug.Log("ThemeShop::Handle::Initializing");

            UpdateSelectedText();
            // Instance is set only here, so ThemeFrame.equip, which calls ThemeShop.Instance.Hide,
            // needs this tab to have initialized first.
            Instance = this;
        }

        protected override void UpdateScrollView()
        {
            if (ScrollView == null)
            {
                return;
            }

            // (0, 1) is the top of the list, so when no frame matches the current theme the view
            // stays at the top.
            ScrollView.normalizedPosition = new Vector2(0, 1);

            var target = ThemeList.FirstOrDefault(element => element.type == GameManager.Instance.themeType);
            if (target == null)
            {
                return;
            }

            Debug.LogFormat("Target theme::{0}", target.name);
            SnapScroller.Perform(ScrollView, ContentPanel, target.GetComponent<RectTransform>());
        }

        protected override void HandleRefreshing()
        {
            foreach (var themeFrame in ThemeList)
            {
                themeFrame.refresh();
            }
        }

        protected override void HandleHiding()
        {
            CloseTouchArea.SetActive(false);
        }
    }
}
