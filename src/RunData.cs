using SausageRun;

/// <summary>
/// What happened in the current run, for the analytics events sent when it ends.
/// </summary>
public static class RunData
{
    public static ObstacleType Killer = ObstacleType.None;
    public static bool ReviveShown;
    public static bool ReviveUsed;

    public static void Reset()
    {
        Killer = ObstacleType.None;
        ReviveShown = false;
        ReviveUsed = false;
    }
}
