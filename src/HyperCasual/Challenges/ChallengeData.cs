/*
 * Holds one challenge's definition (type, target, goal, steps, run window, limits, reward) and its
 * progress, and persists both under fixed ActiveChallenge_ keys through HCPlayerPrefs. The run
 * hooks form a cycle: OnRunStart clears the per-run flags and may zero progress, UpdateProgress or
 * SetProgress count toward the goal during the run, and OnRunLost may restart a run window or an
 * in-row streak. CopyFrom and UpdateFrom load a new definition and reset progress. Save writes
 * progress, plus the definition when isFullSave is set, and Load reads everything back.
 */
using HyperCasual.Locale;
using UnityEngine;

namespace HyperCasual.Challenges
{
    [System.Serializable]
    public class ChallengeData
    {
        public ChallengeType type;
        /// <summary>
        /// An empty target lets UpdateProgress count any target; otherwise updatedTarget must equal
        /// it exactly.
        /// </summary>
        public string target;
        /// <summary>
        /// Amount that completes one step; CopyChallengeParams turns a zero or negative goal into
        /// 10.
        /// </summary>
        public int goal;

        /// <summary>
        /// Run window: 0 means no limit, 1 means the goal must be met within one run (progress is
        /// zeroed at each OnRunStart), and larger values are counted in runsProgress and restarted
        /// by OnRunLost once used up.
        /// </summary>
        public int inRuns;

        /// <summary>
        /// Number of times the goal must be reached; above 1, progress restarts at 0 after each
        /// step and the displayed progress counts steps.
        /// </summary>
        public int steps;
        /// <summary>
        /// Only matters with steps above 1: a lost run that earned no step resets the step count.
        /// </summary>
        public bool inRow;

        [Header("Reward")]
        public RewardType rewardType;
        public int rewardAmount;
        public string rewardName;

        /// <summary>
        /// Progress toward goal within the current step; zeroed at each new step and, for one-run
        /// or multi-step challenges, at every run start.
        /// </summary>
        [HideInInspector]
        public int progress;

        [HideInInspector]
        public int stepProgress;

        [HideInInspector]
        public bool isComplete;

        /// <summary>
        /// Set when progress changes in the current run; cleared by OnRunStart and ResetProgress.
        /// </summary>
        [HideInInspector]
        public bool isProgressChangedInrun;

        /// <summary>
        /// Set once a step is earned in this run; while true both progress methods return false
        /// without changes, so at most one step is earned per run.
        /// </summary>
        [HideInInspector]
        public bool isStepChangedInRun;

        /// <summary>
        /// Counts run starts while inRuns is above 0; OnRunLost compares it with inRuns.
        /// </summary>
        [HideInInspector]
        public int runsProgress;

        [HideInInspector]
        public int lastDisplayedProgress;

        /// <summary>
        /// Filled by ChallengeDescriptionBuilder and stored only by a full Save.
        /// </summary>
        [HideInInspector]
        public string description;

        /// <summary>
        /// Each limit is empty for no restriction, in which case the matching Verify method accepts
        /// any value.
        /// </summary>
        public string worldLimit = string.Empty;
        public string boosterLimit = string.Empty;
        public string powerupLimit = string.Empty;

        public int difficulty = 1;

        /// <summary>
        /// Zero-based position, shown in titles as index + 1; -1 when no index was saved.
        /// </summary>
        [HideInInspector]
        public int index = -1;

        /// <summary>
        /// Cleared by the first OnRunStart, which also forces a save; CopyFrom sets it again.
        /// </summary>
        [HideInInspector]
        public bool isNew = true;

        /// <summary>
        /// Each HCPlayerPrefs setter flushes at once, so a full save does 19 writes and a progress
        /// save 6. A progress save leaves stored definition keys untouched, so a changed definition
        /// needs isFullSave.
        /// </summary>
        public void Save(bool isFullSave = false)
        {
            if (isFullSave)
            {
                HCPlayerPrefs.SetInt("ActiveChallenge_Type", (int)type);
                HCPlayerPrefs.SetString("ActiveChallenge_target", target);
                HCPlayerPrefs.SetInt("ActiveChallenge_Goal", goal);
                HCPlayerPrefs.SetInt("ActiveChallenge_Runs", inRuns);
                HCPlayerPrefs.SetBool("ActiveChallenge_InRow", inRow);
                HCPlayerPrefs.SetInt("ActiveChallenge_Steps", steps);
                HCPlayerPrefs.SetString("ActiveChallenge_World", worldLimit);
                HCPlayerPrefs.SetString("ActiveChallenge_Booster", boosterLimit);
                HCPlayerPrefs.SetString("ActiveChallenge_Powerup", powerupLimit);
                HCPlayerPrefs.SetString("ActiveChallenge_Description", description);
                HCPlayerPrefs.SetInt("ActiveChallenge_RewardType", (int)rewardType);
                HCPlayerPrefs.SetInt("ActiveChallenge_RewardAmount", rewardAmount);
                HCPlayerPrefs.SetString("ActiveChallenge_RewardName", rewardName);
            }

            Debug.Log("Saving challenge: " + ToString());
            HCPlayerPrefs.SetInt("ActiveChallenge_Index", index);
            HCPlayerPrefs.SetInt("ActiveChallenge_Progress", progress);
            HCPlayerPrefs.SetInt("ActiveChallenge_RunsProgress", runsProgress);
            HCPlayerPrefs.SetInt("ActiveChallenge_StepProgress", stepProgress);
            HCPlayerPrefs.SetBool("ActiveChallenge_IsNew", isNew);
            HCPlayerPrefs.SetBool("ActiveChallenge_IsComplete", isComplete);
        }

        /// <summary>
        /// Keys never saved fall back to defaults: CollectCoins, goal 5, 1 step, no run window,
        /// reward of 10 Coins, index -1, isNew false. Definition keys exist only after a full Save.
        /// </summary>
        public void Load()
        {
            type = (ChallengeType)HCPlayerPrefs.GetInt("ActiveChallenge_Type", (int)ChallengeType.CollectCoins);
            target = HCPlayerPrefs.GetString("ActiveChallenge_target", string.Empty);
            goal = HCPlayerPrefs.GetInt("ActiveChallenge_Goal", 5);
            inRuns = HCPlayerPrefs.GetInt("ActiveChallenge_Runs", 0);
            inRow = HCPlayerPrefs.GetBool("ActiveChallenge_InRow", false);
            steps = HCPlayerPrefs.GetInt("ActiveChallenge_Steps", 1);
            worldLimit = HCPlayerPrefs.GetString("ActiveChallenge_World", string.Empty);
            boosterLimit = HCPlayerPrefs.GetString("ActiveChallenge_Booster", string.Empty);
            powerupLimit = HCPlayerPrefs.GetString("ActiveChallenge_Powerup", string.Empty);
            description = HCPlayerPrefs.GetString("ActiveChallenge_Description", string.Empty);
            rewardType = (RewardType)HCPlayerPrefs.GetInt("ActiveChallenge_RewardType", (int)RewardType.Coins);
            rewardAmount = HCPlayerPrefs.GetInt("ActiveChallenge_RewardAmount", 10);
            rewardName = HCPlayerPrefs.GetString("ActiveChallenge_RewardName", string.Empty);
            index = HCPlayerPrefs.GetInt("ActiveChallenge_Index", -1);
            progress = HCPlayerPrefs.GetInt("ActiveChallenge_Progress", 0);
            runsProgress = HCPlayerPrefs.GetInt("ActiveChallenge_RunsProgress", 0);
            stepProgress = HCPlayerPrefs.GetInt("ActiveChallenge_StepProgress", 0);
            isNew = HCPlayerPrefs.GetBool("ActiveChallenge_IsNew", false);
            isComplete = HCPlayerPrefs.GetBool("ActiveChallenge_IsComplete", false);
            Debug.Log("Loaded challenge: " + ToString());
        }

        /// <summary>
        /// Returns false when source already matches by CompareChallenge; otherwise adopts it,
        /// passes the current index so it is kept, and resets progress.
        /// </summary>
        public bool UpdateFrom(ChallengeData source)
        {
            if (CompareChallenge(source))
            {
                return false;
            }

            CopyFrom(source, index);
            return true;
        }

        /// <summary>
        /// Progress is reset after copying so a new definition never inherits counts from the
        /// previous one.
        /// </summary>
        public void CopyFrom(ChallengeData source, int newIndex)
        {
            CopyChallengeParams(source);
            CopyChallengeReward(source);
            ResetProgress();

            index = newIndex;
        }

        private void ResetProgress()
        {
            progress = 0;
            runsProgress = 0;
            stepProgress = 0;
            isNew = true;
            isComplete = false;
            isProgressChangedInrun = false;
            isStepChangedInRun = false;
        }

        /// <summary>
        /// Normalizes counts: goal at or below 0 becomes 10, steps at or below 0 becomes 1, a
        /// negative inRuns becomes 0. Example: goal 0, steps -2, inRuns -1 are stored as 10, 1 and
        /// 0.
        /// </summary>
        private void CopyChallengeParams(ChallengeData other)
        {
            type = other.type;

            target = other.target;
            goal = other.goal > 0 ? other.goal : 10;

            steps = other.steps > 0 ? other.steps : 1;
            inRuns = other.inRuns > 0 ? other.inRuns : 0;
            inRow = other.inRow;

            worldLimit = other.worldLimit;
            boosterLimit = other.boosterLimit;
            powerupLimit = other.powerupLimit;
        }

        private void CopyChallengeReward(ChallengeData other)
        {
            rewardType = other.rewardType;
            rewardAmount = other.rewardAmount;
            rewardName = other.rewardName;
        }

        /// <summary>
        /// Progress fields are ignored, so only the definition and the reward decide equality; a
        /// differing type returns early.
        /// </summary>
        public bool CompareChallenge(ChallengeData other)
        {
            if (type != other.type)
            {
                return false;
            }

            // The source's goal, runs and steps are compared as CopyChallengeParams stores them.
            ChallengeData stored = new ChallengeData();
            stored.CopyChallengeParams(other);
            if (goal != stored.goal || inRuns != stored.inRuns || inRow != other.inRow || steps != stored.steps || target != other.target)
            {
                return false;
            }

            if (rewardType != other.rewardType || rewardAmount != other.rewardAmount || rewardName != other.rewardName)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match against the limit.
        /// </summary>
        public bool VerifyWorld(string world)
        {
            return worldLimit == string.Empty || world == worldLimit;
        }

        public bool VerifyBooster(string booster)
        {
            return boosterLimit == string.Empty || booster == boosterLimit;
        }

        /// <summary>
        /// Passes when no limit is set or when the power-up named by the limit is active; only Bun,
        /// Fridge, Shrink and Enlarge are checked, so any other limit name passes.
        /// </summary>
        public bool VerifyPowerup(bool bunIsActive, bool fridgeIsActive, bool shrinkIsActive, bool enlargeIsActive)
        {
            if (powerupLimit == string.Empty)
            {
                return true;
            }

            if (powerupLimit == "Bun" && !bunIsActive)
            {
                return false;
            }

            if (powerupLimit == "Fridge" && !fridgeIsActive)
            {
                return false;
            }

            if (powerupLimit == "Shrink" && !shrinkIsActive)
            {
                return false;
            }

            if (powerupLimit == "Enlarge" && !enlargeIsActive)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Treats value as an absolute reading: progress keeps the highest value reported, and
        /// updatedTarget plays no part. Example with goal 5 and steps 3: value 6 gives progress 6,
        /// then stepProgress 1, progress back to 0, and the flag blocks further calls this run.
        /// </summary>
        public bool SetProgress(string updatedTarget, int value)
        {
            if (isStepChangedInRun)
            {
                return false;
            }

            if (value > progress)
            {
                progress = value;
                isProgressChangedInrun = true;
            }

            if (progress >= goal)
            {
                stepProgress++;
                isStepChangedInRun = true;

                if (stepProgress < steps)
                {
                    progress = 0;
                }
                else
                {
                    isComplete = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds value to progress. Example with goal 5 and steps 1: calls with 3 and then 2 give
        /// progress 5, stepProgress 1 and isComplete. Returns true whenever progress was added,
        /// even if no step was reached.
        /// </summary>
        public bool UpdateProgress(string updatedTarget, int value)
        {
            if (isStepChangedInRun)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(target) && target != updatedTarget)
            {
                return false;
            }

            progress += value;
            isProgressChangedInrun = true;

            if (progress >= goal)
            {
                stepProgress++;
                isStepChangedInRun = true;

                if (stepProgress < steps)
                {
                    progress = 0;
                }
                else
                {
                    isComplete = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves only when something persistent changed: a run window advanced, isNew cleared, or
        /// progress reset.
        /// </summary>
        public void OnRunStart()
        {
            // One-run and multi-step challenges must reach the goal inside a single run, so
            // unfinished progress is dropped. Example: inRuns 0, steps 3 and progress 4 of 5
            // becomes 0.
            var resetedByNewRun = !isComplete && (inRuns == 1 || steps > 1);
            var needSaveChanges = inRuns > 0;

            needSaveChanges = needSaveChanges || isNew || resetedByNewRun;

            isNew = false;
            isProgressChangedInrun = false;
            isStepChangedInRun = false;

            if (resetedByNewRun)
            {
                progress = 0;
            }

            // runsProgress counts starts, so it already equals inRuns during the last allowed run.
            if (inRuns > 0)
            {
                runsProgress++;
            }

            if (needSaveChanges)
            {
                Save();
            }
        }

        public void OnRunLost()
        {
            // Losing the last run of the window without completing restarts the window. Example:
            // with inRuns 3, losing the third run sets progress and runsProgress to 0. This branch
            // takes precedence over the in-row branch.
            if (inRuns > 0 && runsProgress == inRuns && !isComplete)
            {
                progress = 0;
                runsProgress = 0;
                Save();
            }
            else if (steps > 1 && inRow && !isStepChangedInRun)
            {
                // A lost run that earned no step breaks the in-row streak, so all step progress
                // starts over.
                progress = 0;
                stepProgress = 0;
                runsProgress = 0;
                Save();
            }
        }

        /// <summary>
        /// Multi-step challenges show steps, such as "1/3"; single-step ones show progress, such as
        /// "2/5".
        /// </summary>
        public string ProgressBarText()
        {
            if (steps > 1)
            {
                return string.Empty + stepProgress + "/" + steps;
            }
            return string.Empty + progress + "/" + goal;
        }

        /// <summary>
        /// Same denominator that ProgressBarText shows.
        /// </summary>
        public int ObjectiveForLogs()
        {
            if (steps > 1)
            {
                return steps;
            }
            return goal;
        }

        /// <summary>
        /// Same numerator that ProgressBarText shows.
        /// </summary>
        public string ObjectiveScoreText()
        {
            if (steps > 1)
            {
                return string.Empty + stepProgress;
            }
            return string.Empty + progress;
        }

        /// <summary>
        /// Used by the Save and Load logs; the bracket holds stepProgress/steps-progress/goal, such
        /// as (1/3-2/5).
        /// </summary>
        public string ToString()
        {
            string str = type + " " + goal + " " + target;
            if (steps > 1)
            {
                str += " " + steps + " times";
            }
            str += " (" + stepProgress + "/" + steps + "-" + progress + "/" + goal + ")";
            return str;
        }
    }
}
