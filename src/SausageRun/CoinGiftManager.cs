/*
 * Runs the free-coin gift flow. ShowGiftBox checks the connection, rolls a reward into
 * CurrentCoinsGiftValue and opens the panel. OpenGiftBox plays an opening animation, and
 * RequestVideoForDoubleGift starts a rewarded video. GiveGift or GiveDoubleGift then pays out,
 * adding coins to UserState and setting the next cooldown. IsDouble and isGivingDoubleCoins carry
 * state between these calls, so ShowGiftBox has to run before a payout for the rolled value to be
 * current.
 */
using System.Diagnostics;
using SausageRun.Data;
using SausageRun.Settings;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace SausageRun
{
    /// <summary>
    /// Scene component that publishes itself through Instance in Awake. Animator must be assigned,
    /// and the four trigger strings should name parameters in its controller.
    /// </summary>
    public class CoinGiftManager : BaseBehavior
    {
        public Animator Animator;
        public string   NormalCollectionTrigger;
        public string   DoubleCollectionTrigger;
        public string   OpenBoxNoVideoTrigger;
        public string   OpenBoxWithVideoTrigger;

        /// <summary>
        /// Set by GiveDoubleGift and cleared only by ShowGiftBox, so after one double payout
        /// RequestVideoForDoubleGift returns at once until the next box is shown.
        /// </summary>
        private bool isGivingDoubleCoins;

        public static CoinGiftManager Instance { get; private set; }

        public bool IsDouble              { get; private set; }
        public int  CurrentCoinsGiftValue { get; private set; }

        public GameplayUI    FlowManager => Singleton<GameplayUI>.Instance;
        public ForegroundUI  UI          => FlowManager.ui;
        
        public float WaitPeriod       => GameSettings.Instance.FreeCoinsSettings.hoursInBetween;
        /// <summary>
        /// Read inside GiveGift, so IsDouble has to be set before that call for the double
        /// animation to be picked.
        /// </summary>
        public string CollectionTrigger => IsDouble ? DoubleCollectionTrigger : NormalCollectionTrigger;

        public PSDKManager            PSDK      => Singleton<PSDKManager>.Instance;
        public PsdkEventSystem        PSDKEvent => PsdkSingleton<PsdkEventSystem>.Instance;
        
        public void Cancel()
        {
            Animator.gameObject.SetActive(false);
            Runtime.FreeCoinsDisplay.Instance.Show();
        }

        public void Awake()
        {
            Debug.Log("Coin Gift Manager::Waking Up");
            // The last component to wake replaces Instance; before any Awake it is null.
            Instance = this;
        }

        public void ShowGiftBox()
        {
            if (!InternetManager.Instance.IsConnected)
            {
                UI.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
                return;
            }

            IsDouble             = false;
            isGivingDoubleCoins  = false;
            // Unity's integer Random.Range excludes its upper bound: a player holding 5 coins gets
            // 60, and one holding 10 or more gets 30 to 59.
            CurrentCoinsGiftValue = UserState.coins < 10 ? 60 : Random.Range(30, 60); 
            
            UI.freeCoinsPanel.activate(CurrentCoinsGiftValue);
            Runtime.FreeCoinsDisplay.Instance.Hide();
        }

        public void OpenGiftBox()
        {
            // Reset so that a payout straight after opening counts single unless GiveDoubleGift
            // sets it again.
            IsDouble = false;
            
            var trigger = SelectOpenTrigger();
            Animator.SetTrigger(trigger);
            
            // The impression is logged only when the animation offering the video was chosen.
            if (trigger == OpenBoxWithVideoTrigger)
            {
                LogDNA.rvCoinsFree(RVType.Impression);
            }
        }

        public void RequestVideoForDoubleGift()
        {
            if (isGivingDoubleCoins)
            {
                return;
            }
            
            if (!InternetManager.Instance.IsConnected)
            {
                UI.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
                return;
            }
            
            FlowManager.RewardedVideoType = RewardedVideoType.DoubleGift;
            if (!PSDK.showRewardVideo())
            {
                UI.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
                return; 
            }
            
            LogDNA.rvCoinsFree(RVType.Clicked);
            MovementEffects.Timing.KillCoroutines(FlowManager.GUID);
            PSDK.hideBanners();
            
            UI.loadingIndicator.SetLoggedActive(true);
        }

        /// <summary>
        /// The label and the coin total are doubled separately, here for the text and in GiveGift
        /// through IsDouble; a 45 gift shows +90 and adds 90 coins.
        /// </summary>
        public void GiveDoubleGift()
        {
            IsDouble             = true;
            isGivingDoubleCoins  = true;
            
            var value = CurrentCoinsGiftValue * 2;
            UI.freeCoinsPanel.label.text = string.Format("+{0}", value);
            
            GiveGift();
            
            LogDNA.rvCoinsFree(RVType.Watched);
        }
        
        public void GiveGift()
        {
            Debug.Log("Coin Gift Manager::Giving Gift");
            
            UserState.firstPlay              = false;
            // With hoursInBetween of 4, the next gift falls due four hours after the current
            // unbiased UTC time; the notification is scheduled only after this cooldown is stored.
            FlowManager.FreeCoinsCooldown     = UnbiasedTime.Instance.UtcNow().AddHours(WaitPeriod);
            FlowManager.AttemptScheduleFreeCoinNotif();
            Animator.SetTrigger(CollectionTrigger);
            
            var multiplier = IsDouble ? 2 : 1;
            UserState.coins += CurrentCoinsGiftValue * multiplier;
            
            Runtime.FreeCoinsDisplay.Instance.Show();
            
            AttemptVibrate();
        }
        
        /// <summary>
        /// Calls to this method are compiled only in Android or iOS builds; elsewhere the call in
        /// GiveGift is removed.
        /// </summary>
        [Conditional("UNITY_ANDROID")]
        [Conditional("UNITY_IOS")]
        private void AttemptVibrate()
        {
            if (UserState.isVibrateEnabled)
            {
                Handheld.Vibrate();
            }
        }
    
        private string SelectOpenTrigger()
        {
            if (!InternetManager.Instance.IsConnected)
            {
                return OpenBoxNoVideoTrigger;
            }

            if (!PSDKManager.Instance.IsRewardVideoReady())
            {
                return OpenBoxNoVideoTrigger;
            }
                
            return OpenBoxWithVideoTrigger;
        }
        
    }
}
