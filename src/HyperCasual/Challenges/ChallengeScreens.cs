/*
 * Drives the challenge cards on screen: the menu card or its all-completed replacement, an in-game
 * tooltip, and the completed and new challenge cards that slide in and out with LeanTween. Start
 * caches the manager, marks it active, and parks the sliding cards at the off-screen x taken from
 * positionOut. OnInitMenu and AttemptAdvanceChallangeInMenu check whether the current challenge is
 * complete but not yet rewarded. If so, they run ReplaceChallengeCoro, which shows the completed
 * card, pays the reward, advances and redraws the menu, with menuBlocker switched on for the whole
 * sequence.
 */
using System.Collections;
using UnityEngine;

namespace HyperCasual.Challenges
{
    public class ChallengeScreens : MonoBehaviour
    {
        public GameObject positionIn;
        public GameObject positionOut;

        public ChallengeHud menuDisplay;
        public ChallengeHud comingSoonDisplay;
        public ChallengeHud ingameTooltip;
        public ChallengeHud completedChallengeDisplay;
        public ChallengeHud newChallengeDisplay;
        public GameObject menuBlocker;
        
        private ChallengeManager challengeManager;

        private GameplayUI guiController;

        /// <summary>
        /// Resting and off-screen local positions. The off-screen ones keep y and z and take only x
        /// from positionOut.
        /// </summary>
        private Vector3 displayPositionIn;
        private Vector3 displayPositionOut;
        private Vector3 tooltipPositionIn;
        private Vector3 tooltipPositionOut;

        private Coroutine gameoverCountdown;
        
        /// <summary>
        /// Set while a reward sequence runs from the menu entry points. ReplaceChallengeCoro then
        /// skips the new challenge card.
        /// </summary>
        private bool isInitRewardActive = false;

        private void Awake()
        {
            guiController = GameplayUI.Instance;
        }

        private void Start()
        {
            challengeManager = ChallengeManager.Instance;
            challengeManager.isActive = true;

            // default challenge display transform values

            displayPositionIn = positionIn.transform.localPosition;
            // The off-screen position copies the resting one and replaces only x, so the cards
            // slide horizontally.
            displayPositionOut = displayPositionIn;
            displayPositionOut.x = positionOut.transform.localPosition.x;

            tooltipPositionIn = ingameTooltip.transform.localPosition;
            tooltipPositionOut = tooltipPositionIn;
            tooltipPositionOut.x = positionOut.transform.localPosition.x;

            Vector3 tempPosition;
            
            // The cards are moved off-screen before being enabled below, so enabling them shows
            // nothing until a slide brings them in.
            tempPosition = ingameTooltip.transform.localPosition;
            tempPosition.x = tooltipPositionOut.x;
            ingameTooltip.transform.localPosition = tempPosition;

            tempPosition = completedChallengeDisplay.transform.localPosition;
            tempPosition.x = displayPositionOut.x;
            completedChallengeDisplay.transform.localPosition = tempPosition;

            tempPosition = newChallengeDisplay.transform.localPosition;
            tempPosition.x = displayPositionOut.x;
            newChallengeDisplay.transform.localPosition = tempPosition;
            

            // enable challenge displays
            ingameTooltip.gameObject.SetActive(true);
            completedChallengeDisplay.gameObject.SetActive(true);
            newChallengeDisplay.gameObject.SetActive(true);

            HideMenuChallenge();

            menuBlocker.SetActive(false);
        }

        private void OnDestroy()
        {
        }

        public IEnumerator OnInitMenu()
        {
            // Waits one frame, so that Start, which caches challengeManager and sets isActive, has
            // run when this coroutine is started in the same frame.
            yield return null;
            if (!challengeManager.isActive)
            {
                yield break;
            }
            // A challenge whose reward was already recorded is advanced first, and the menu then
            // shows the result.
            challengeManager.AdvanceIfRewardedOnStartup();
            ShowMenuChallenge();
            
            challengeManager.shouldForceWorld = true;

            ChallengeData challenge = challengeManager.GetActivechallenge();
            int rewardedChallenge = HCPlayerPrefs.GetInt("LastRewardedChallenge", -1);

            // Only a completed challenge whose reward is not yet recorded gets the reward
            // sequence.
            if (!challenge.isComplete || challenge.index == rewardedChallenge)
            {
                yield break;
            }
            
            menuBlocker.SetActive(true);
            isInitRewardActive = true;
            yield return StartCoroutine(ReplaceChallengeCoro());
            isInitRewardActive = false;
            menuBlocker.SetActive(false);

            challengeManager.shouldForceWorld = true;
            ShowMenuChallenge();

            // Checks once more, in case the challenge now current is also complete and unrewarded.
            yield return StartCoroutine(AttemptAdvanceChallangeInMenu());
        }

        public void OnLoseRun()
        {
            Vector3 tempPosition = ingameTooltip.transform.localPosition;
            tempPosition.x = tooltipPositionOut.x;
            ingameTooltip.transform.localPosition = tempPosition;
        }

        public IEnumerator AttemptAdvanceChallangeInMenu()
        {
            ChallengeData challenge = challengeManager.GetActivechallenge();
            challengeManager.shouldForceWorld = true;
            int rewardedChallenge = HCPlayerPrefs.GetInt("LastRewardedChallenge", -1);

            if (!challenge.isComplete || challenge.index == rewardedChallenge)
            {
                yield break;
            }
            
            isInitRewardActive = true;
            yield return StartCoroutine(ReplaceChallengeCoro());
            isInitRewardActive = false;
            
            challengeManager.shouldForceWorld = true;
            ShowMenuChallenge();
        }

        private void OnRestart()
        {
        }

        /// <summary>
        /// Returns true when a challenge card is shown, and false for the all-completed card or an
        /// inactive manager.
        /// </summary>
        public bool ShowMenuChallenge()
        {
            ChallengeData challenge = challengeManager.GetActivechallenge();
            if (!challengeManager.isActive)
            {
                return false;
            }
            bool allCompleted = challengeManager.IsAllCompleted();
            if (allCompleted)
            {
                comingSoonDisplay.gameObject.SetActive(true);
                menuDisplay.gameObject.SetActive(false);
            }
            else
            {
                challengeManager.FixDescriptionIfNeeded();
                menuDisplay.UpdateChallenge(challengeManager.GetActivechallenge());
                menuDisplay.gameObject.SetActive(true);
                comingSoonDisplay.gameObject.SetActive(false);
            }
            return !allCompleted;
        }

        public bool IsChallengeAvailable()
        {
            return !challengeManager.IsAllCompleted();
        }

        public void HideMenuChallenge()
        {
            menuDisplay.gameObject.SetActive(false);
            comingSoonDisplay.gameObject.SetActive(false);
        }

        public void ShowIngameTooltip()
        {
            Debug.Log("ShowIngameTooltip");
            StartCoroutine(ShowIngameTooltipCoro());
        }

        /// <summary>
        /// With the default timings, the tooltip takes 0.5 s to slide to x 0, stays 1 s and leaves
        /// in 0.5 s, 2 s in all.
        /// </summary>
        public IEnumerator ShowIngameTooltipCoro()
        {
            Debug.Log("ShowIngameTooltipCoro");
            if (!challengeManager.isActive)
            {
                yield break;
            }
            ingameTooltip.UpdateChallenge(challengeManager.GetActivechallenge());
            LeanTween.moveLocalX(ingameTooltip.gameObject, 0, challengeManager.challengesData.ingameEnterTime);
            yield return new WaitForSeconds(challengeManager.challengesData.ingameEnterTime);
            
            yield return new WaitForSeconds(challengeManager.challengesData.ingameStayTime);

            LeanTween.moveLocalX(ingameTooltip.gameObject, tooltipPositionOut.x, challengeManager.challengesData.ingameExitTime);
            yield return new WaitForSeconds(challengeManager.challengesData.ingameExitTime);
            Debug.Log("ShowIngameTooltipCoro done");
        }

        public void ReplaceChallenge()
        {
            StartCoroutine(ReplaceChallengeCoro());
        }

        /// <summary>
        /// Blocks the menu, slides in the completed card, pays the reward once the card has
        /// arrived, waits, slides the card out, then advances. The new challenge card follows only
        /// when advancing succeeded, isInitRewardActive is false and showNewChallengeHud is set.
        /// Every path ends by redrawing the menu and removing the blocker. With the default
        /// timings, the completed card alone takes 3 s.
        /// </summary>
        public IEnumerator ReplaceChallengeCoro()
        {
            if (!challengeManager.isActive)
            {
                yield break;
            }
            menuBlocker.SetActive(true);

            ChallengeData data = challengeManager.GetActivechallenge();
            completedChallengeDisplay.UpdateChallenge(data);
            LeanTween.moveLocalX(completedChallengeDisplay.gameObject, 0, challengeManager.challengesData.completedEnterTime);
            yield return new WaitForSeconds(challengeManager.challengesData.completedEnterTime);

            challengeManager.GiveChallengeReward();

            yield return new WaitForSeconds(challengeManager.challengesData.completedStayTime);

            LeanTween.moveLocalX(completedChallengeDisplay.gameObject, displayPositionOut.x, 
                challengeManager.challengesData.completedExitTime);
            yield return new WaitForSeconds(challengeManager.challengesData.completedExitTime);

            bool challengeUpdated = challengeManager.AdvanceChallenge();
            data = challengeManager.GetActivechallenge();
            challengeManager.shouldForceWorld = true;

            if (!challengeUpdated || isInitRewardActive || !challengeManager.challengesData.showNewChallengeHud)
            {
                ShowMenuChallenge();
                menuBlocker.SetActive(false);
                yield break;
            }
            
            newChallengeDisplay.UpdateChallenge(data);
            LeanTween.moveLocalX(newChallengeDisplay.gameObject, 0, challengeManager.challengesData.newEnterTime);
            yield return new WaitForSeconds(challengeManager.challengesData.newEnterTime);

            yield return new WaitForSeconds(challengeManager.challengesData.newStayTime);



            // Snaps the completed card back to its off-screen x before the new card leaves.
            Vector3 tempPosition = completedChallengeDisplay.transform.localPosition;
            tempPosition.x = displayPositionOut.x;
            completedChallengeDisplay.transform.localPosition = tempPosition;

            LeanTween.moveLocalX(newChallengeDisplay.gameObject, displayPositionOut.x, 
                challengeManager.challengesData.newExitTime);
            yield return new WaitForSeconds(challengeManager.challengesData.newExitTime);

            ShowMenuChallenge();
            menuBlocker.SetActive(false);
        }
    }
}
