/*
 * RegisterLogger subscribes LogToiOS to Unity's log messages, each with its text, stack trace and
 * type.
 */
using UnityEngine;

namespace SausageRun
{
public class IosLogger
{
    public static void RegisterLogger()
    {
        Application.logMessageReceived += LogToiOS;
    }

    public static void LogToiOS(string logString, string stackTrace, LogType type)
    {
    }
}
}
