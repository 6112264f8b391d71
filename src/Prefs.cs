using System;
using UnityEngine;

/// <summary>
/// Typed settings straight on PlayerPrefs under the same keys. A boolean never set reads true:
/// the settings it holds (tutorial, first play, music, sound, vibration) start on.
/// </summary>
public static class Prefs
{
    public static bool GetBoolean(string key)
    {
        return PlayerPrefs.GetInt(key, 1) != 0;
    }

    public static void SetBoolean(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Stored as file-time ticks, read back with DateTime.FromFileTimeUtc.
    /// </summary>
    public static void SetTimeUtc(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToFileTimeUtc().ToString());
    }
}
