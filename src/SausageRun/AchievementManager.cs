/*
 * Turns gameplay events into achievement progress. Coin, score and death counters are kept in
 * PlayerPrefs and converted to a 0–1 fraction per achievement. That fraction goes to the
 * three-argument unlock, which scales it to percent and sends it through Unity's Social API. That
 * unlock caches the last percent per achievement under a result key, so a value is reported only
 * when it changes and only while the local user is authenticated. Every public entry point that
 * takes an AchievementType returns early for RESET. The one-shot ForceDieHard flag lets the next
 * obstacle death report DIE_HARD as complete instead of counting the obstacle.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SausageRun
{
    public static class AchievementManager
    {
        /// <summary>
        /// Set by the debug toggle: the next death reports DIE HARD complete.
        /// </summary>
        public static bool ForceDieHard;

        /// <summary>
        /// Saves overall survived score.
        /// </summary>
        public static void UpdateScoreProgress()
        {
            // The float score is rounded to whole points before it is added to the stored totals,
            // so 149.6 becomes 150.
            int roundedScore = Mathf.RoundToInt(UserState.score);
            saveScoreProgress(AchievementType.SURVIVOR, roundedScore);
            
            // The same rounded score also counts toward WALKING_DEAD, but only when the player
            // wears the Zombie skin.
            if(Singleton<Player>.Instance.skinType == SkinType.Zombie)
            {
                saveScoreProgress(AchievementType.WALKING_DEAD, roundedScore);
            }
        }

        /// <summary>
        /// Shortcut for full completion: progress 1 becomes 100 percent in the three-argument
        /// overload.
        /// </summary>
        public static void unlock(AchievementType type)
        {
        // Reset
            if (type == AchievementType.RESET)
                return;

        // Default completion 
            unlock(type, 1f);
        }
        /// <summary>
        /// Passes progress without rounding, so a fraction such as 0.25 is reported as exactly 25
        /// percent.
        /// </summary>
        public static void unlock(AchievementType type, float progress)
        {
            if (type == AchievementType.RESET)
                return;

            unlock(type, progress, false);
        }
public static void unlock(AchievementType type, float progress, bool ceilToInt)
        {
            if (type == AchievementType.RESET) return;

            // While the user is not signed in nothing is cached or sent; counters kept by the
            // callers still grow, so a later call reports the accumulated value.
            if (Social.localUser.authenticated) {

          
            // Progress arrives as a 0–1 fraction and is turned into a 0–100 percent; with
            // ceilToInt any fraction is rounded up, so 0.471 becomes 48.
            if (ceilToInt)
            {
                progress = Mathf.CeilToInt(progress * 100);
            }
            else
            {
                progress *= 100f;
            } 
            // The result key holds the last reported percent, apart from the counter that callers
            // store under the achievement key.
            var resultKey = StringHelper.GetAchievementResultKey(type);

                var achievementKey = StringHelper.GetAchievementKey(type);

            // Comparing against the cached percent keeps unchanged progress from being reported
            // again; a missing key always leads to a report.
            if(!PlayerPrefs.HasKey(resultKey) || PlayerPrefs.GetFloat(resultKey) != progress) {

                // let's set player prefs here to avoid having more than once sent to google cpmmands
                PlayerPrefs.SetFloat(resultKey, progress);

                Social.ReportProgress(achievementKey, progress, 
                success => {
                    // The callback stores the value again and saves to disk without checking the
                    // success flag.
                    PlayerPrefs.SetFloat(resultKey, progress);
                    PlayerPrefs.Save();
                });
    }
            }
        }

        /// <summary>
        /// Adds progress coins to the running total stored under the achievement key and saves it,
        /// then turns the total into a fraction for ROI or CARDIO; any other type only accumulates.
        /// </summary>
        public static void setCoinProgress(AchievementType type, int progress)
        {
            if (type == AchievementType.RESET)
                return;

            int lastProgress = 0; // base value; we want to be sure to track everything!
            var key = StringHelper.GetAchievementKey(type);

            if (PlayerPrefs.HasKey(key))
            {
                lastProgress = PlayerPrefs.GetInt(key);
            }

            // save new value
            int curProg = lastProgress + progress;
            PlayerPrefs.SetInt(key, curProg);
            PlayerPrefs.Save();

            switch (type)
            {
                case AchievementType.ROI:
                    // Five coins make one percent through integer division: 237 coins give 237/5 =
                    // 47, so 0.47; 500 or more clamp to 1.
                    var resultForRoi = Mathf.Clamp(0.01f * (curProg / 5), 0f, 1f);
                    unlock(AchievementType.ROI, resultForRoi, true);
                    break;
                case AchievementType.CARDIO:
                    // 3 coins -> 1 point
                    var resultForCardio = Mathf.Clamp(0.01f * (curProg / 3), 0f, 1f);
                    unlock(AchievementType.CARDIO, resultForCardio, true);
                    break;
            }
        }

        /// <summary>
        /// Reports the stored total plus score for WALKING_DEAD or SURVIVOR but writes nothing
        /// back, so a repeated call with the same score reports the same value.
        /// </summary>
        public static void setScoreProgress(AchievementType type, int score)
        {
            
            if (type == AchievementType.RESET)
                return;

            int lastScore = 0; // base value; we want to be sure to track everything!
            var key = StringHelper.GetAchievementKey(type);

            if (PlayerPrefs.HasKey(key))
            {
                lastScore = PlayerPrefs.GetInt(key);
            }

            switch (type)
            {
                case AchievementType.WALKING_DEAD:
                    // Ten score points make one percent, so a combined 1000 completes
                    // WALKING_DEAD.
                    var resultForWalkingDead = Mathf.Clamp(0.01f * ((lastScore + score) / 10), 0f, 1f);
                    unlock(AchievementType.WALKING_DEAD, resultForWalkingDead, true);
                    break;
                case AchievementType.SURVIVOR:
                    var resultForSurvivor = Mathf.Clamp(0.01f * ((lastScore + score) / 20), 0f, 1f);
                    unlock(AchievementType.SURVIVOR, resultForSurvivor, true);
                    break;
                
            }
        }

        /// <summary>
        /// Works like setScoreProgress, but first adds score to the stored total and saves it, so
        /// each call advances the achievement.
        /// </summary>
        public static void saveScoreProgress(AchievementType type, int score)
        {
            if (type == AchievementType.RESET)
                return;

            int lastScore = 0; // base value; we want to be sure to track everything!
            var key = StringHelper.GetAchievementKey(type);

            if (PlayerPrefs.HasKey(key))
            {
                lastScore = PlayerPrefs.GetInt(key);
            }
            
            // save new value
            PlayerPrefs.SetInt(key, lastScore + score);
            PlayerPrefs.Save();

            switch(type)
            {
                 case AchievementType.WALKING_DEAD:
                    var resultForWalkingDead = Mathf.Clamp(0.01f * ((lastScore + score) / 10), 0f, 1f);
                    unlock(AchievementType.WALKING_DEAD, resultForWalkingDead, true);
                    break;
                case AchievementType.SURVIVOR:
                    // Twenty points make one percent: a stored 1500 plus a score of 500 gives
                    // 2000/20 = 100, clamped to 1.
                    var resultForSurvivor = Mathf.Clamp(0.01f * ((lastScore + score) / 20), 0f, 1f);
                    unlock(AchievementType.SURVIVOR, resultForSurvivor, true);
                    break;
            }
        }

        /// <summary>
        /// Marks the obstacle that killed the player as seen, then reports DIE_HARD as the share of
        /// obstacle keys whose flag is 1.
        /// </summary>
        public static void setDeathProgress(ObstacleType type)
        {
            // The forced flag is cleared before use, so it affects one death only, and that death
            // sets no obstacle flag.
            if (ForceDieHard)
            {
                ForceDieHard = false;
                unlock(AchievementType.DIE_HARD);
                return;
            }

            // Variants are mapped to their base obstacle so that each family sets a single flag.
            // Other obstacle types set their own flag; None has none.
            switch (type)
            {
                case ObstacleType.InvertedVerticalSaw:
                    type = ObstacleType.VerticalSaw;
                    break;
                case ObstacleType.InvertedDoubleVerticalSaw:
                    type = ObstacleType.DoubleVerticalSaw;
                    break;
                case ObstacleType.DoubleBurner:
                case ObstacleType.TripleBurner:
                    type = ObstacleType.Burner;
                    break;
                case ObstacleType.DoubleGuillotine:
                case ObstacleType.TripleGuillotine:
                    type = ObstacleType.Guillotine;
                    break;
                case ObstacleType.None:
                    return;
                default:
                    break;
            }

            // rest: all follow the same flow to this point
            PlayerPrefs.SetInt(StringHelper.achievObstacleKeys[(int) type], 1);
            PlayerPrefs.Save();

            int count = 0;
            // Flags are recounted over all keys each time, so a repeated death by the same
            // obstacle does not raise the count.
            for (int i = 0; i < StringHelper.achievObstacleKeys.Length; i++)
            {
              if (PlayerPrefs.HasKey(StringHelper.achievObstacleKeys[i])
                  && PlayerPrefs.GetInt(StringHelper.achievObstacleKeys[i]) == 1) count++;
            }
            // With 3 flags set out of 12 keys this gives 0.25, reported as 25 percent.
            float achievPercentage = ((float) count) / ((float) StringHelper.achievObstacleKeys.Length);
            unlock(AchievementType.DIE_HARD,
              achievPercentage);
        }

        /// <summary>
        /// Records a death with the given skin and reports BARBECUE as the share of skins that have
        /// died at least once.
        /// </summary>
        public static void setDeathProgress(SkinType type)
        {
          string key = StringHelper.GetAchievSkinKey(type);
          // A skin without a key is ignored and reports nothing.
          if (string.IsNullOrEmpty(key))
          {
            return;
          }
          
          PlayerPrefs.SetInt(key, 1);
          PlayerPrefs.Save();

          int count = 0;

          for (int i = 0; i < StringHelper.AchievSkinKeyCount(); i++)
          {
            // Loop indices are cast to SkinType, so skins are counted by their enum values from 0
            // to AchievSkinKeyCount() - 1.
            SkinType skin = (SkinType) i;
            string skinKey = StringHelper.GetAchievSkinKey(skin);
            if (PlayerPrefs.HasKey(skinKey) &&
                PlayerPrefs.GetInt(skinKey) == 1)
            {
              count++;
            }
          }
          
          // final
          float progress = ((float) count) / ((float) StringHelper.AchievSkinKeyCount());
          unlock(AchievementType.BARBECUE, progress);
        }
    }
}
