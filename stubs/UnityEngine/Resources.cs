// Stand-in for UnityEngine (engine core): ScriptableObject, TextAsset and Resources (files under the output's Resources/ folder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> added = new Dictionary<string, Object>();

        // The host's scene builders add the assets that are no files here (prefabs, art placeholders).
        public static void Add(string path, Object asset)
        {
            added[path] = asset;
        }

        private static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // A ScriptableObject from <path>.json; otherwise a TextAsset from a text file <path>.<any extension>.
        // The same asset is returned for the same path while it lives; a missing asset is null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (added.TryGetValue(path, out cached) && systemTypeInstance.IsInstanceOfType(cached))
                return cached;
            if (loaded.TryGetValue(key, out cached) && cached)
                return cached;
            Object result = null;
            string full = Path.Combine(Folder, path);
            string dir = Path.GetDirectoryName(full);
            // A ScriptableObject is read from JSON only when its exact subclass is asked for; a
            // request for Object or ScriptableObject finds no .json asset here, whereas Unity
            // returns whatever asset lies at the path.
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && systemTypeInstance != typeof(ScriptableObject))
            {
                if (File.Exists(full + ".json"))
                    result = JsonAsset.Read(File.ReadAllText(full + ".json"), systemTypeInstance, Path.GetFileName(path));
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
                    {
                        result = new TextAsset(File.ReadAllText(f));
                        result.name = Path.GetFileName(path);
                        break;
                    }
            }
            if (result != null)
                loaded[key] = result;
            return result;
        }

        internal static void Reset()
        {
            loaded.Clear();
            added.Clear();
        }
    }

    // Fills an asset's serialised fields (public, or [SerializeField]) from a JSON object keyed by field name.
    internal static class JsonAsset
    {
        internal static ScriptableObject Read(string json, Type type, string name)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = name;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                Fill(so, type, doc.RootElement);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }

        private static void Fill(object target, Type type, JsonElement json)
        {
            for (Type t = type; t != null && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    JsonElement value;
                    if (!json.TryGetProperty(f.Name, out value))
                        continue;
                    // A public readonly field is filled here too, whereas Unity never serialises
                    // readonly fields.
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    // A field that holds an engine object keeps its default, and array or list
                    // elements of such types become null; Unity links the referenced assets
                    // instead.
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(target, Convert(value, f.FieldType));
                }
        }

        private static object Convert(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(bool))
                return v.ValueKind == JsonValueKind.Number ? v.GetInt32() != 0 : v.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                Array a = Array.CreateInstance(e, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                    a.SetValue(typeof(Object).IsAssignableFrom(e) ? null : Convert(item, e), i++);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(typeof(Object).IsAssignableFrom(e) ? null : Convert(item, e));
                return list;
            }
            // Like Unity, a class without a parameterless constructor is made without running one.
            object o = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            // Any nested class or struct is filled here, with or without [Serializable], which
            // Unity requires of the custom classes it serialises.
            Fill(o, type, v);
            return o;
        }
    }
}
