// Stand-in for UnityEngine (engine core): PlayerPrefs — int, float and string values kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static Dictionary<string, object> values;

        // Read from the file on first use; values are written back by Save().
        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Load(Path.Combine(Application.persistentDataPath, FileName));
                return values;
            }
        }

        private static Dictionary<string, object> Load(string file)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            if (!File.Exists(file))
                return result;
            Dictionary<string, string[]> stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
            foreach (KeyValuePair<string, string[]> e in stored)
            {
                if (e.Value[0] == "int")
                    result[e.Key] = int.Parse(e.Value[1], CultureInfo.InvariantCulture);
                else if (e.Value[0] == "float")
                    result[e.Key] = float.Parse(e.Value[1], CultureInfo.InvariantCulture);
                else
                    result[e.Key] = e.Value[1];
            }
            return result;
        }

        /// <summary>
        /// Unity also writes the values to disk by itself when the application quits; this stub
        /// writes them only when Save is called, so changes not saved are dropped when Forget
        /// clears the cache.
        /// </summary>
        public static void Save()
        {
            Dictionary<string, string[]> stored = new Dictionary<string, string[]>();
            foreach (KeyValuePair<string, object> e in Values)
            {
                if (e.Value is int)
                    stored[e.Key] = new[] { "int", ((int)e.Value).ToString(CultureInfo.InvariantCulture) };
                else if (e.Value is float)
                    stored[e.Key] = new[] { "float", ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) };
                else
                    stored[e.Key] = new[] { "string", (string)e.Value };
            }
            string dir = Application.persistentDataPath;
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, FileName), JsonSerializer.Serialize(stored));
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        // Read the file again on next use (EngineHost.Reset).
        internal static void Forget()
        {
            values = null;
        }

        // Host/print: every key with its value.
        public static IEnumerable<KeyValuePair<string, object>> All()
        {
            return Values;
        }
    }
}
