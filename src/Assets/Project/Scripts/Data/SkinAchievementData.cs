/*
 * Decides skin unlocks from gameplay statistics and picks the message shown on the revive screen.
 * One asset, loaded lazily from Resources, holds the messages and the achievement list, and every
 * static method reaches it through Instance. GetUnlockedNowList walks that list and compares each
 * locked skin's count from FindCurrentCount against its Target. It stores each skin that has
 * reached its target through SetUnlocked in PlayerPrefs. GetNearlyThereMessage first looks for a
 * locked achievement within its nearly-there distance, then falls back to a high-score message,
 * then to the standard revive text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SausageRun;
using SausageRun.Data;
using UnityEngine;

namespace Assets.Project.Scripts.Data
{
    public class SkinAchievementData : ScriptableObject
	{
		public GameText StandardReviveMessage;
		public GameText BrokeHighScoreMessage;
		public GameText NearlyAtHighScoreMessage;
		/// <summary>
		/// Compared in GetBestScoreMessage against one minus the current score divided by the best
		/// score, so it is a fraction of the best score rather than an absolute distance.
		/// </summary>
		public float NearlyAtHighScoreDistance;
		
		/// <summary>
		/// Achievements are scanned in list order, so when several are nearly there, the earliest
		/// entry supplies the message.
		/// </summary>
		public List<SkinAchievement> Data;

		/// <summary>
		/// Cached after the first successful Resources.Load; a null load result stays null, so the
		/// next access tries to load again.
		/// </summary>
		private static SkinAchievementData _instance;

		public static SkinAchievementData Instance { get { return GetInstance(); } }
		
		/// <summary>
		/// The format arguments are {0} for the count from FindNearlyThereCount and {1} for the
		/// plural suffix: a count of 3 gives "s", while a count of 1 or less gives an empty suffix.
		/// </summary>
		public static string GetNearlyThereMessage()
		{
			var achievement = FindNearlyThereAchievement();
			if (achievement != null)
			{
				var message = achievement.NearlyThereText.GetCurrent();
				var count = FindNearlyThereCount(achievement);
				var plural = string.Empty;
				if (count > 1) plural = "s";
				return string.Format(message, count, plural);
			}
			
			// When no achievement is near, a null from GetBestScoreMessage selects the standard
			// revive message.
			return GetBestScoreMessage() ?? Instance.StandardReviveMessage.GetCurrent();
		}

		private static string GetBestScoreMessage()
		{
			var current = UserState.score;
			var bestScore = UserState.bestScore;
			// A score equal to or above the best counts as broken, which also returns before the
			// division when the best score is zero and the score is not negative.
			if (current >= bestScore) return Instance.BrokeHighScoreMessage.GetCurrent();
			var percentage = current / bestScore;
			var percentageToGo = 1f - percentage;
			// Returns null when the score is further away than the threshold, which lets the
			// caller fall back to the standard message.
			return percentageToGo <= Instance.NearlyAtHighScoreDistance 
				? Instance.NearlyAtHighScoreMessage.GetCurrent() 
				: null;
		}

		/// <summary>
		/// Chooses the number shown in the nearly-there text for each count type.
		/// ShowCurrentDistance gives what is left: a target of 10 with a current count of 7 yields
		/// 3.
		/// </summary>
		private static int FindNearlyThereCount(SkinAchievement achievement)
		{
			switch (achievement.NearlyThereCount)
			{
				case NearlyThereCountType.ShowCurrent:
					return FindCurrentCount(achievement.Type);
				case NearlyThereCountType.ShowDistance:
					return achievement.NearlyThereDistance;
				case NearlyThereCountType.ShowTarget:
					return achievement.Target;
				case NearlyThereCountType.ShowCurrentDistance:
					return achievement.Target - FindCurrentCount(achievement.Type);
			}
			// Reached only for a count type that the cases above do not handle.
			throw new NotImplementedException("unknown nearly there achievement count requested");
		}
		
		private static SkinAchievement FindNearlyThereAchievement()
		{
			foreach (var achievement in Instance.Data)
			{
				var unlocked = CheckUnlocked(achievement.Type);
				if (unlocked) continue;
				// A negative distance excludes the achievement from the nearly-there message.
				if (achievement.NearlyThereDistance < 0) continue;
				var current = FindCurrentCount(achievement.Type);
				var resulting = achievement.Target - current;
				// With a target of 50, a current count of 47 and a distance of 5, the 3 still
				// needed is within 5, so this achievement is returned.
				if (resulting <= achievement.NearlyThereDistance) return achievement;
			}
			return null;
		}

        /// <summary>
        /// Maps each skin to the statistic its achievement measures. Bacon uses one less than the
        /// days-in-a-row count, while Pirate and Dino use that count directly. Ghost and Mummy both
        /// read total revivals. A skin with no case throws, so an achievement for a new skin needs
        /// a case here.
        /// </summary>
        public static int FindCurrentCount(SkinType skin)
        {
            switch (skin)
            {
                case SkinType.Zombie: return GameStatistics.GetDeathCount();
                case SkinType.Cannibal: return GameStatistics.GetObstacleDeathTotal(ObstacleType.Dicer);
                case SkinType.Bacon: return GameStatistics.GetDaysInARow() - 1;
                case SkinType.Finger: return GameStatistics.GetObstacleDeathTotal(ObstacleType.Guillotine);
				case SkinType.Business: return GameStatistics.GetItemsPickedUpInRun(ItemType.CoinSpecial);
                case SkinType.Rubber: return GameStatistics.RanThroughInRow;
                case SkinType.Gummy: return GameStatistics.GetTotalSausagePlayCount(SausageType.Weisswurst);
				case SkinType.Pirate: return GameStatistics.GetDaysInARow();
                case SkinType.Ghost: return GameStatistics.GetTotalRevivals();
                case SkinType.Acrobats: return GameStatistics.GetTotalSausagePlayCount(SausageType.Blutwurst);
				case SkinType.MrSock: return GameStatistics.GetPickupTotalCount(ItemType.Bun);
				case SkinType.BBoy: return GameStatistics.GetPickupTotalCount(ItemType.Enlarge);
                case SkinType.Mummy: return GameStatistics.GetTotalRevivals();
                case SkinType.Guard: return CheckCurrentDeathInRowCount(ObstacleType.Hammer);
                case SkinType.Cowboy: return GameStatistics.GetTotalObstaclesPassed();
                case SkinType.TubeMan: return GameStatistics.GetLastScore();
                case SkinType.Viking: return GameStatistics.ObstaclesPassedInRun;
                case SkinType.Fitness: return GameStatistics.GetTotalSausagesPlayedWithCount();
                case SkinType.Dino: return GameStatistics.GetDaysInARow();
                case SkinType.SoccerKing: return GameStatistics.ObstaclesOfTypePassedInRun(ObstacleType.Cat);
                case SkinType.RacketBoy: return GameStatistics.GetTotalSausagePlayCount(SausageType.HoneyBun);
                case SkinType.Quarterdog: return GameStatistics.GetSuccessiveRunCountOfScore(100f);
				case SkinType.CatSausage: return CheckCurrentDeathInRowCount(ObstacleType.Cat);
                case SkinType.Bulk: return GameStatistics.GetItemsPickedUpInRun(ItemType.Enlarge);
                case SkinType.DarkFather: return GameStatistics.GetItemsPickedUpInRun(ItemType.Fridge);
                case SkinType.DaveJoe: return GameStatistics.GetLastScoreAtLocation(ThemeType.Beach);
                case SkinType.TheTourist: return GameStatistics.CheckScoreThresholodReachedPerLocation(100, 
                    ThemeType.Beach, ThemeType.Garden, ThemeType.Kitchen);
                case SkinType.GuardianAngel: return GameStatistics.CountTotalPassedObstaclesInLocation(ThemeType.Beach, ObstacleType.Sink3, 
                    ObstacleType.Sink4, ObstacleType.Sink5, ObstacleType.Sink6);
				case SkinType.Easter: return GameStatistics.GetLocalNotificationCount();
			}
			
			throw new NotImplementedException(string.Format("{0} requested skin doesn't have current count", skin));
		}

        /// <summary>
        /// Returns null when the list has no entry for the skin.
        /// </summary>
        public static SkinAchievement FindAchievement(SkinType skin)
        {
	        var achievements = LoadData();
	        return achievements.FirstOrDefault(element => element.Type == skin);
        }

        /// <summary>
        /// Marks every returned skin unlocked as a side effect, so a second call right after the
        /// first returns an empty list.
        /// </summary>
        public static List<SkinType> GetUnlockedNowList()
        {
	        var list = new List<SkinType>();
	        var achievements = LoadData();
	        foreach (var element in achievements)
	        {
		        var skin = element.Type;
		        var unlocked = CheckUnlocked(skin);
		        if (unlocked) continue;
		        var ready = CheckUnlockedNow(element);
		        if (!ready) continue;
		        // The skin is stored as unlocked before it is added, so it is reported only once.
		        SetUnlocked(skin);
				list.Add(skin);
	        }
			return list;
        }

        /// <summary>
        /// Writes a 0 entry the first time a key is queried, so after any check HasKey is true for
        /// that skin.
        /// </summary>
        public static bool CheckUnlocked(SkinType skin)
        {
	        var key = GeneratePrefKey(skin);
	        if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetInt(key, 0);
	        return PlayerPrefs.GetInt(key) == 1;
        }

        private static bool CheckUnlockedNow(SkinAchievement achievement)
        {
	        var target = achievement.Target;
	        var current = FindCurrentCount(achievement.Type);
	        return current >= target;
        }

        public static List<SkinAchievement> LoadData()
        {
	        return Instance.Data;
        }

        public static void SetUnlocked(SkinType skin)
        {
	       // Save writes PlayerPrefs to disk at once, and then ItemManager is notified.
	       PlayerPrefs.SetInt(GeneratePrefKey(skin), 1);
	       PlayerPrefs.Save();
	       ItemManager.UpdateSkinAchievement();
        }

		public static string GeneratePrefKey(SkinType skin)
		{
			// The key is the enum member's name followed by "_unlocked", so renaming a SkinType
			// member leaves its stored unlock under the old key.
			return string.Format("{0}_unlocked", skin);
		}

		/// <summary>
		/// Returns the death streak only when the last death came from the expected obstacle, and 0
		/// otherwise.
		/// </summary>
		public static int CheckCurrentDeathInRowCount(ObstacleType expected)
		{
			var lastDeath = GameStatistics.GetLastDeathCause();
			return (expected == lastDeath) 
				? GameStatistics.GetDeathInARow() 
				: 0;
		}

		private static SkinAchievementData GetInstance()
		{
			if (_instance != null) return _instance;
			return _instance = Resources.Load<SkinAchievementData>("Data/SkinAchievements");
		}
    }
}
