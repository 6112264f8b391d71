/*
 * Shows a popup with a newly unlocked skin's localized name and icon, and keeps that SkinFrame so
 * the player's choice can act on it later. Show must run before UseSkin, because UseSkin reads the
 * stored SkinFrame. Hide turns the shop achievement marker on; UseSkin turns it off and queues the
 * skin.
 */
using HyperCasual.Locale;
using SausageRun;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Project.Scripts.Utils.UI
{
    public class ChallengeSkinUnlockedPopup : MonoBehaviour
    {
        public LocaleItem skinNameLocale;
        public Image SkinIcon;
        public SkinFrame SkinFrame;

        /// <summary>
        /// Returns this so a caller can chain further calls onto the shown popup.
        /// </summary>
        public ChallengeSkinUnlockedPopup Show(SkinFrame skin_frame)
        {
            skinNameLocale.SetText(skin_frame.SkinName);
            SkinIcon.sprite = skin_frame.GetUnlockedIcon();
            this.SkinFrame = skin_frame;

            gameObject.SetActiveCustom(true);

            return this;
        }

        public void Hide()
        {
            ShopAchievementMarker.Set(true);
            gameObject.SetActiveCustom(false);
        }

        public void UseSkin()
        {
            ShopAchievementMarker.Set(false);
            // The unlocked skin is equipped when the next run starts.
            ItemManager.NextSkin = SkinFrame.type;
            gameObject.SetActiveCustom(false);
        }
    }
}
