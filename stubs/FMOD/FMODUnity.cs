// Stand-in for the FMOD for Unity integration (FMODUnity): RuntimeManager, RuntimeUtils and the EventRef attribute.
using System;
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>Marks a string field that names a Studio event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(this Vector3 position)
        {
            ATTRIBUTES_3D attributes = new ATTRIBUTES_3D();
            attributes.position.x = position.x;
            attributes.position.y = position.y;
            attributes.position.z = position.z;
            return attributes;
        }
    }

    /// <summary>One VCA and one bus per path, as in the Studio system; cleared on engine reset.</summary>
    public static class RuntimeManager
    {
        private static readonly Dictionary<string, Volume> vcas = new Dictionary<string, Volume>();
        private static readonly Dictionary<string, Volume> buses = new Dictionary<string, Volume>();

        static RuntimeManager()
        {
            EngineHost.Resetting += OnResetting;
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(path);
        }

        public static void PlayOneShot(string path, Vector3 position = new Vector3())
        {
            EventInstance instance = CreateInstance(path);
            instance.set3DAttributes(position.To3DAttributes());
            // Unlike FMOD for Unity, this stub does not release the one-shot instance after
            // starting it.
            instance.start();
        }

        /// <summary>
        /// Unknown paths get a new VCA or bus here, unlike FMOD for Unity, which throws for them.
        /// </summary>
        public static VCA GetVCA(string path)
        {
            return new VCA(Find(vcas, path));
        }

        public static Bus GetBus(string path)
        {
            return new Bus(Find(buses, path));
        }

        private static Volume Find(Dictionary<string, Volume> volumes, string path)
        {
            Volume volume;
            if (!volumes.TryGetValue(path, out volume))
            {
                volume = new Volume();
                volumes[path] = volume;
            }
            return volume;
        }

        private static void OnResetting()
        {
            vcas.Clear();
            buses.Clear();
        }
    }
}
