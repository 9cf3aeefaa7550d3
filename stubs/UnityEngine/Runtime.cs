// Stand-in for the engine's runtime services (UnityEngine): Application, Time, Input, Screen,
// SystemInfo, Debug, PlayerPrefs (kept in a file), Resources (read from the Resources/ folder) and
// LayerMask. What the engine reads from the device comes from settings (environment variables).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's runtime services: time, keys, touches and tilt change only when the
    /// host calls the internal or Host methods, device values come from environment variables with
    /// fallbacks, preferences go to a JSON file, and assets are read from a Resources folder.
    /// </summary>
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get { return dataPath ?? (dataPath = Settings.Get("GAME_DATA_PATH", Path.GetFullPath(".gamedata"))); }
            internal set { dataPath = value; }
        }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always Android in this stub, and isEditor always false, whatever machine runs the
        /// program, where Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; }

        /// <summary>The scene loads at the end of the current frame.</summary>
        public static void LoadLevel(string name) { Engine.RequestScene(name); }

        /// <summary>
        /// Only writes the address to the engine's output, where Unity asks the device to open it.
        /// </summary>
        public static void OpenURL(string url) { Engine.Output.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Device values the engine would read from the phone, taken from environment variables.</summary>
    public static class Settings
    {
        public static string Get(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public static class Time
    {
        static float scale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0, value); } }

        /// <summary>
        /// Time moves only when the host calls this, not with the clock, so realtimeSinceStartup
        /// grows only through Advance and PassRealTime, unlike Unity's wall time; Advance(0.1) at
        /// timeScale 0.5 adds 0.05 to time and 0.1 to realtimeSinceStartup.
        /// </summary>
        internal static void Advance(float seconds)
        {
            deltaTime = seconds * scale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
            frameCount++;
        }

        internal static void PassRealTime(float seconds) { realtimeSinceStartup += seconds; }

        internal static void Reset()
        {
            scale = 1; deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0;
        }
    }

    public enum KeyCode { Space = 32, F = 102, G = 103, RightArrow = 275, LeftArrow = 276, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Input as the host feeds it: keys held, pressed and released this frame, touches, tilt.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static Touch[] currentTouches = new Touch[0];

        public static Vector3 acceleration { get; private set; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return currentTouches.ToArray(); } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }

        public static void HostKeyDown(KeyCode key) { held.Add(key); down.Add(key); }
        public static void HostKeyUp(KeyCode key) { held.Remove(key); up.Add(key); }
        public static void HostTouches(params Touch[] touches) { currentTouches = touches; }
        public static void HostTilt(Vector3 value) { acceleration = value; }

        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { held.Clear(); EndFrame(); currentTouches = new Touch[0]; acceleration = Vector3.zero; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity's real screen size; sleepTimeout is only
        /// stored.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Taken from DEVICE_ID or built from the machine name, not read from the device as in
        /// Unity.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Settings.Get("DEVICE_ID", "device-" + Environment.MachineName.ToLowerInvariant()); } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return Settings.Get("DEVICE_MODEL", "Stand-in device"); } }
        public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
        /// <summary>
        /// Does nothing here, where Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    /// <summary>Kept in PlayerPrefs.json under the persistent data path, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Reload() { store = null; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions
            {
                WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            }));
        }

        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static int GetInt(string key, int fallback = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : fallback; }
        public static float GetFloat(string key, float fallback = 0) { float v; return Data.floats.TryGetValue(key, out v) ? v : fallback; }
        public static string GetString(string key, string fallback = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : fallback; }
        /// <summary>
        /// Each Set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "Car", 8 }, { "MobLayer", 9 }, { "RoadBorder", 10 }, { "PlayerBody", 11 }
        };

        public static int NameToLayer(string name) { int layer; return layers.TryGetValue(name, out layer) ? layer : -1; }
    }

    /// <summary>
    /// Reads assets from the Resources folder beside the program: Resources/PATH.json describes a
    /// prefab (objects, components, field values, references inside it) or a material or texture;
    /// Resources/PATH.txt is a text asset.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static string Root
        {
            get { return Settings.Get("GAME_RESOURCES", Path.Combine(AppContext.BaseDirectory, "Resources")); }
        }

        internal static void Reset() { loaded.Clear(); }

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset)) return asset;
            var file = Path.Combine(Root, path);
            if (File.Exists(file + ".txt")) asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            else if (File.Exists(file + ".json")) asset = ReadAsset(JsonDocument.Parse(File.ReadAllText(file + ".json")).RootElement, Path.GetFileName(path));
            else return null;
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            var asset = Load(path);
            if (asset is GameObject && typeof(Component).IsAssignableFrom(typeof(T))) return ((GameObject)asset).GetComponent(typeof(T)) as T;
            return asset as T;
        }

        public static Object[] LoadAll(string path)
        {
            var dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct().OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => Load(path + "/" + n)).Where(a => a != null).ToArray();
        }

        /// <summary>
        /// Does nothing and returns nothing, where Unity frees unreferenced assets and returns an
        /// operation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        internal static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(name) ?? asm.GetType("UnityEngine." + name);
                if (type != null) break;
            }
            if (type == null) throw new FormatException("Unknown type " + name);
            return types[name] = type;
        }

        static Object ReadAsset(JsonElement e, string name)
        {
            JsonElement kind;
            if (e.TryGetProperty("kind", out kind))
            {
                var asset = (Object)Activator.CreateInstance(FindType(kind.GetString()), true);
                asset.name = name;
                JsonElement fields;
                if (e.TryGetProperty("fields", out fields)) Serialization.Fill(asset, fields, (x, t) => LoadReference(x, t, null));
                return asset;
            }
            var fills = new List<KeyValuePair<Component, JsonElement>>();
            var root = Engine.CreateAsset(() => ReadObject(e, null, fills));
            foreach (var f in fills) Serialization.Fill(f.Key, f.Value, (x, t) => LoadReference(x, t, root));
            return root;
        }

        static GameObject ReadObject(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> fills)
        {
            JsonElement v;
            var go = new GameObject(e.GetProperty("name").GetString());
            if (parent != null) go.transform.parent = parent;
            if (e.TryGetProperty("active", out v)) go.active = v.GetBoolean();
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32();
            if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Serialization.Read(v, typeof(Vector3), null);
            if (e.TryGetProperty("rotation", out v)) go.transform.localEulerAngles = (Vector3)Serialization.Read(v, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Serialization.Read(v, typeof(Vector3), null);
            if (e.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                {
                    var type = FindType(c.GetProperty("type").GetString());
                    var component = type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
                    JsonElement x;
                    if (c.TryGetProperty("enabled", out x) && component is Behaviour) ((Behaviour)component).isEnabled = x.GetBoolean();
                    if (c.TryGetProperty("fields", out x)) fills.Add(new KeyValuePair<Component, JsonElement>(component, x));
                }
            if (e.TryGetProperty("children", out v))
                foreach (var child in v.EnumerateArray()) ReadObject(child, go.transform, fills);
            return go;
        }

        /// <summary>{"ref": "Child/Path"} points inside the same prefab, {"asset": "Path"} at another asset.</summary>
        static object LoadReference(JsonElement e, Type type, GameObject root)
        {
            JsonElement v;
            Object target;
            if (e.TryGetProperty("asset", out v)) target = Load(v.GetString());
            else
            {
                var path = e.GetProperty("ref").GetString();
                var t = path == "" ? root.transform : root.transform.Find(path);
                if (t == null) throw new FormatException("No object '" + path + "' in " + root.name);
                target = t.gameObject;
            }
            if (target is GameObject && type != typeof(GameObject) && type != typeof(Object))
                target = ((GameObject)target).GetComponent(type);
            return target;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
