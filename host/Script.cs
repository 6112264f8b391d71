using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    // A typed script, one command a line:
    //   tap Component.method [args]   call a handler of an active component (what a button calls), then a frame
    //   hold | release                press or lift a finger at the screen's centre, then a frame
    //   wait N                        run N seconds of game time
    //   print                         the state: scene, PlayerPrefs, and what later parts add (AddPrinter)
    //   # comment, blank lines        ignored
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

        // Registers the scenes, loads scene 0 and runs its first frames (Awake, Start).
        public static void Start()
        {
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
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0])
                {
                    case "tap":
                        Tap(words, output);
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
                    case "print":
                        Print(output);
                        break;
                    default:
                        output.WriteLine("unknown command: " + line);
                        break;
                }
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

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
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

        private static void Print(TextWriter output)
        {
            Scene scene = SceneManager.GetActiveScene();
            output.WriteLine("scene: " + scene.buildIndex + " " + scene.name);
            List<string> prefs = new List<string>();
            foreach (KeyValuePair<string, object> p in PlayerPrefs.All())
                prefs.Add("pref " + p.Key + " = " + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            prefs.Sort(StringComparer.Ordinal);
            foreach (string p in prefs)
                output.WriteLine(p);
            if (printers != null)
                foreach (Action<TextWriter> printer in printers)
                    printer(output);
        }
    }
}
