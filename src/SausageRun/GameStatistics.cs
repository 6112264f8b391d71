using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SausuageRun.Data;
using UnityEngine;
using UnityEngine.UI;
using SausageRun.ShopComponents;
using SausageRun.Settings;

namespace SausageRun
{
	/// <summary>
	/// Long-term totals live in PlayerPrefs under string keys, while the per-run and per-session
	/// counters live only in static fields. Many keys are built from enum member names, so renaming
	/// a member starts its stored totals again from zero.
	/// </summary>
	public static class GameStatistics
	{
		public static event Action OnDeathCountChanged;
		public static event Action OnObstacleDeathChanged;
		public static event Action OnDaysInARowChanged;
		public static event Action OnItemsPickedUpInRunChanged;
		public static event Action OnRanThroughInRowChanged;
		public static event Action OnSausageTypePlayCountChanged;
		public static event Action OnTotalRevivalsChanged;
		public static event Action OnPickUpTotalCountChanged;
		public static event Action OnObstacleDeathInRowChanged;
		public static event Action OnObstaclePassedChanged;
		public static event Action OnScoreChanged;
		public static event Action OnTotalSausagesPlayCountChanged;
		public static event Action OnLastScoreAtLocationChanged;
		public static event Action OnBestScoreAtLocationChanged;
		public static event Action OnObstaclesPassedPerLocationSaved;
		/// <summary>
		/// Read from GameSettings on every use. The static constructor also calls it, so
		/// GameSettings.Instance must be ready before anything first touches this class.
		/// </summary>
		private static int MAX_RUNS_TO_STORE => GameSettings.Instance.StatisticsSettings.MAX_RUNS_TO_STORE;
		public static int SessionFullDeathCount { get; private set; }
		/// <summary>
		/// Deaths that were followed by a revive are subtracted again by RegisterRevive.
		/// </summary>
		public static int SessionDeathCountWithoutRevive { get; private set; }
		public static int RanThroughInRow { get; private set; } = 0;
		public static int SpecialCoinsPickedupInRun { get; private set; } = 0;
		public static int ObstaclesPassedInRun { get; private set; } = 0;
		
		public const string LAST_RUNS_SCORE_KEY = "last_runs_score";
		private static Dictionary<ItemType, int> _items_picked_up_in_run;
		
		public static int CurrentZoomPercentage = 100;
		public static int CurrentSpeedPercentage = 100;
		/// <summary>
		/// Sized by the number of ObstacleType names and indexed by (int)type. This only works if
		/// the enum values run from 0 to N-1; any other value throws IndexOutOfRangeException.
		/// </summary>
		private static readonly int[] _obstacles_passed_in_run = new int[Enum.GetNames(typeof(ObstacleType)).Length];
		/// <summary>
		/// Newest score first. It holds at most MAX_RUNS_TO_STORE entries.
		/// </summary>
		private static List<float> _last_run_score = new List<float>();
		/// <summary>
		/// Runs on first access to any member. It loads the stored run scores and creates the
		/// per-run item dictionary, so that dictionary is never null.
		/// </summary>
		static GameStatistics()
		{
			_last_run_score = new List<float>();
			LoadLastRunsScore();
			ResetItemsPickedUpInRun();
		}
		/// <summary>
		/// Resets the session death count.
		/// </summary>
		public static void ResetSessionDeathCount()
		{
			UnityEngine.Debug.LogFormat("Statistics::Resetting Session Death Count");
			SessionFullDeathCount = 0;
			SessionDeathCountWithoutRevive = 0;
		}
		/// <summary>
		/// Registers a revive.
		/// </summary>
		public static void RegisterRevive()
		{
			// Undoes the matching IncrementSessionDeathCount for the "without revive" count only.
			// SessionFullDeathCount keeps every death.
			SessionDeathCountWithoutRevive--;
		}
		/// <summary>
		/// Increments the session death count.
		/// </summary>
		public static void IncrementSessionDeathCount()
		{
			SessionFullDeathCount++;
			SessionDeathCountWithoutRevive++;
		}

		/// <summary>
		/// Checks the score thresholod reached per location.
		/// </summary>
		/// <returns>The score thresholod reached per location.</returns>
		/// <param name="threshold">Threshold.</param>
		public static int CheckScoreThresholodReachedPerLocation(int threshold, params ThemeType[] locations)
		{
			int score = 0;
			for (int i = 0; i < locations.Length; i++)
			{
				int current_score = GetBestScoreAtLocation(locations[i]);
				if (current_score >= threshold)
				{
					score++;
				}
			}
			return score;
		}
		/// <summary>
		/// Counts the total passed obstacles in location.
		/// </summary>
		/// <returns>The total passed obstacles in location.</returns>
		/// <param name="location">Location.</param>
		public static int CountTotalPassedObstaclesInLocation(ThemeType location, params ObstacleType[] obstacles)
		{
			int count = 0;
			for (int i = 0; i < obstacles.Length; i++)
			{
				string pref_key = GameStatistics.pref_key.passed_obstacles_at_location(obstacles[i], location);
				count += GetInt(pref_key);
			}
			return count;
		}
		public static int ObstaclesOfTypePassedInRun(ObstacleType obstacleType)
		{
			return _obstacles_passed_in_run[(int)obstacleType];
		}
		/// <summary>
		/// Gets the current score.
		/// </summary>
		/// <returns>The current score.</returns>
		public static int GetCurrentScore()
		{
			return Mathf.RoundToInt(UserState.score);
		}
		/// <summary>
		/// Gets the player level.
		/// </summary>
		/// <returns>The player level.</returns>
		public static int GetPlayerLevel()
		{
			if (SkinShop.Instance == null)
			{
				throw new NullReferenceException("shop is null");
			}
			List<SkinFrame> shop_list = SkinShop.Instance.SkinList;
			return shop_list.Count(element => ItemManager.isAvailable(element.type)) - 1;
		}
		/// <summary>
		/// Updates the daily run count.
		/// </summary>
		public static void UpdateDailyRunCount()
		{
			if (!PlayerPrefs.HasKey(pref_key.daily_run_date))
			{
				PlayerPrefs.SetString(pref_key.daily_run_date, DateTime.Today.ToString(CultureInfo.InvariantCulture));
			}
			DateTime last_date = ParseDate(PlayerPrefs.GetString(pref_key.daily_run_date));
			DateTime today = DateTime.Today;
			// The count starts again on the first run of a new day. The increment below then
			// makes it 1.
			if (today != last_date)
			{
				PlayerPrefs.SetString(pref_key.daily_run_date, today.ToString(CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt(pref_key.daily_run_count, 0);
			}
			IncrementCount(pref_key.daily_run_count);
		}
		/// <summary>
		/// Gets the current day run.
		/// </summary>
		/// <returns>The current day run.</returns>
		public static int GetCurrentDayRun()
		{
			return GetInt(pref_key.daily_run_count);
		}
		/// <summary>
		/// Resets the ran through in row.
		/// </summary>
		public static void ResetRanThroughInRow()
		{
			RanThroughInRow = 0;
		}
		/// <summary>
		/// Updates the ran through in row.
		/// </summary>
		public static void UpdateRanThroughInRow()
		{
			// Drops to 0 if the player is not running, otherwise adds one. The event fires in both
			// cases.
			RanThroughInRow = Player.Instance.IsRunning == false ? 0 : RanThroughInRow + 1;
			if (OnRanThroughInRowChanged != null)
				OnRanThroughInRowChanged();
		}
		/// <summary>
		/// Updates the last death cause.
		/// </summary>
		/// <param name="cause">Cause.</param>
		public static void UpdateLastDeathCause(ObstacleType cause)
		{
			// Grouped so that, for example, DoubleBurner and TripleBurner count as the same cause
			// as Burner.
			cause = LockObstacleType(cause);
			ObstacleType previouse_cause = GetLastDeathCause();
			// The stored value counts repeats after the first death. A, A, A gives 0, then 1, then
			// 2, and any different cause sets it back to 0. The event fires only on a repeat.
			if (cause == previouse_cause)
			{
				IncrementCount(pref_key.death_in_a_row);
				if (OnObstacleDeathInRowChanged != null)
					OnObstacleDeathInRowChanged();
			}
			else
			{
				PlayerPrefs.SetInt(pref_key.death_in_a_row, 0);
			}
			PlayerPrefs.SetInt(pref_key.death_cause, (int)cause);
		}
		/// <summary>
		/// Gets the death in a row.
		/// </summary>
		/// <returns>The death in a row.</returns>
		public static int GetDeathInARow()
		{
			return GetInt(pref_key.death_in_a_row);
		}
		/// <summary>
		/// Gets the last death cause.
		/// </summary>
		/// <returns>The last death cause.</returns>
		public static ObstacleType GetLastDeathCause()
		{
			if (!PlayerPrefs.HasKey(pref_key.death_cause))
			{
				// On first read the key is seeded with -1, and that value is cast to ObstacleType
				// unchanged.
				PlayerPrefs.SetInt(pref_key.death_cause, -1);
			}
			return (ObstacleType)PlayerPrefs.GetInt(pref_key.death_cause);
		}
		/// <summary>
		/// Gets the total sausage play count.
		/// </summary>
		/// <returns>The total sausage play count.</returns>
		public static int GetTotalSausagePlayCount(SausageType sausage)
		{
			string pref_key = GameStatistics.pref_key.sausage_play_count(sausage);
			return GetInt(pref_key);
		}
		/// <summary>
		/// Increments the sausage play count.
		/// </summary>
		public static void IncrementSausagePlayCount(SausageType sausage)
		{
			IncrementCount(pref_key.sausage_play_count(sausage));
			if (OnSausageTypePlayCountChanged != null)
				OnSausageTypePlayCountChanged();
		}
		/// <summary>
		/// Gets the best score at location.
		/// </summary>
		/// <returns>The best score at location.</returns>
		/// <param name="location">Location.</param>
		public static int GetBestScoreAtLocation(ThemeType location)
		{
			string pref_key = GameStatistics.pref_key.best_score_at_location(location);
			return GetInt(pref_key);
		}

		/// <summary>
		/// Sets the best score at location.
		/// </summary>
		/// <param name="score">Score.</param>
		/// <param name="location">Location.</param>
		public static void SetBestScoreAtLocation(int score, ThemeType location)
		{
			string pref_key = GameStatistics.pref_key.best_score_at_location(location);
			int prev_score = GetInt(pref_key);
			// Only a higher score is written, but the event fires even when nothing changed.
			if (prev_score < score)
			{
				PlayerPrefs.SetInt(pref_key, score);
			}
			if (OnBestScoreAtLocationChanged != null)
				OnBestScoreAtLocationChanged();
		}
		/// <summary>
		/// Sets the last score at location.
		/// </summary>
		public static void SetLastScoreAtLocation(int score, ThemeType location)
		{
			PlayerPrefs.SetInt(pref_key.last_score_at_location(location), score);
			if (OnLastScoreAtLocationChanged != null)
				OnLastScoreAtLocationChanged();
		}
		/// <summary>
		/// Sets the last score.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void SetLastScore(int score)
		{
			PlayerPrefs.SetInt(pref_key.last_score, score);
			if (OnScoreChanged != null)
				OnScoreChanged();
		}
		/// <summary>
		/// Gets the last score.
		/// </summary>
		/// <returns>The last score.</returns>
		public static int GetLastScore()
		{
			return GetInt(pref_key.last_score);
		}
		/// <summary>
		/// Gets the days in a row.
		/// </summary>
		/// <returns>The days in a row.</returns>
		public static int GetDaysInARow()
		{
			return GetInt(pref_key.days_in_a_row);
		}
		/// <summary>
		/// Updates the days in a row.
		/// </summary>
		public static void UpdateDaysInARow()
		{
			if (!PlayerPrefs.HasKey(pref_key.last_date))
			{
				PlayerPrefs.SetString(pref_key.last_date, DateTime.Today.ToString(CultureInfo.InvariantCulture));
			}
			if (!PlayerPrefs.HasKey(pref_key.days_in_a_row))
			{
				PlayerPrefs.SetInt(pref_key.days_in_a_row, 1);
			}
			DateTime last_date = GetLastDate();
			DateTime today = DateTime.Today;
			// Whole days between the stored date and today. Dates are stored in the invariant
			// culture, so a change of the device's language keeps them readable.
			TimeSpan span = today - last_date;
			int days = span.Days;
			// A second call on the same day changes nothing.
			if (days == 0)
			{
				return;
			}
			PlayerPrefs.SetString(pref_key.last_date, DateTime.Today.ToString(CultureInfo.InvariantCulture));
			// Example: stored on the 3rd, today the 4th, so the streak goes up by one. Today the
			// 6th, or any date earlier than the stored one, resets the streak to 1.
			if (days == 1)
			{
				IncrementCount(pref_key.days_in_a_row);
				if (OnDaysInARowChanged != null)
					OnDaysInARowChanged();
			}
			else PlayerPrefs.SetInt(pref_key.days_in_a_row, 1);		
		}
		/// <summary>
		/// Gets the last date.
		/// </summary>
		/// <returns>The last date.</returns>
		public static DateTime GetLastDate()
		{
			string last_date = PlayerPrefs.GetString(pref_key.last_date);
			return ParseDate(last_date);
		}
		// A date stored before dates were kept in the invariant culture is read in the current one.
		private static DateTime ParseDate(string date)
		{
			DateTime parsed;
			return DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed) ? parsed : DateTime.Parse(date);
		}
		/// <summary>
		/// Increments the obstacle death total.
		/// </summary>
		public static void IncrementObstacleDeathTotal(ObstacleType type)
		{
			type = LockObstacleType(type);
			// Key is the lower-cased grouped type name plus "_death_count", so every variant in a
			// group shares one total.
			string pref_key = type.ToString().ToLower() + "_death_count";
			IncrementCount(pref_key);
			if (OnObstacleDeathChanged != null)
				OnObstacleDeathChanged();
		}
		/// <summary>
		/// Gets the obstacle death total.
		/// </summary>
		/// <returns>The obstacle death total.</returns>
		public static int GetObstacleDeathTotal(ObstacleType type)
		{
			type = LockObstacleType(type);
			string pref_key = type.ToString().ToLower() + "_death_count";
			return GetInt(pref_key);
		}
		/// <summary>
		/// Reports the score in current run.
		/// </summary>
		/// <param name="score">Score.</param>
		public static void ReportScoreInCurrentRun(float score)
		{
			// Newest score goes to index 0. The list is then trimmed from the end. With a limit of
			// 5 and 5 stored, the 6th entry (the oldest) is removed.
			_last_run_score.Insert(0, score);
			if (_last_run_score.Count > MAX_RUNS_TO_STORE)
			{
				_last_run_score.RemoveRange(MAX_RUNS_TO_STORE, _last_run_score.Count - MAX_RUNS_TO_STORE);
			}
			SaveLastRunsScore();
		}

		/// <summary>
		/// Gets the number of current score successive runs.
		/// </summary>
		/// <returns>The successive run count of score.</returns>
		/// <param name="score">Score.</param>
		public static int GetSuccessiveRunCountOfScore(float score)
		{
			// Counts from the newest run backwards and stops at the first run below score. Scores
			// 120, 90, 150 against 100 give 1.
			int current_count = 0;
			for (int i = 0; i < _last_run_score.Count; i++)
			{
				if (_last_run_score[i] >= score)
				{
					current_count++;
				}
				else break;
			}
			return current_count;
		}

		/// <summary>
		/// Locks the type of the obstacle.
		/// </summary>
		/// <returns>The obstacle type.</returns>
		/// <param name="type">Type.</param>
		private static ObstacleType LockObstacleType(ObstacleType type)
		{
			switch (type)
			{
				case ObstacleType.VerticalSaw:
				case ObstacleType.DoubleVerticalSaw:
				return ObstacleType.VerticalSaw;
				case ObstacleType.InvertedVerticalSaw:
				case ObstacleType.InvertedDoubleVerticalSaw:
				return ObstacleType.InvertedVerticalSaw;
				case ObstacleType.Burner:
				case ObstacleType.DoubleBurner:
				case ObstacleType.TripleBurner:
				return ObstacleType.Burner;
				case ObstacleType.Guillotine:
				case ObstacleType.DoubleGuillotine:
				case ObstacleType.TripleGuillotine:
				return ObstacleType.Guillotine;
				default: return type;
			}
		}
		/// <summary>
		/// Increments the pickup total count.
		/// </summary>
		public static void IncrementPickupTotalCount(ItemType type)
		{
			string pref_key = type.ToString().ToLower() + "_pickup_count";
			IncrementCount(pref_key);
			if (OnPickUpTotalCountChanged != null)
				OnPickUpTotalCountChanged();
		}
		/// <summary>
		/// Gets the pickup total count.
		/// </summary>
		/// <returns>The pickup total count.</returns>
		public static int GetPickupTotalCount(ItemType type)
		{
			string pref_key = type.ToString().ToLower() + "_pickup_count";
			return GetInt(pref_key);
		}
		/// <summary>
		/// Increments the total revivals.
		/// </summary>
		public static void IncrementTotalRevivals()
		{
			IncrementCount("totalRevivals");
			if (OnTotalRevivalsChanged != null)
				OnTotalRevivalsChanged();
		}
		/// <summary>
		/// Gets the total revivals.
		/// </summary>
		/// <returns>The total revivals.</returns>
		public static int GetTotalRevivals()
		{
			return GetInt("totalRevivals");
		}
		/// <summary>
		/// Resets the items picked up in run.
		/// </summary>
		public static void ResetItemsPickedUpInRun()
		{
			// Only these three item types have entries. Incrementing or reading any other ItemType
			// throws KeyNotFoundException.
			_items_picked_up_in_run = new Dictionary<ItemType, int>
			{
				{ItemType.CoinSpecial, 0},
				{ItemType.Enlarge, 0},
				{ItemType.Fridge, 0}
			};
		}
		/// <summary>
		/// Increments the item picked up in run.
		/// </summary>
		/// <param name="type">Type.</param>
		public static void IncrementItemPickedUpInRun(ItemType type)
		{
			_items_picked_up_in_run[type]++;
			if (OnItemsPickedUpInRunChanged != null)
				OnItemsPickedUpInRunChanged();
		}
		/// <summary>
		/// Gets the last score at location.
		/// </summary>
		/// <returns>The last score at location.</returns>
		/// <param name="location">Location.</param>
		public static int GetLastScoreAtLocation(ThemeType location)
		{
			string pref_key = GameStatistics.pref_key.last_score_at_location(location);
			return GetInt(pref_key);
		}
		/// <summary>
		/// Gets the items picked up in run.
		/// </summary>
		/// <returns>The items picked up in run.</returns>
		/// <param name="type">Type.</param>
		public static int GetItemsPickedUpInRun(ItemType type)
		{
			return _items_picked_up_in_run[type];
		}

		#region Obstacle Passed
		public static void ResetObstaclesPassedInRun()
		{
			ObstaclesPassedInRun = 0;
			for (int i = 0; i < _obstacles_passed_in_run.Length; i++)
			{
				_obstacles_passed_in_run[i] = 0;
			}
		}
		/// <summary>
		/// Saves the obstacles passed in current location.
		/// </summary>
		public static void SaveObstaclesPassedData()
		{
			// Adds this run's counts to the stored totals for the current theme. Calling it twice
			// before ResetObstaclesPassedInRun adds the same run twice.
			Array obstacles = Enum.GetValues(typeof(ObstacleType));
			foreach (ObstacleType obstacle in obstacles)
			{
				// None has no per-location total.
				if (obstacle == ObstacleType.None) continue;
				int index = (int)obstacle;
				int value = _obstacles_passed_in_run[index];
				string pref_key = 
					GameStatistics.pref_key.passed_obstacles_at_location(obstacle, GameManager.Instance.themeType);
				int prev_value = GetInt(pref_key);
				PlayerPrefs.SetInt(pref_key, prev_value + value);
			}
			if (OnObstaclesPassedPerLocationSaved != null)
				OnObstaclesPassedPerLocationSaved();
		}
		/// <summary>
		/// Increments the obstacle passed.
		/// </summary>
		public static void IncrementObstaclePassed(ObstacleType obstacleType)
		{
			IncrementCount("totalObstaclesPassed");
			ObstaclesPassedInRun++;
			// Counted under the exact type, unlike death stats, which group variants through
			// LockObstacleType.
			_obstacles_passed_in_run[(int)obstacleType]++;
			if (OnObstaclePassedChanged != null)
				OnObstaclePassedChanged();
			if (GameplayUI.ObstacleCounter != null)
			{
				GameplayUI.ObstacleCounter.text = string.Format("ob::{0}", ObstaclesPassedInRun);
			}
		}
		/// <summary>
		/// Gets the total obstacles passed.
		/// </summary>
		/// <returns>The total obstacles passed.</returns>
		public static int GetTotalObstaclesPassed()
		{
			return GetInt("totalObstaclesPassed");
		}
		#endregion
		/// <summary>
		/// Gets the total played with count.
		/// </summary>
		/// <returns>The total played with count.</returns>
		public static int GetTotalSausagesPlayedWithCount()
		{
			Array sausages = Enum.GetValues(typeof(SausageType));
			return sausages.Cast<SausageType>().Count(CheckPlayedWith);
		}
		/// <summary>
		/// Checks the played with.
		/// </summary>
		/// <returns><c>true</c>, if played with was checked, <c>false</c> otherwise.</returns>
		/// <param name="sausage">Sausage.</param>
		public static bool CheckPlayedWith(SausageType sausage)
		{
			string pref_key = string.Format("played_with_{0}", sausage);
			if (!PlayerPrefs.HasKey(pref_key))
			{
				PlayerPrefs.SetInt(pref_key, 0);
			}
			return PlayerPrefs.GetInt(pref_key) == 1;
		}
		/// <summary>
		/// Sets the played at location.
		/// </summary>
		/// <param name="theme">Theme.</param>
		public static void SetPlayedAtLocation(ThemeType theme)
		{
			string pref_key = string.Format("played_at_{0}", theme);
			PlayerPrefs.SetInt(pref_key, 1);
		}
		/// <summary>
		/// Sets the played sausage type.
		/// </summary>
		/// <param name="sausage">Sausage.</param>
		public static void SetPlayedSausageType(SausageType sausage)
		{
			string pref_key = string.Format("played_with_{0}", sausage);
			PlayerPrefs.SetInt(pref_key, 1);
			if (OnTotalSausagesPlayCountChanged != null)
				OnTotalSausagesPlayCountChanged();
		}
		/// <summary>
		/// Increments the death count.
		/// </summary>
		public static void IncrementDeathCount()
		{
			IncrementCount("deathCount");
			if (OnDeathCountChanged != null)
				OnDeathCountChanged();
		}
		/// <summary>
		/// Gets the death count.
		/// </summary>
		/// <returns>The death count.</returns>
		public static int GetDeathCount()
		{
			return GetInt("deathCount");
		}
		/// <summary>
		/// Gets the local notification count.
		/// </summary>
		/// <returns>The local notification count.</returns>
		public static int GetLocalNotificationCount()
		{
			return GetInt("localNotificationCount");
		}
		/// <summary>
		/// Increments the count.
		/// </summary>
		/// <param name="pref_key">Pref key.</param>
		private static void IncrementCount(string pref_key)
		{
			int prev_count = GetInt(pref_key);
			PlayerPrefs.SetInt(pref_key, prev_count + 1);
		}
		/// <summary>
		/// Gets the int.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="pref_key">Pref key.</param>
		private static int GetInt(string pref_key)
		{
			if (!PlayerPrefs.HasKey(pref_key))
			{
				// A missing key is written as 0, so reading a counter also creates it and any
				// later HasKey check on it returns true.
				PlayerPrefs.SetInt(pref_key, 0);
			}
			return PlayerPrefs.GetInt(pref_key);
		}
		private static void LoadLastRunsScore()
		{
			// At most MAX_RUNS_TO_STORE pieces are split off. If any piece fails to parse, the
			// list loaded earlier is kept unchanged.
			string[] runs = PlayerPrefs.GetString(LAST_RUNS_SCORE_KEY, string.Empty).Split(new[] { ';' }, MAX_RUNS_TO_STORE);
			List<float> scores = new List<float>();
			try
			{
				scores.AddRange(runs.Select(float.Parse));
				_last_run_score = scores;
			}
			catch (Exception)
			{
			}
		}
		private static void SaveLastRunsScore()
		{
			// Stored as floats joined with ';' using the current culture's number format.
			// LoadLastRunsScore parses them back the same way.
			string value = string.Join(";", _last_run_score.Select(x => x.ToString()).ToArray());
			PlayerPrefs.SetString(LAST_RUNS_SCORE_KEY, value);
		}
		/// <summary>
		/// Pref keys.
		/// </summary>
		public static class pref_key
		{
			/// <summary>
			/// Date time value of last game date.
			/// </summary>
			public const string last_date = "last_date";
			/// <summary>
			/// The days in a row.
			/// </summary>
			public const string days_in_a_row = "days_in_a_row";
			/// <summary>
			/// The last score.
			/// </summary>
			public const string last_score = "last_score";
			/// <summary>
			/// The death in a row.
			/// </summary>
			public const string death_in_a_row = "death_in_a_row";
			/// <summary>
			/// The last death cause.
			/// </summary>
			public const string death_cause = "death_cause";
			/// <summary>
			/// The daily run date.
			/// </summary>
			public const string daily_run_date = "daily_run_date";
			/// <summary>
			/// The daily run count.
			/// </summary>
			public const string daily_run_count = "daily_run_count";
			/// <summary>
			/// Passeds the obstacles at location.
			/// </summary>
			/// <returns>The obstacles at location.</returns>
			/// <param name="type">Type.</param>
			/// <param name="location">Location.</param>
			public static string passed_obstacles_at_location(ObstacleType type, ThemeType location)
			{
				return string.Format("{0}_passed_at_{1}", type, location);
			}
			/// <summary>
			/// Bests the score at location.
			/// </summary>
			/// <returns>The score at location.</returns>
			/// <param name="location">Location.</param>
			public static string best_score_at_location(ThemeType location)
			{
				return string.Format("best_score_at_{0}", location);
			}
			/// <summary>
			/// Lasts the score at location.
			/// </summary>
			/// <returns>The score at location.</returns>
			/// <param name="location">Location.</param>
			public static string last_score_at_location(ThemeType location)
			{
				// For example, last_score combined with a location gives "last_score_at_" followed
				// by the location name.
				return string.Format("{0}_at_{1}", last_score, location);
			}
			/// <summary>
			/// Sausage plays play count.
			/// </summary>
			/// <returns>The plays play count.</returns>
			/// <param name="sausage">Sausage.</param>
			public static string sausage_play_count(SausageType sausage)
			{
				return string.Format("{0}_play_count", sausage);
			}
		}
	}
}
