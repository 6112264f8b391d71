/*
 * Holds the serializable settings of a timed in-app offer: texts, colors, durations, icons, reward
 * and button visuals. Its expiry is stored in PlayerPrefs under a key built from NameRef.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Data
{
	[Serializable]
    public partial class TimedIAP
    {
        public bool IsObsolete;
        public string NameRef;
        public GameText Title;
        public GameText Subtitle;
        public Color BackgroundColor;
        public Color IconFrameColor;
        public int Hours;
        public int CooldownPeriod;
        public OfferPopupTimer.Visuals Timer;
        public List<OfferPopupIcon.Visuals> Icons;
        public List<string> EffectNames;
        public IAPReward Reward;
        
        public SausuageRun.Data.IAP IAP;
        public OfferTitle.Visuals TitleVisuals;
        public OfferButtonIcon.Visuals IconVisuals;
        public List<OfferButtonCoin.Visuals> CoinVisuals;
        public List<OfferButtonStar.Visuals> StarVisuals;
        public Color StarColorOnPopup;

        /// <summary>
        /// Two offers with the same NameRef share one expiry flag.
        /// </summary>
        public string GenerateExpiredKey() { return NameRef + "_expired"; }
        public bool IsExpired()
        {
            // An obsolete offer counts as expired without reading PlayerPrefs.
            if (IsObsolete) return true;
            var key = GenerateExpiredKey();
            return PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1;
        }

        public void SetExpired()
        {
            var key = GenerateExpiredKey();
            PlayerPrefs.SetInt(key, 1);
        }
    }
}
