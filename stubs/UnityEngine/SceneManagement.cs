// Stand-in for UnityEngine.SceneManagement (engine core): scenes are builders the host registers; a load happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Tuple<string, Action>> scenes = new Dictionary<int, Tuple<string, Action>>();
        private static int pending = -1;
        private static Scene active;

        // Host API: the builder creates the scene's objects and sets their fields; Awake/OnEnable follow it.
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = Tuple.Create(name, build);
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (KeyValuePair<int, Tuple<string, Action>> s in scenes)
                if (s.Value.Item1 == sceneName)
                {
                    pending = s.Key;
                    return;
                }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
        }

        // End of frame (EngineHost.Frame): the old scene's objects go, the new scene is built.
        internal static void ProcessLoad()
        {
            if (pending < 0)
                return;
            int index = pending;
            pending = -1;
            active = new Scene(index, scenes[index].Item1);
            World.LoadScene(scenes[index].Item2);
        }

        internal static void Reset()
        {
            pending = -1;
            active = new Scene();
        }
    }
}
