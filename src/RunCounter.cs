using UnityEngine;

/// <summary>
/// Counts the runs ever started and times the current one in game time.
/// </summary>
public static class RunCounter
{
    private const string RunCountKey = "run_count";

    private static float _startTime;
    private static float _endTime;
    private static bool _running;

    public static void OnRunStarted()
    {
        PlayerPrefs.SetInt(RunCountKey, GetCurrent() + 1);
        _startTime = Time.time;
        _running = true;
    }

    public static void OnRunEnded()
    {
        _endTime = Time.time;
        _running = false;
    }

    public static int GetCurrent()
    {
        return PlayerPrefs.GetInt(RunCountKey, 0);
    }

    /// <summary>
    /// Seconds since the run started, or the run's length once it has ended.
    /// </summary>
    public static float GetCurrentRunDuration()
    {
        return (_running ? Time.time : _endTime) - _startTime;
    }
}
