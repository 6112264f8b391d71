/*
 * Revive prompt with a countdown. openWindow sets the message, marks RunData.ReviveShown, starts
 * _timer at WaitTime and shows the close button after two seconds. Update counts down, pausing
 * while the coin shop, main menu, achievements, piggy bank or timed offer popup is visible, and
 * closes the window when time runs out. revive starts the reward-video revive only while time
 * remains.
 */
using UnityEngine;
using UnityEngine.UI;
using SausageRun.Runtime;
using Assets.Project.Scripts.Data;
using SausageRun;
using SausageRun.Data;
using SausageRun.ShopComponents;

namespace SausageRun.UI
{
    public class ContinueUI : BaseWindow
    {
        public TextDisplayPack MessageDisplay;
        public float WaitTime = 8f;
        public Text timerText;
        public GameObject closeButton;

        /// <summary>
        /// Set only by CancelRevive and cleared on each opening.
        /// </summary>
        public bool Cancelled;
        
        /// <summary>
        /// Above 0 while counting down. closeWindow and revive set it to -1, which stops both the
        /// countdown and the label update.
        /// </summary>
        float _timer;
        
        bool ShouldPause()
        {
            return GameplayUI.Instance.ui.coinShop.window.gameObject.activeSelf ||
                GameplayUI.Instance.hud.MainMenuDisplay.activeSelf ||
                GameplayUI.Instance.hud.AchievementsPopup.gameObject.activeSelf ||
                PiggyBankManager.Instance.Popup.gameObject.activeSelf ||
                TimedOfferManager.Instance.Popup.Visible;
        }
        
        protected override void Update()
        {
            base.Update();
            if (_timer > 0)
            {
                if (!ShouldPause())
                {
                    _timer -= Time.deltaTime;
                }
                
                if (_timer <= 0)
                {
                    closeWindow();
                }
            }

            // The label shows the remaining seconds rounded up, for example 7.2 shows 8. When the
            // timer expires, closeWindow has already set it to -1, so the label keeps its last
            // value.
            if (_timer >= 0)
            {
                timerText.text = string.Format(StringHelper.timer, Mathf.Ceil(_timer));
            }
        }

        public override void openWindow(float delay)
        {
            MessageDisplay.Set(SkinAchievementData.GetNearlyThereMessage());
            Cancelled = false;
            RunData.ReviveShown = true;
            targetAlpha = 0.8f;
            closeButton.SetActive(false);
            base.openWindow(delay);
            _timer = WaitTime;
            LogDNA.rvRevive(RVType.Impression);
            // The close button stays hidden until this delayed call. If the window closes first,
            // closeWindow cancels every tween on this object, including this call.
            LeanTween.delayedCall(gameObject, 2f, () => { closeButton.SetActive(true); });
        }

        public void CancelRevive()
        {
            Cancelled = true;
            if (gameObject.activeInHierarchy)
            {
                closeWindow();
            }
        }

        public override void closeWindow()
        {
            LeanTween.cancel(gameObject);
            _timer = -1;
            base.closeWindow();
        }

        /// <summary>
        /// Ignored once the timer is 0 or below, so it cannot fire after expiry or twice. It sets
        /// _timer to -1 and then calls base.closeWindow directly.
        /// </summary>
        public void revive() {
            if (_timer <= 0) {
                return;
            }
            _timer = -1f;
            base.closeWindow();
            LogDNA.rvRevive(RVType.Clicked);
            GameplayUI.Instance.rewardVideoRevive();
        }
    }
}
