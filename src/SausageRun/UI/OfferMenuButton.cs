using System.Collections.Generic;
using SausageRun.Data;
using SausageRun.Runtime;
using SausageRun.Settings;
using UnityEngine;

namespace SausageRun.UI
{
    /// <summary>
    /// The menu button of the current timed offer. It slides between its place in the scene
    /// (hidden) and OffsetMenuSettings.rootShowTarget, and wears the offer's colours.
    /// </summary>
    public class OfferMenuButton : MonoBehaviour
    {
        public bool Visible;
        public RectTransform Root;
        public OfferTitle Title;
        public OfferButtonIcon Icon;
        public List<OfferButtonCoin> Coins;
        public List<OfferButtonStar> Stars;

        private Vector3 _hideTarget;

        private OfferMenuButtonSettings Settings
        {
            get { return GameSettings.Instance.OffsetMenuSettings; }
        }

        private void Awake()
        {
            _hideTarget = Root.localPosition;
        }

        public void Show()
        {
            Visible = true;
            UpdateElements(true);
        }

        public void Hide()
        {
            Visible = false;
            UpdateElements(true);
        }

        public void UpdateElements(bool animated)
        {
            Vector3 target = Visible ? Settings.rootShowTarget : _hideTarget;
            LeanTween.cancel(Root.gameObject);
            if (animated)
            {
                LeanTween.moveLocal(Root.gameObject, target, Settings.moveTime).setEaseOutQuad();
            }
            else
            {
                Root.localPosition = target;
            }
        }

        /// <summary>
        /// Dresses the button in the current offer's title, icon and colours; the offer holds one
        /// visuals entry for each coin and star of the button.
        /// </summary>
        public void ResetVisuals()
        {
            TimedIAP offer = TimedOfferManager.Instance.CurrentOffer;
            Title.Display.Set(offer.Title);
            Title.Display.SetColor(offer.TitleVisuals.TextColor);
            Icon.Image.SetSprite(offer.IconVisuals.Image);
            for (int i = 0; i < Coins.Count; i++)
            {
                OfferButtonCoin coin = Coins[i];
                OfferButtonCoin.Visuals visuals = offer.CoinVisuals[i];
                coin.Background.SetColor(visuals.BackgroundColor);
                coin.BackgroundShine.SetColor(visuals.BackgroundShineColor);
                coin.Frame.SetColor(visuals.FrameColor);
                coin.FrameOutline.SetColor(visuals.FrameOutlineColor);
                coin.Shadow.SetColor(visuals.ShadowColor);
            }
            for (int i = 0; i < Stars.Count; i++)
            {
                Stars[i].Background.SetColor(offer.StarVisuals[i].BackgroundColor);
                Stars[i].Foreground.SetColor(offer.StarVisuals[i].ForegroundColor);
            }
        }
    }
}
