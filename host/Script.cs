using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // A typed script, one command a line:
    //   start                         start the app: load scene 0 (the splash)
    //   tap Component.method [args]   call a public handler of an active component (what a button calls), then a frame
    //   click Type [index|name]       click an active object that takes pointer clicks (Button, Toggle, LevelButton, frames), then a frame
    //   hold | release                press or lift a finger at the screen's centre, then a frame
    //   wait N                        run N seconds of game time; in the background, N seconds away (no frames)
    //   back                          press the Back key (Escape), then two frames
    //   background | foreground       send the app to the background or bring it back, then a frame
    //   net on|off|wifi|cellular      set the network reachability, then a frame
    //   notification ID               the player taps the scheduled notification ID (the app in the background)
    //   abtest GROUP                  the A/B test server answers with GROUP (e.g. force_online_on_notifications_on)
    //   print [prefs]                 the state: scene and what parts add (AddPrinter); with prefs the PlayerPrefs too
    //   # comment, blank lines        ignored
    // The app quits at the script's end or when the game calls Application.Quit; no command is read after that.
    public static partial class Script
    {
        private static List<Action<TextWriter>> printers;

        // Parts add lines to `print` from their own partial file: private static readonly bool p = AddPrinter(w => ...);
        public static bool AddPrinter(Action<TextWriter> printer)
        {
            if (printers == null)
                printers = new List<Action<TextWriter>>();
            printers.Add(printer);
            return true;
        }

        // Registers the scenes, loads scene 0 and runs its first frames (Awake, Start); once only.
        public static void Start()
        {
            if (SceneManager.GetActiveScene().name != null)
                return;
            Scenes.Register();
            SceneManager.LoadScene(0);
            EngineHost.Frame();
            EngineHost.Frame();
        }

        public static void Run(TextReader input)
        {
            Run(input, Console.Out);
        }

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!EngineHost.HasQuit && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                output.WriteLine("> " + line);
                // As in the engine, a fault is logged and the game goes on.
                try
                {
                    Command(line, output);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            // The script's end, like Application.Quit, quits the app: its settings are saved.
            EngineHost.Quit();
        }

        private static void Command(string line, TextWriter output)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "start":
                    Start();
                    break;
                case "tap":
                    Tap(words, output);
                    EngineHost.Frame();
                    break;
                case "click":
                    Click(words, output);
                    EngineHost.Frame();
                    break;
                case "hold":
                case "release":
                    Input.SetTouch(words[0] == "hold", new Vector2(Screen.width / 2f, Screen.height / 2f));
                    EngineHost.Frame();
                    break;
                case "wait":
                    float seconds;
                    if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        EngineHost.RunSeconds(seconds);
                    else
                        output.WriteLine("wait needs seconds: " + line);
                    break;
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    EngineHost.Frame();
                    EngineHost.Frame();
                    break;
                case "background":
                case "foreground":
                    EngineHost.SetApplicationPause(words[0] == "background");
                    EngineHost.Frame();
                    break;
                case "net":
                    Net(words, output);
                    EngineHost.Frame();
                    break;
                case "notification":
                    int id;
                    if (words.Length < 2 || !int.TryParse(words[1], out id) || !NotificationManager.Open(id))
                        output.WriteLine("no scheduled notification: " + line);
                    break;
                case "abtest":
                    AbTest(words, output);
                    break;
                case "print":
                    Print(words, output);
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }

        private static void Tap(string[] words, TextWriter output)
        {
            int dot = words.Length > 1 ? words[1].LastIndexOf('.') : -1;
            if (dot <= 0)
            {
                output.WriteLine("tap needs Component.method");
                return;
            }
            string typeName = words[1].Substring(0, dot);
            string methodName = words[1].Substring(dot + 1);
            int argCount = words.Length - 2;
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
            {
                Type type = o.GetType();
                if (type.Name != typeName && type.FullName != typeName)
                    continue;
                MethodInfo method = FindMethod(type, methodName, argCount);
                if (method == null)
                {
                    output.WriteLine("no method " + methodName + " with " + argCount + " argument(s) on " + typeName);
                    return;
                }
                ParameterInfo[] ps = method.GetParameters();
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    args[i] = Convert(words[i + 2], ps[i].ParameterType);
                try
                {
                    method.Invoke(o, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return;
            }
            output.WriteLine("no active " + typeName);
        }

        // The n-th active object of the type (0 first), or the one whose name is the word or ends with it.
        // A Button calls its onClick and a Toggle flips, as their pointer clicks do in Unity.
        private static void Click(string[] words, TextWriter output)
        {
            if (words.Length < 2)
            {
                output.WriteLine("click needs a Type");
                return;
            }
            int index = 0;
            bool byIndex = words.Length < 3 || int.TryParse(words[2], out index);
            foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
            {
                Type type = o.GetType();
                if (!(o is IPointerClickHandler || o is Button || o is Toggle) || (type.Name != words[1] && type.FullName != words[1]))
                    continue;
                string name = ((Component)o).gameObject.name;
                if (byIndex ? index-- != 0 : !name.EndsWith(words[2], StringComparison.Ordinal))
                    continue;
                Selectable selectable = o as Selectable;
                if (selectable != null && !selectable.interactable)
                    output.WriteLine(name + " is not interactable");
                else if (o is Button)
                    ((Button)o).onClick.Invoke();
                else if (o is Toggle)
                    ((Toggle)o).isOn = !((Toggle)o).isOn;
                else
                    ((IPointerClickHandler)o).OnPointerClick(new PointerEventData());
                return;
            }
            output.WriteLine("no active " + string.Join(" ", words, 1, words.Length - 1));
        }

        // A saved value, as a returning player's device holds it: a whole number, a decimal number or text.
        // The A/B test server (the ads SDK's stand-in) answers with this group from now on.
        private static void AbTest(string[] words, TextWriter output)
        {
            if (words.Length < 2)
            {
                output.WriteLine("abtest needs a group name");
                return;
            }
            PsdkAnalytics.ServedGroup = words[1];
        }

        private static void Net(string[] words, TextWriter output)
        {
            switch (words.Length > 1 ? words[1] : "")
            {
                case "off":
                    Application.internetReachability = NetworkReachability.NotReachable;
                    break;
                case "on":
                case "wifi":
                    Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "cellular":
                    Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
                    break;
                default:
                    output.WriteLine("net needs on, off, wifi or cellular");
                    break;
            }
        }

        // A public method, as a button's onClick can only name one.
        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount)
                        return m;
            return null;
        }

        private static object Convert(string word, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, word, true);
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        private static void Print(string[] words, TextWriter output)
        {
            Scene scene = SceneManager.GetActiveScene();
            output.WriteLine("scene: " + scene.buildIndex + " " + scene.name);
            if (printers != null)
                foreach (Action<TextWriter> printer in printers)
                    printer(output);
            if (words.Length < 2 || words[1] != "prefs")
                return;
            List<string> prefs = new List<string>();
            foreach (KeyValuePair<string, object> p in PlayerPrefs.All())
                prefs.Add("pref " + p.Key + " = " + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            prefs.Sort(StringComparer.Ordinal);
            foreach (string p in prefs)
                output.WriteLine(p);
        }
    }
}
