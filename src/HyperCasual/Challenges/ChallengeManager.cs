/*
 * Keeps the single active challenge, restores it from saved state at startup, turns gameplay
 * events into challenge progress and hands out rewards. Awake numbers the configured challenges
 * and then restores or seeds the saved one. OnRunStart must run before the Update methods, because
 * it caches the player and the world and booster strings that VerifyLimits checks. Each Update
 * method drops the event when the manager is inactive, the challenge is already complete or the
 * tutorial is running; otherwise it forwards matching events to the challenge and shows the
 * in-game tooltip once the challenge completes. The index stored under LastRewardedChallenge ties
 * GiveChallengeReward, AdvanceIfRewardedOnStartup and IsAllCompleted together, so that a challenge
 * is rewarded once before the next one replaces it.
 */
using System.Collections.Generic;
using UnityEngine;
using SausageRun.Data;

namespace HyperCasual.Challenges
{
    public class ChallengeManager : Singleton<ChallengeManager>
    {
        public ChallengesData challengesData;
        public ChallengeScreens challengeScreens;

        public UnityEngine.UI.Image godmodeButtonImage;

        /// <summary>
        /// Filled from Player.Instance on the first OnRunStart while active. VerifyLimits and the
        /// CombinePowerups update read it, so they rely on a run having started.
        /// </summary>
        private Player player;
        
        /// <summary>
        /// Working copy of the current challenge. Configured values are copied into it with
        /// CopyFrom, and its progress is persisted through its own Load and Save.
        /// </summary>
        private ChallengeData activeChallenge = new ChallengeData();

        /// <summary>
        /// Names of the theme and player type, captured at run start and compared by VerifyLimits
        /// against the challenge's world and booster limits.
        /// </summary>
        private string world = string.Empty;
        private string booster = string.Empty;

        public bool shouldForceWorld = true;

        /// <summary>
        /// Set when a skin reward is unlocked, and cleared by the first read of NewUnllockedSkin.
        /// </summary>
        private string newUnlockedSkin = string.Empty;

        /// <summary>
        /// Stays false until ChallengeScreens.Start sets it. While it is false, OnRunStart, the
        /// progress updates, CompleteUpdateChallenge and AdvanceChallenge do nothing.
        /// </summary>
        [HideInInspector]
        public bool isActive;

        public void Awake()
        {
            Locale.LocaleManager.Instance.Initialize();
            
            activeChallenge.Load();
            Debug.Log("Loaded challenge: " + activeChallenge.index + "/" + challengesData.challenges.Count);
            Debug.Log("Challenge description: [" + activeChallenge.description + "]");
            Debug.Log("Challenge progess " + activeChallenge.progress + "/" + activeChallenge.goal + " " +
                activeChallenge.stepProgress + "/" + activeChallenge.steps);

            // Each configured challenge gets its list position as its index, so an index can be
            // used directly to look up its entry in challenges.
            int index = 0;
            foreach (var data in challengesData.challenges)
            {
                data.index = index;
                ++index;
            }
            // Three cases. Index -1 means nothing was saved, so the first configured challenge is
            // copied in, which needs a non-empty list. Otherwise, the description is rebuilt when
            // UpdateFrom reports true against the configured entry at the saved index, or when the
            // saved description is empty. Each rebuild saves with Save(true), and a saved
            // challenge needing neither is kept as loaded.
            if (activeChallenge.index == -1)
            {
                activeChallenge.CopyFrom(challengesData.challenges[0], 0);
                challengesData.PrepareChallengeDescription(ref activeChallenge);
                activeChallenge.Save(true);
            }
            else if (activeChallenge.UpdateFrom(challengesData.challenges[activeChallenge.index]))
            {
                challengesData.PrepareChallengeDescription(ref activeChallenge);
                activeChallenge.Save(true);
            }
            else if (activeChallenge.description == string.Empty)
            {
                challengesData.PrepareChallengeDescription(ref activeChallenge);
                activeChallenge.Save(true);
            }

            Debug.Log("Loaded challenge: " + activeChallenge.index + "/" + challengesData.challenges.Count);
            Debug.Log("Challenge description: [" + activeChallenge.description + "]");
            Debug.Log("Challenge progess " + activeChallenge.progress + "/" + activeChallenge.goal + " " +
                activeChallenge.stepProgress + "/" + activeChallenge.steps);
        }

        public void FixDescriptionIfNeeded()
        {
        }

        public void OnRunStart()
        {
            // An inactive manager leaves player, world and booster untouched.
            if (!isActive)
            {
                return;
            }
            
            if (player == null)
            {
                player = Player.Instance;
            }
            
            activeChallenge.OnRunStart();
            
            // Enum member names, so the challenge compares plain strings.
            world = GameManager.Instance.themeType.ToString();
            booster = player.CurrentPlayerType.ToString();
        }

        /// <summary>
        /// Saved without checking isActive, so progress from the lost run is kept.
        /// </summary>
        public void OnRunLost()
        {
            Debug.Log("=== save challenge");
            activeChallenge.OnRunLost();
            activeChallenge.Save();
        }

        public bool WasChallengeCompleteDuringRun()
        {
            return activeChallenge.isComplete;
        }

        public void AdvanceIfRewardedOnStartup()
        {
            // -1 means no challenge has been rewarded yet.
            int rewardedChallenge = HCPlayerPrefs.GetInt("LastRewardedChallenge", -1);
            Debug.Log("lastRewarded=" + rewardedChallenge + " activeIndex=" + activeChallenge.index);
            // Advances only when the current challenge is the one last rewarded and is not the
            // final one; the final one stays so IsAllCompleted can report true. AdvanceChallenge
            // also requires isActive and isComplete.
            if (activeChallenge.index == rewardedChallenge && activeChallenge.index < challengesData.challenges.Count - 1)
            {
                AdvanceChallenge();
            }
        }

        /**
         * Replaces the current challenge with the next one in the order.
         *
         * Returns TRUE if a switch was actually done.
         */
        public bool AdvanceChallenge(bool isSkip = false)
        {
            if (!isActive)
            {
                return false;
            }
            // Only a completed challenge can be replaced, so one still in progress is never moved
            // past here.
            if (!activeChallenge.isComplete)
            {
                return false;
            }

            // On the last challenge nothing changes and false is returned. For example, with 5
            // challenges, index 4 stays at 4.
            int index = activeChallenge.index + 1;
            if (index < challengesData.challenges.Count)
            {
                activeChallenge.index = index;
                activeChallenge.CopyFrom(challengesData.challenges[index], index);
            
                challengesData.PrepareChallengeDescription(ref activeChallenge);
            
                activeChallenge.Save(true);

                shouldForceWorld = true;
            }
            else
            {
                return false;
            }

            return true;
        }

        public void DebugMovePrev()
        {
            Debug.Log("DebugMovePrev");
            if (activeChallenge.index == 0)
            {
                return;
            }
            int index = activeChallenge.index - 1;
            activeChallenge.CopyFrom(challengesData.challenges[index], index);
            challengesData.PrepareChallengeDescription(ref activeChallenge);
            activeChallenge.Save(true);

            challengeScreens.ShowMenuChallenge();
        }

        public void DebugMoveNext()
        {
            Debug.Log("DebugMoveNext");
            if (activeChallenge.index == challengesData.challenges.Count - 1)
            {
                return;
            }
            int index = activeChallenge.index + 1;
            activeChallenge.CopyFrom(challengesData.challenges[index], index);
            challengesData.PrepareChallengeDescription(ref activeChallenge);
            activeChallenge.Save(true);

            challengeScreens.ShowMenuChallenge();
        }

        public void DebugCompleteCurrent()
        {
            Debug.Log("DebugCompleteCurrent");
            // Fills progress and steps to their targets and marks the challenge complete, the same
            // state SkipChallengeByRV produces, then redraws the menu card.
            activeChallenge.progress = activeChallenge.goal;
            activeChallenge.stepProgress = activeChallenge.steps;
            activeChallenge.isComplete = true;
            activeChallenge.isNew = false;
            activeChallenge.Save();

            challengeScreens.ShowMenuChallenge();
        }

        public void DebugChangeLanguage()
        {
            challengesData.PrepareChallengeDescription(ref activeChallenge);
            activeChallenge.Save(true);

            challengeScreens.ShowMenuChallenge();
        }
        public void SkipChallengeByRV()
        {
            Debug.Log("SkipChallengeByRV");
            // No reward is given here. GiveChallengeReward pays it when called, because isComplete
            // is now true, provided this index is not already recorded as rewarded. Unlike the
            // debug variant, the menu card is not redrawn.
            activeChallenge.progress = activeChallenge.goal;
            activeChallenge.stepProgress = activeChallenge.steps;
            activeChallenge.isComplete = true;
            activeChallenge.isNew = false;
            activeChallenge.Save();
        }

        public void DebugGodMode()
        {
            // A green tint marks god mode on and grey marks it off. The colour follows the
            // player's flag as read after the toggle.
            Color highLightedColor = new Color(0.22f, 1f, 0.23f, 1f);
            Color normalButtonColor = new Color(0.7f, 0.7f, 0.7f, 1f);

            Player.Instance.toggleGodMode();
            bool gMode = Player.Instance.isGodMode;

            if(godmodeButtonImage != null)
            godmodeButtonImage.color = (gMode == true) ? highLightedColor : normalButtonColor;
        }


        private bool ShouldIgnoreUpdateChallenge()
        {
            if (!isActive)
            {
                return true;
            }
            // Once a challenge is complete, further events are ignored, so its progress stays put
            // until it is replaced. Events during the tutorial never count.
            return activeChallenge.isComplete || GameplayUI.isTutorialEnabled;
        }

        /// <summary>
        /// All three limits must pass. The powerup check receives which of shield, fridge, shrink
        /// and enlarge are active at the moment of the event.
        /// </summary>
        private bool VerifyLimits()
        {
            if (!activeChallenge.VerifyWorld(world))
            {
                return false;
            }
            if (!activeChallenge.VerifyBooster(booster))
            {
                return false;
            }
            if (!activeChallenge.VerifyPowerup(
                player.isShieldActive, player.isFridgeActive, player.isShrinkActive, player.isEnlargeActive))
            {
                return false;
            }
            return true;
        }

        public void UpdateCollectCoins(int coins, string coinType)
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            if (!VerifyLimits())
            {
                return;
            }
            bool isProgressComplete = false;
            // Coin events count only for CollectCoins challenges. The coin type is passed as the
            // key together with the amount.
            if (activeChallenge.type == ChallengeType.CollectCoins)
            {
                isProgressComplete = activeChallenge.UpdateProgress(coinType, coins);
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        public void UpdateScorePoints(int points)
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            if (!VerifyLimits())
            {
                return;
            }
            bool isProgressComplete = false;
            // Score events also drive PlayRounds and PlayAs. These add 1 rather than the points,
            // and only while isProgressChangedInrun is false.
            if (activeChallenge.type == ChallengeType.ScorePoints)
            {
                isProgressComplete = activeChallenge.UpdateProgress(string.Empty, points);
            }
            else if (activeChallenge.type == ChallengeType.PlayRounds && !activeChallenge.isProgressChangedInrun)
            {
                isProgressComplete = activeChallenge.UpdateProgress(string.Empty, 1);
            }
            else if (activeChallenge.type == ChallengeType.PlayAs && !activeChallenge.isProgressChangedInrun)
            {
                isProgressComplete = activeChallenge.UpdateProgress(string.Empty, 1);
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        public void UpdateCollectPowerup(string powerup)
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            if (!VerifyLimits())
            {
                return;
            }
            bool isProgressComplete = false;
            if (activeChallenge.type == ChallengeType.CollectPowerups)
            {
                isProgressComplete = activeChallenge.UpdateProgress(powerup, 1);
            }
            // CombinePowerups sets progress outright to the number of powerups active at once. For
            // example, 2 active powerups set progress to 2 rather than adding 2.
            if (activeChallenge.type == ChallengeType.CombinePowerups)
            {
                isProgressComplete = activeChallenge.SetProgress(
                    string.Empty,
                    player.ActivePowerups());
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        /// <summary>
        /// Not passed through VerifyLimits, so world, booster and powerup limits never block it.
        /// </summary>
        public void UpdateSelectPlayerType(string playerType)
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            bool isProgressComplete = false;
            if (activeChallenge.type == ChallengeType.SelectPlayerType)
            {
                isProgressComplete = activeChallenge.UpdateProgress(playerType, 1);
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        /// <summary>
        /// Like player type selection, revives skip VerifyLimits.
        /// </summary>
        public void UpdateRevive()
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            bool isProgressComplete = false;
            if (activeChallenge.type == ChallengeType.Revive)
            {
                isProgressComplete = activeChallenge.UpdateProgress(string.Empty, 1);
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        public void UpdateDodgeObstacle(string obstacle, int count)
        {
            if (ShouldIgnoreUpdateChallenge())
            {
                return;
            }
            if (!VerifyLimits())
            {
                return;
            }
            // When the challenge names a target group, only obstacles listed in that group in
            // challengesData count. An empty target accepts any obstacle.
            if (activeChallenge.target != string.Empty && 
                !challengesData.IsObstacleInTarget(activeChallenge.target, obstacle))
            {
                return;
            }
            bool isProgressComplete = false;
            if (activeChallenge.type == ChallengeType.DodgeObstacles)
            {
                // The target is passed instead of the obstacle name, so every obstacle of the
                // group adds to the same counter.
                isProgressComplete = activeChallenge.UpdateProgress(activeChallenge.target, count);
            }
            if (isProgressComplete)
            {
                CompleteUpdateChallenge();
            }
        }

        /// <summary>
        /// Reached only after UpdateProgress or SetProgress returned true. The completion log and
        /// tooltip fire only if isComplete is also set.
        /// </summary>
        private void CompleteUpdateChallenge()
        {
            if (!isActive)
            {
                return;
            }
            if (activeChallenge.isComplete)
            {
                Debug.Log("show tooltip");
                SausageRun.LogDNA.missionCompleted();
                challengeScreens.ShowIngameTooltip();
            }
        }

        public string GetChallengeTitle()
        {
			ChallengeDescriptionBuilder builder = new ChallengeDescriptionBuilder();
            return builder.GetChallengeTitle(activeChallenge, challengesData.challenges.Count);
        }

        /// <summary>
        /// True only for a skin reward the player does not yet own. An owned skin falls back to
        /// coins, both in GiveChallengeReward and on the reward widget.
        /// </summary>
        public bool IsSkinRewardAvailable()
        {
            if (activeChallenge.rewardType != RewardType.Skin)
            {
                return false;
            }
            SkinInformation skinInfo = SkinData.Instance.GetInfo(activeChallenge.rewardName);
            return !ItemManager.isAvailable(skinInfo.Type);
        }

        /// <summary>
        /// Only skin rewards have an image, and the icon is chosen for the player's current type.
        /// </summary>
        public Sprite GetRewardImage()
        {
            if (activeChallenge.rewardType == RewardType.NoReward)
            {
                return null;
            }
            else if (activeChallenge.rewardType == RewardType.Coins)
            {
                return null;
            }
            SkinInformation skinInfo = SkinData.Instance.GetInfo(activeChallenge.rewardName);
            return skinInfo.IconPack.Get(Player.Instance.playerType, false);
        }

        /// <summary>
        /// Everything is done when the last challenge is complete and its reward recorded. For
        /// example, with 5 challenges: index 4, complete, and LastRewardedChallenge 4.
        /// </summary>
        public bool IsAllCompleted()
        {
            int rewardedChallenge = HCPlayerPrefs.GetInt("LastRewardedChallenge", -1);

            if (activeChallenge.index == challengesData.challenges.Count - 1 && 
                activeChallenge.isComplete && rewardedChallenge == activeChallenge.index)
            {
                return true;
            }
            return false;
        }

        public ChallengeData GetActivechallenge()
        {
            return activeChallenge;
        }

        /// <summary>
        /// The counter is raised before the comparison, so the number put in place of {0} is
        /// 1-based: a skin rewarded by the third challenge gives 3. If no challenge rewards the
        /// skin, the translated template is returned with {0} left in it.
        /// </summary>
        public string GetUnlockTextForSkin(string skinName)
        {
            string result = Locale.LocaleManager.Instance.Translate("StoreUnlockedText");
            int index = 0;
            foreach (ChallengeData data in challengesData.challenges)
            {
                ++index;
                if (data.rewardName == skinName)
                {
                    result = result.Replace("{0}", index.ToString());
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Read-once: returns the last unlocked skin name and clears it, so a second read gives an
        /// empty string.
        /// </summary>
        public string NewUnllockedSkin
        {
            get
            {
                string result = newUnlockedSkin;
                newUnlockedSkin = string.Empty;
                return result;
            }
        }

        /// <summary>
        /// Pays at most once per challenge index. Completed challenges whose index already equals
        /// LastRewardedChallenge are skipped, and the index is recorded after paying. NoReward only
        /// records the index.
        /// </summary>
        public void GiveChallengeReward()
        {
            int rewardedChallenge = HCPlayerPrefs.GetInt("LastRewardedChallenge", -1);
            if (!activeChallenge.isComplete || activeChallenge.index == rewardedChallenge)
            {
                return;
            }

            if (activeChallenge.rewardType == RewardType.NoReward)
            {
                HCPlayerPrefs.SetInt("LastRewardedChallenge", activeChallenge.index);
                return;
            }
            if (activeChallenge.rewardType == RewardType.Coins)
            {
                Player.Instance.AddChallengeCoins(activeChallenge.rewardAmount);
            }
            // A skin the player already owns pays rewardAmount coins instead.
            if (activeChallenge.rewardType == RewardType.Skin)
            {
                if (IsSkinRewardAvailable())
                {
                    SkinInformation skinInfo = SkinData.Instance.GetInfo(activeChallenge.rewardName);
                    ItemManager.unlock(skinInfo.Type);
                    newUnlockedSkin = skinInfo.SkinName;
                }
                else
                {
                    Player.Instance.AddChallengeCoins(activeChallenge.rewardAmount);
                }
            }
            HCPlayerPrefs.SetInt("LastRewardedChallenge", activeChallenge.index);
        }

        /// <summary>
        /// Lists skin rewards in challenge order. It keeps the skins of the current and later
        /// challenges, plus earlier ones the player owns; earlier skins the player does not own are
        /// left out.
        /// </summary>
        public List<string> GetOrderedSkinRewards()
        {
            List<string> names = new List<string>();
            foreach (ChallengeData data in challengesData.challenges)
            {
                if (data.rewardType == RewardType.Skin)
                {
                    SkinInformation skinInfo = SkinData.Instance.GetInfo(data.rewardName);
                    bool avail = ItemManager.isAvailable(skinInfo.Type);
                    if (data.index >= activeChallenge.index || avail)
                    {
                        names.Add(data.rewardName);
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// The reverse of the filter above: true when a challenge before the current one rewards
        /// this skin and the player does not own it.
        /// </summary>
        public bool IsChallengeSkinUnobtainable(string skinName)
        {
            foreach (ChallengeData data in challengesData.challenges)
            {
                if (data.rewardType == RewardType.Skin && 
                    data.index < activeChallenge.index && data.rewardName == skinName)
                {
                    SkinInformation skinInfo = SkinData.Instance.GetInfo(data.rewardName);
                    if (!ItemManager.isAvailable(skinInfo.Type))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
