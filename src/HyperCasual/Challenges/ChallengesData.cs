/*
 * Holds the editable challenge setup as a ScriptableObject asset: the ordered challenge list, text
 * fragments for descriptions, slide timings for the challenge cards, and named groups of
 * obstacles. ChallengeManager and ChallengeScreens read the list and timings, and the description
 * builder receives this asset to look up its text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HyperCasual.Challenges
{
    /// <summary>
    /// A named group of obstacles, where obstacles is a comma-separated list of obstacle names.
    /// </summary>
    [System.Serializable]
    public class ChallengeTarget
    {
        public string target;
        public string obstacles;
    }

    [CreateAssetMenu(fileName = "ChallengesData", menuName = "Create/ChallengesData", order = 1)]
    public class ChallengesData : ScriptableObject
    {
        /// <summary>
        /// When false, ReplaceChallengeCoro returns straight to the menu after advancing, without
        /// showing the new challenge card.
        /// </summary>
        public bool showNewChallengeHud = false;

        [Header("Description stuff")]

        public string scorePointsPrefix;
        public string revivePrefix;
        public string collectCoinsPrefix;
        public string collectPowerupsPrefix;
        public string combinePowerupsPrefix;
        public string dodgeObstaclePrefix;
        public string playRoundsPrefix;
        public string playAsPrefix;
        public string selectPlayerTypePrefix;
        public string worldLimitSuffix;
        public string sausageLimitSuffix;
        public string upgradeLimitSuffix;
        public string powerupLimitSuffix;
        public string oneRunLimitSuffix;
        public string runsLimitSuffix;
        public string inRowSuffix;
        public string stepsSufix;

        [Header("Huds stuff")]
        
        public float ingameEnterTime = 0.5f;
        public float ingameStayTime = 1f;
        public float ingameExitTime = 0.5f;

        public float completedEnterTime = 1f;
        public float completedStayTime = 1f;
        public float completedExitTime = 1f;
        
        public float newEnterTime = 1f;
        public float newStayTime = 1f;
        public float newExitTime = 1f;

        [SerializeField]
        public List<ChallengeTarget> obstacleTargets = new List<ChallengeTarget>();

        /// <summary>
        /// The order here is the challenge order; ChallengeManager assigns each entry its position
        /// as its index in Awake.
        /// </summary>
        [SerializeField]
        public List<ChallengeData> challenges = new List<ChallengeData>();

        /// <summary>
        /// Returns the prefix for a type. Any type without a branch gets a fixed placeholder text
        /// instead.
        /// </summary>
        public string GetTaskPrefix(ChallengeType _type)
        {
            if (_type == ChallengeType.ScorePoints)
            {
                return scorePointsPrefix;
            }
            else if (_type == ChallengeType.Revive)
            {
                return revivePrefix;
            }
            else if (_type == ChallengeType.CollectCoins)
            {
                return collectCoinsPrefix;
            }
            else if (_type == ChallengeType.CollectPowerups)
            {
                return collectPowerupsPrefix;
            }
            else if (_type == ChallengeType.CombinePowerups)
            {
                return combinePowerupsPrefix;
            }
            else if (_type == ChallengeType.DodgeObstacles)
            {
                return dodgeObstaclePrefix;
            }
            else if (_type == ChallengeType.PlayRounds)
            {
                return playRoundsPrefix;
            }
            else if (_type == ChallengeType.PlayAs)
            {
                return playAsPrefix;
            }
            else if (_type == ChallengeType.SelectPlayerType)
            {
                return selectPlayerTypePrefix;
            }
            return "Do 10 somethings (error text)";
        }

        public void PrepareChallengeDescription(ref ChallengeData data)
        {
            ChallengeDescriptionBuilder builder = new ChallengeDescriptionBuilder();
            builder.PrepareChallengeDescription(this, ref data);
        }

        /// <summary>
        /// Every entry with a matching target is checked, and false is returned when none has this
        /// target. Names are compared exactly after splitting on commas, with no trimming. For
        /// example, in "Cone, Log" the second name is " Log" with a leading space, so "Log" does
        /// not match.
        /// </summary>
        public bool IsObstacleInTarget(string _target, string _obstacle)
        {
            foreach (ChallengeTarget targetData in obstacleTargets)
            {
                if (targetData.target != _target)
                {
                    continue;
                }

                List<string> obstacles = targetData.obstacles.Split(',').ToList();
                if (obstacles.Contains(_obstacle))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
