// Stand-in for UnityEngine (engine core): Debug — writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Debug prints each message to standard output instead of Unity's log, prefixing the level
    /// name except on plain logs, and has no overloads taking a context object.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        // A release player, unless UNITY_DEVELOPMENT_BUILD=1 makes it a development build.
        public static bool isDebugBuild
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1"; }
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine(exception.ToString());
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, "", type);
        }
    }
}
