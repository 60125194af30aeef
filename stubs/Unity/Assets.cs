// Stand-in for UnityEngine's assets and device: Resources, TextAsset, ScriptableObject, PlayerPrefs, Application, Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loaded assets, saved preferences and device facts come from the local disk, the environment
    /// and settable statics rather than from a built player, so a host can point them at its own
    /// folders and values.
    /// </summary>
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; private set; }
    }

    /// <summary>
    /// Loads the files under the Resources folder beside the running assembly, by path without
    /// extension: TextAsset gets the text, a ScriptableObject the JSON deserialised, and a
    /// GameObject (or a component on it) a prefab described as {"name", "tag", "active",
    /// "components": ["Type.Name" or {"type", "fields": {name: value}}], "children": [...]}. A field
    /// holding an engine object takes a path below the prefab root ("" for the root); an object
    /// value fills a serializable class field by field. Loaded assets
    /// are kept until UnloadAsset; a missing file gives null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object asset;
            if (!loaded.TryGetValue(key, out asset))
            {
                asset = Read(typeof(T), path);
                if (asset != null)
                    loaded[key] = asset;
            }
            return asset as T;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToArray())
                loaded.Remove(key);
        }

        static Object Read(Type type, string path)
        {
            // Files are looked up on disk below the folder of the running assembly and matched by
            // name without extension, whereas Unity searches the Resources folders packed into the
            // build.
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) : null;
            if (file == null)
                return null;
            string text = File.ReadAllText(file);
            if (type == typeof(TextAsset))
                return new TextAsset(text);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return (Object)JsonConvert.DeserializeObject(text, type);
            List<Action> links = new List<Action>();
            GameObject prefab = Build(JObject.Parse(text), null, null, links);
            links.ForEach(link => link());
            return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
        }

        static GameObject Build(JObject spec, Transform parent, Transform root, List<Action> links)
        {
            GameObject built = new GameObject((string)spec["name"] ?? "GameObject", true);
            built.tag = (string)spec["tag"] ?? built.tag;
            built.SetActive((bool?)spec["active"] ?? true);
            built.transform.SetParent(parent, false);
            root = root ?? built.transform;
            foreach (JToken entry in spec["components"] ?? new JArray())
            {
                string typeName = (string)(entry is JObject ? entry["type"] : entry);
                Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
                Component component = built.AddComponent(type ?? throw new TypeLoadException("No component type " + typeName));
                foreach (JProperty value in entry is JObject && entry["fields"] != null ? ((JObject)entry["fields"]).Properties() : Enumerable.Empty<JProperty>())
                    links.Add(() => Link(component, value, root));
            }
            foreach (JToken child in spec["children"] ?? new JArray())
                Build((JObject)child, built.transform, root, links);
            return built;
        }

        static void Link(object component, JProperty value, Transform root)
        {
            FieldInfo field = component.GetType().GetField(value.Name);
            if (value.Value is JObject && !typeof(Object).IsAssignableFrom(field.FieldType))
            {
                object nested = Activator.CreateInstance(field.FieldType, true);
                foreach (JProperty inner in ((JObject)value.Value).Properties())
                    Link(nested, inner, root);
                field.SetValue(component, nested);
                return;
            }
            if (!typeof(Object).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(component, value.Value.ToObject(field.FieldType));
                return;
            }
            GameObject target = ((string)value.Value == "" ? root : root.Find((string)value.Value)).gameObject;
            field.SetValue(component, field.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(field.FieldType));
        }
    }

    /// <summary>Kept as PlayerPrefs.json in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string file;

        static Dictionary<string, object> Prefs
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    prefs = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
                        : new Dictionary<string, object>();
                }
                return prefs;
            }
        }

        static void Write(string key, object value)
        {
            if (value == null)
                Prefs.Remove(key);
            else
                Prefs[key] = value;
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key) => Write(key, null);

        public static string GetString(string key) => Prefs.TryGetValue(key, out object value) && value is string text ? text : "";

        public static void SetString(string key, string value) => Write(key, value);

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object value) && value is long number ? (int)number : defaultValue;

        public static void SetInt(string key, int value) => Write(key, (long)value);
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    /// <summary>The device's id: this machine and user.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName + "-" + Environment.UserName;
    }

    public static class Application
    {
        static string persistentPath;

        /// <summary>Set by the host, else UNITY_PERSISTENT_DATA_PATH, else a folder in the temp dir; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = persistentPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                Directory.CreateDirectory(path);
                return path;
            }
            set { persistentPath = value; }
        }

        /// <summary>The device's connection; the host may change it.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 unless the host sets them, whereas Unity reports the real screen
        /// size and gives no setter.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
