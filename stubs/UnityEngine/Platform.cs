// Stand-in for UnityEngine platform services (engine): the device (an Android phone by default), its network and language, vibration, web requests (no network) and Java calls (do nothing).
#pragma warning disable CA2255 // the stand-ins hook into EngineHost when the assembly loads
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Korean = 23,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static partial class Application
    {
        // The host and tests set these to play another device, network or language.
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static SystemLanguage systemLanguage { get; set; }

        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        // The app closes at the end of this frame (EngineHost.Quit), as in Unity.
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.quitRequested = true;
        }

        [ModuleInitializer]
        internal static void HookDevice()
        {
            ResetDevice();
            EngineHost.Resetting += ResetDevice;
        }

        // The phone is online until the host says otherwise; its language is the machine's.
        private static void ResetDevice()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "en":
                    systemLanguage = SystemLanguage.English;
                    break;
                case "ja":
                    systemLanguage = SystemLanguage.Japanese;
                    break;
                case "ko":
                    systemLanguage = SystemLanguage.Korean;
                    break;
                default:
                    systemLanguage = SystemLanguage.Unknown;
                    break;
            }
            targetFrameRate = -1;
        }
    }

    public static class Handheld
    {
        // Vibrations since start or the last EngineHost.Reset.
        public static int vibrationCount { get; private set; }

        public static void Vibrate()
        {
            vibrationCount++;
        }

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineHost.Resetting += () => vibrationCount = 0;
        }
    }

    // There is no network: every request is done at once with an error.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "Cannot connect to destination host"; } }
        public string text { get { return ""; } }

        public void Dispose()
        {
        }
    }

    // There is no Java machine: calls do nothing and give default values.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Default<T>();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Default<T>();
        }

        public void Dispose()
        {
        }

        // A Java object result is an empty handle, so calls on it do nothing too.
        private static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(null);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
