/*
 * Fills challenge card widgets from a ChallengeData: the title, the description, a progress count
 * with a fill bar, and a reward icon. ChallengeHud is the entry point and passes values on to the
 * description, progress and reward components. ChallengeHud, ChallengeDescriptionUI and
 * ChallengeRewardUI skip unassigned widgets, so one script can serve cards that leave some widgets
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using HyperCasual.Locale;

namespace HyperCasual.Challenges
{
    public class ChallengeDescriptionUI : MonoBehaviour
    {
        public Text text;
        public LocaleItem localeText;

        /// <summary>
        /// Writes to the plain text and to the localized text item, whichever are assigned.
        /// </summary>
        public void SetValues(string description)
        {
            if (text != null)
            {
                text.text = description;
            }
            if (localeText != null)
            {
                localeText.SetText(description);
            }
        }
    }

    public class ChallengeHud : MonoBehaviour
    {
        public Text menuTitle;
        public Text ingameTitle;
        public LocaleItem menuLocaleTitle;
        public LocaleItem ingameLocaleTitle;
        public ChallengeDescriptionUI descriptionUI;
        public ChallengeProgressUI progressUI;
        public ChallengeRewardUI rewardUI;

        private ChallengeManager challengeManager = null;

        /// <summary>
        /// The title comes from the manager's active challenge, while the description, progress and
        /// reward come from data. The calls in ChallengeScreens pass the active challenge.
        /// </summary>
        public void UpdateChallenge(ChallengeData data)
        {
            if (challengeManager == null)
            {
                challengeManager = Singleton<ChallengeManager>.Instance;
            }
            string title = challengeManager.GetChallengeTitle();
            if (menuTitle != null)
            {
                menuTitle.text = title;
            }
            if (ingameTitle != null)
            {
                ingameTitle.text = title;
            }
            if (menuLocaleTitle != null)
            {
                menuLocaleTitle.SetText(title);
            }
            if (ingameLocaleTitle != null)
            {
                ingameLocaleTitle.SetText(title);
            }
            if (descriptionUI != null)
            {
                descriptionUI.SetValues(data.description);
            }
            if (progressUI != null)
            {
                // The step count is shown when the challenge has several steps or inRuns is 1; for
                // example, stepProgress 1 of 3 steps shows 1/3. Otherwise, raw progress against
                // goal is shown.
                if (data.steps > 1 || data.inRuns == 1)
                {
                    progressUI.SetValues(data.stepProgress, data.steps);
                }
                else
                {
                    progressUI.SetValues(data.progress, data.goal);
                }
            }
            if (rewardUI != null)
            {
                // A skin the player already owns is shown as coins with the same amount, matching
                // what GiveChallengeReward pays.
                if (data.rewardType == RewardType.Skin && !challengeManager.IsSkinRewardAvailable())
                {
                    rewardUI.SetValues(RewardType.Coins, "x" + data.rewardAmount, null);
                }
                else
                {
                    rewardUI.SetValues(data.rewardType, "x" + data.rewardAmount, 
                    challengeManager.GetRewardImage());
                }
            }
        }
    }

    public class ChallengeProgressUI : MonoBehaviour
    {
        public Text progressText;
        public Image progressImage;

        /// <summary>
        /// The text shows progress/goal and the bar fills by their ratio; for example, 250 of 1000
        /// gives 0.25.
        /// </summary>
        public void SetValues(int progress, int goal)
        {
            progressText.text = string.Empty + progress + "/" + goal;
            progressImage.fillAmount = ((float)progress) / goal;
        }
    }

    public class ChallengeRewardUI : MonoBehaviour
    {
        public Image noRewardIcon;
        public Image coinsRewardIcon;
        public Image skinIcon;
        public Image bgIcon;
        public Image bgFrame;
        public Text text;

        public Color noRewardBgColor;
        public Color coinsBgColor;
        public Color skinBgColor;

        [Header("BG")]
        public bool showBGForNoReward = true;
        
        /// <summary>
        /// Shows only the icon for the given reward kind. The amount text is visible only for
        /// coins, and the background and frame are hidden for NoReward unless showBGForNoReward is
        /// set.
        /// </summary>
        public void SetValues(RewardType reward, string description, Sprite icon)
        {
            bool noReward = reward == RewardType.NoReward;
            bool coins = reward == RewardType.Coins;
            bool skin = reward == RewardType.Skin;

            if (text != null)
            {
                text.text = description;

                text.gameObject.SetActive(coins);
            }
            if (noRewardIcon != null)
            {
                noRewardIcon.gameObject.SetActive(noReward);
            }
            if (coinsRewardIcon != null)
            {
                coinsRewardIcon.gameObject.SetActive(coins);
            }
            if (skinIcon != null)
            {
                skinIcon.sprite = icon;

                skinIcon.gameObject.SetActive(skin);
            }
            if (bgIcon != null)
            {
                if (noReward)
                {
                    bgIcon.color = noRewardBgColor;
                }
                else if (coins)
                {
                    bgIcon.color = coinsBgColor;
                }
                else if (skin)
                {
                    bgIcon.color = skinBgColor;
                }

                bgIcon.gameObject.SetActive(showBGForNoReward || !noReward);
            }
            if (bgFrame != null)
            {
                bgFrame.gameObject.SetActive(showBGForNoReward || !noReward);
            }
        }
    }
}
