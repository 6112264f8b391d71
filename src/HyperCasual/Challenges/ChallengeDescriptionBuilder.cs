/*
 * Builds a localized challenge description and stores it in the challenge, and builds a challenge
 * title. The description is assembled from up to five parts: task, world limit, booster limit,
 * power-up limit, and a run or step suffix. Each part comes from a template in ChallengesData
 * whose bracketed placeholders are replaced, translated through LocaleManager. The parts are then
 * joined in an order that depends on the language. GetChallengeTitle picks a title key from the
 * challenge's new or completed state.
 */
using HyperCasual.Locale;
using UnityEngine;

namespace HyperCasual.Challenges
{
    public class ChallengeDescriptionBuilder
    {
        /// <summary>
        /// The result goes to data.description; textsData supplies the templates and
        /// LocaleManager.Instance the translations.
        /// </summary>
        public void PrepareChallengeDescription(ChallengesData textsData, ref ChallengeData data)
        {
            var localeManager = LocaleManager.Instance;

            string taskText = textsData.GetTaskPrefix(data.type);
            taskText = localeManager.TranslateChallengeDescription(taskText);

            // Quotes are placed around the placeholder so the translated target name appears in
            // quotes.
            if (data.type == ChallengeType.DodgeObstacles && data.target != string.Empty)
            {
                taskText = taskText.Replace("[target]", "\"[target]\"");
            }

            string goalText = string.Empty;
            string numTimesText = string.Empty;

            // The first [goal] replacement inserts text that itself holds [goal], which the later
            // replacement fills with the number, so the two must stay in this order. Example: goal
            // 5 with steps 3 gives "5+"; with steps 1 and no run window it gives "5 " because
            // numTimesText is empty.
            if (data.steps == 1 && data.inRuns == 0)
            {
                goalText = "[goal] " + numTimesText;
            }
            else
            {
                goalText = "[goal]+";
            }

            taskText = taskText.Replace("[goal]", goalText);
            taskText = taskText.Replace("[target]", localeManager.TranslateChallengeParameter(data.target));
            taskText = taskText.Replace("[goal]", data.goal.ToString());
            taskText = taskText.Replace("[steps]", data.steps.ToString());

            string locationLimitsText = string.Empty;
            // The [world] placeholder is filled with the lowercased world name before the whole
            // suffix is translated as a parameter.
            if (data.worldLimit != string.Empty)
            {
                locationLimitsText += textsData.worldLimitSuffix;
                locationLimitsText = locationLimitsText.Replace("[world]", data.worldLimit.ToLower());
                locationLimitsText = localeManager.TranslateChallengeParameter(locationLimitsText);
            }

            string boostersLimitText = string.Empty;
            if (data.boosterLimit != string.Empty)
            {
                var boosterTranslated = localeManager.TranslateChallengeParameter(data.boosterLimit);
                
                // These three booster names use the sausage suffix with the name unquoted; any
                // other booster is treated as an upgrade and quoted.
                bool isUpgrade = data.boosterLimit != "Smoked" && data.boosterLimit != "Weisswurst" && data.boosterLimit != "Blutwurst";

                if (isUpgrade)
                {
                    boostersLimitText = localeManager.TranslateChallengeDescription(textsData.upgradeLimitSuffix);
                }
                else
                {
                    boostersLimitText = localeManager.TranslateChallengeDescription(textsData.sausageLimitSuffix);
                }

                if (isUpgrade)
                {
                    boostersLimitText = boostersLimitText.Replace("[booster]", "\"[booster]\"");
                }

                boostersLimitText = boostersLimitText.Replace("[booster]", boosterTranslated);
            }

            string powerupLimitText = string.Empty;
            if (data.powerupLimit != string.Empty)
            {
                var powerupTranslated = localeManager.TranslateChallengeParameter(data.powerupLimit);
                powerupLimitText = localeManager.TranslateChallengeDescription(textsData.powerupLimitSuffix);
                // Power-up names are always quoted.
                powerupLimitText = powerupLimitText.Replace("[powerup]", "\"[powerup]\"");
                powerupLimitText = powerupLimitText.Replace("[powerup]", powerupTranslated);
            }

            // Only the first matching case applies: a run window wins over steps, and in-row wins
            // over plain steps.
            string runsText = string.Empty;
            if (data.inRuns == 1)
            {
                runsText = localeManager.TranslateChallengeDescription(textsData.oneRunLimitSuffix);
            }
            else if (data.inRuns > 1)
            {
                runsText = localeManager.TranslateChallengeDescription(textsData.runsLimitSuffix);
            }
            else if (data.steps > 1 && data.inRow)
            {
                runsText = localeManager.TranslateChallengeDescription(textsData.inRowSuffix);
            }
            else if (data.steps > 1)
            {
                runsText = localeManager.TranslateChallengeDescription(textsData.stepsSufix);
            }

            if (runsText != string.Empty)
            {
                // Example: the runs suffix with inRuns 3 gets "3" in place of [numRuns].
                runsText = runsText.Replace("[numRuns]", data.inRuns.ToString());
                runsText = runsText.Replace("[steps]", data.steps.ToString());
            }

            Debug.Log("Build description: taskText=" + taskText);
            Debug.Log("Build description: locationLimitsText=" + locationLimitsText);
            Debug.Log("Build description: powerupLimitText=" + powerupLimitText);
            Debug.Log("Build description: boostersLimitText=" + boostersLimitText);
            Debug.Log("Build description: runsText=" + runsText);

            // Parts are joined with single spaces and empty parts are skipped. Japanese order:
            // runs, booster, power-up, world, task. Korean order: world, booster, power-up, runs,
            // task. Any other language: task, world, booster, power-up, runs.
            var lanaguage = LocaleManager.lanaguage;
            if (lanaguage == LanguageType.Japanese)
            {
                data.description = runsText;
                if (boostersLimitText != string.Empty) data.description += " " + boostersLimitText;
                if (powerupLimitText != string.Empty) data.description += " " + powerupLimitText;
                if (locationLimitsText != string.Empty) data.description += " " + locationLimitsText;
                if (taskText != string.Empty) data.description += " " + taskText;
            }
            else if (lanaguage == LanguageType.Korean)
            {
                data.description = locationLimitsText;
                if (boostersLimitText != string.Empty) data.description += " " + boostersLimitText;
                if (powerupLimitText != string.Empty) data.description += " " + powerupLimitText;
                if (runsText != string.Empty) data.description += " " + runsText;
                if (taskText != string.Empty) data.description += " " + taskText;
            }
            else
            {
                data.description = taskText;

                if (locationLimitsText != string.Empty) data.description += " " + locationLimitsText;
                if (boostersLimitText != string.Empty) data.description += " " + boostersLimitText;
                if (powerupLimitText != string.Empty) data.description += " " + powerupLimitText;
                if (runsText != string.Empty) data.description += " " + runsText;
            }
            // An empty first part leaves a leading space.
            data.description = data.description.TrimStart();
            
            Debug.Log("Build description: data.description=" + data.description);
        }

        /// <summary>
        /// index is zero-based and shown as index + 1. A null challenge gives "1". A null or new
        /// challenge uses NewChallengeX with the number alone; a completed one uses
        /// CompletedChallengeX and any other uses ChallengeX, both with "number/count". Example:
        /// index 2 of 5 gives "3/5". The result replaces {0} in the translated key.
        /// </summary>
        public string GetChallengeTitle(ChallengeData challenge, int challengeCount)
        {
            var textKey = "NewChallengeX";
            string challengeTextPart = "1";

            if (challenge == null)
            {
                challengeTextPart = "1";
            }
            else if (challenge.isNew)
            {
                challengeTextPart = (challenge.index + 1).ToString();
            }
            else if (challenge.isComplete)
            {
                textKey = "CompletedChallengeX";
                challengeTextPart = (challenge.index + 1).ToString() + "/" + challengeCount;
            }
            else
            {
                textKey = "ChallengeX";
                challengeTextPart = (challenge.index + 1).ToString() + "/" + challengeCount;
            }

            return LocaleManager.Instance.Translate(textKey).Replace("{0}", challengeTextPart);
        }
    }
}
