namespace SausageRun.ShopComponents
{
    #region

    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    #endregion

    /// <summary>
    /// One shop opened from the main menu. Showing it hides the menu elements GameplayUI lists
    /// for shops and plays the shop track; hiding it brings back exactly the elements it hid.
    /// </summary>
    public class ShopTab : MonoBehaviour
    {
        /// <summary>
        /// Name of the equipped item; a tab without this display leaves it empty.
        /// </summary>
        public Text SelectedText;

        private List<GameObject> _hiddenElements;

        public bool Showing { get; private set; }

        public void Initialize()
        {
            HandleInitializing();
        }

        public void Show()
        {
            if (Showing)
            {
                return;
            }

            Showing = true;
            _hiddenElements = GameplayUI.Instance.HideElementsForShopTab();
            gameObject.SetActiveCustom(true);
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.changeLoop(MusicTrackType.Shop);
            }

            Refresh();
            UpdateScrollView();
        }

        public void Hide()
        {
            if (!Showing)
            {
                return;
            }

            Showing = false;
            HandleHiding();
            gameObject.SetActiveCustom(false);
            GameplayUI.Instance.ShowElements(_hiddenElements);
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.changeLoop(MusicTrackType.Play);
            }
        }

        public void Refresh()
        {
            UpdateSelectedText();
            HandleRefreshing();
        }

        public void UpdateSelectedText()
        {
            SelectedText.text = GetSelectedName();
        }

        protected virtual string GetSelectedName()
        {
            return string.Empty;
        }

        protected virtual void HandleInitializing()
        {
        }

        protected virtual void UpdateScrollView()
        {
        }

        protected virtual void HandleRefreshing()
        {
        }

        protected virtual void HandleHiding()
        {
        }
    }
}
