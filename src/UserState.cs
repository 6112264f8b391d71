/*
 * Keeps player state in static properties. score lives only in memory; every other value reads and
 * writes a preference key through Prefs or PlayerPrefs, so it persists across sessions. When a key
 * is missing, reads return the given default, 0, or the Prefs boolean default. A few keys are
 * written through Prefs but read directly from PlayerPrefs.
 */
using UnityEngine;
using System;
using SausageRun;

public static class UserState {
    /// <summary>
    /// The current run's score, held only in memory; AttemptContinueOption rounds it when it stores
    /// the day best.
    /// </summary>
    public static float score = 0;

    public static bool isVibrateEnabled {
        get { return Prefs.GetBoolean(StringHelper.isVibrateEnabled); }
        set { Prefs.SetBoolean(StringHelper.isVibrateEnabled, value); }
    }
    public static bool isTutorialEnabled {
        get { return Prefs.GetBoolean(StringHelper.isTutorialEnabled); }
        set { Prefs.SetBoolean(StringHelper.isTutorialEnabled, value); }
    }
    public static bool showRateUs {
        get { return Prefs.GetBoolean(StringHelper.showRateUs); }
        set { Prefs.SetBoolean(StringHelper.showRateUs, value); }
    }

    public static int rateUsCount {
        // Reads as 12 until a value has been stored.
        get { return Prefs.GetInt(StringHelper.rateUsCount, 12); }
        set { Prefs.SetInt(StringHelper.rateUsCount, value); }
    }
    public static int rateUsSessionCount {
        // Uses the firstRunCount key, not a key named after this property.
        get { return Prefs.GetInt(StringHelper.firstRunCount, 0); }
        set { Prefs.SetInt(StringHelper.firstRunCount, value); }
    }
    public static bool firstPlay {
        get { return Prefs.GetBoolean(StringHelper.firstPlay); }
        set { Prefs.SetBoolean(StringHelper.firstPlay, value); }
    }
    public static bool freeCoinsShop {
        get { return Prefs.GetBoolean(StringHelper.freeCoinsShop); }
        set { Prefs.SetBoolean(StringHelper.freeCoinsShop, value); }
    }
	public static bool loginLeaderboards {
        get { return Prefs.GetBoolean(StringHelper.loginLeaderboards); }
        set { Prefs.SetBoolean(StringHelper.loginLeaderboards, value); }
    }
    public static int coins {
        get { return Prefs.GetInt(StringHelper.totalCoins, 0); }
        set { Prefs.SetInt(StringHelper.totalCoins, value); }
    }

    public static int bestScore {
        // Read directly from PlayerPrefs but written through Prefs, so a written value is read
        // back only if Prefs stores it in PlayerPrefs under the same key.
        get { return PlayerPrefs.GetInt(StringHelper.bestScore, 0); }
        set { Prefs.SetInt(StringHelper.bestScore, value); }
    }
    public static float bestScorePosition {
        get { return PlayerPrefs.GetFloat(StringHelper.bestScorePosition, 0); }
        set { Prefs.SetFloat(StringHelper.bestScorePosition, value); }
    }
    public static int dayBestScore {
        get { return PlayerPrefs.GetInt(StringHelper.dayBestScore, 0); }
        set { Prefs.SetInt(StringHelper.dayBestScore, value); }
    }
    public static DateTime lastBestScore {
        get {
            if (PlayerPrefs.HasKey(StringHelper.lastBestScore)) {
                // Stored as a string of file-time ticks, and Int64.Parse throws on a non-numeric
                // value. With no key the result is DateTime.MinValue, so MinValue plus 24 hours is
                // far in the past and the day-best window counts as expired.
                return DateTime.FromFileTimeUtc(Int64.Parse(PlayerPrefs.GetString(StringHelper.lastBestScore)));
            } else {
                return DateTime.MinValue;
            }
        }
        // ToFileTimeUtc throws for dates before 1601, so DateTime.MinValue itself cannot be
        // written back.
        set { Prefs.SetString(StringHelper.lastBestScore, value.ToFileTimeUtc().ToString()); }
    }

    /// <summary>
    /// A price equal to the coin balance counts as affordable.
    /// </summary>
    public static bool CanAfford(int price) {
        return price <= UserState.coins;
    }
    public static bool CanAfford(SausageType sausage) {
        return StringHelper.GetSausagePrice(sausage) <= UserState.coins;
    }

    const string KEY_TOTAL_SESSIONS = "total_sessions";
    public static int TotalSessions {
        get {
            return PlayerPrefs.GetInt(KEY_TOTAL_SESSIONS, 0);
        }
        set {
            // The only setter here that calls PlayerPrefs.Save, so each write is saved
            // immediately.
            PlayerPrefs.SetInt(KEY_TOTAL_SESSIONS, value);
            PlayerPrefs.Save();
        }
    }
}
