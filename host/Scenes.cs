/*
 * Keeps the build's scenes: each part registers a build step for a scene number with an order, and
 * loading that scene runs its steps sorted by order. Register gives scene 0 the splash canvas
 * followed by its parts, and scene 1 only its parts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    // The scenes of the build. Later parts join a scene from their own partial file with
    //     private static readonly bool registered = AddPart(1, order, BuildX);
    public static partial class Scenes
    {
        /// <summary>
        /// Null until the first AddPart; each entry holds scene, order and build step.
        /// </summary>
        private static List<Tuple<int, int, Action>> parts;

        public static bool AddPart(int scene, int order, Action build)
        {
            // Created on first use, because the static initializers in other partial files that
            // call AddPart have no set order among files.
            if (parts == null)
                parts = new List<Tuple<int, int, Action>>();
            parts.Add(Tuple.Create(scene, order, build));
            // Always returns true, so the call can initialise a static bool field.
            return true;
        }

        public static void Register()
        {
            SceneManager.RegisterScene(0, "Splash", BuildSplash);
            SceneManager.RegisterScene(1, "Gameplay", () =>
            {
                Console.WriteLine("Loading scene 1 (Gameplay)");
                BuildParts(1);
            });
        }

        private static void BuildParts(int scene)
        {
            // Reading parts runs the class's static field initializers first, so every AddPart has
            // already run; with none registered, nothing is built.
            if (parts == null)
                return;
            List<Tuple<int, int, Action>> list = parts.FindAll(p => p.Item1 == scene);
            // List.Sort is not stable, so parts with the same order may run in either order.
            list.Sort((a, b) => a.Item2.CompareTo(b.Item2));
            foreach (Tuple<int, int, Action> p in list)
                p.Item3();
        }

        // A canvas with the "tap to start" text and a full-screen button calling SplashScreen.OnClickStart.
        private static void BuildSplash()
        {
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            GameObject text = new GameObject("SplashText", typeof(RectTransform));
            text.transform.SetParent(canvas.transform, false);
            Text label = text.AddComponent<Text>();
            label.text = "TAP TO START";
            GameObject button = new GameObject("StartButton", typeof(RectTransform));
            button.transform.SetParent(canvas.transform, false);
            button.AddComponent<Image>();
            SplashScreen splash = canvas.AddComponent<SplashScreen>();
            splash.splashText = label;
            button.AddComponent<Button>().onClick.AddListener(splash.OnClickStart);
            // Scene 0's own parts run after the splash canvas exists.
            BuildParts(0);
        }
    }
}
