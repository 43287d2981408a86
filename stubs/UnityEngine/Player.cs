// Stand-in for the Unity engine (not Unity's code): time, input, the application and screen, logging,
// PlayerPrefs in a file, Resources, JsonUtility and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {

    public static class Time {
        internal const float FramesPerSecond = 30f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance() {
            frameCount++;
            // In this stub every frame lasts 1/30 s, so deltaTime is 1/30 × timeScale; Unity
            // measures the real frame time.
            unscaledDeltaTime = 1f / FramesPerSecond;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset() {
            time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        // One finger: the touches the host queues, one a frame.
        static readonly Queue<Touch> queued = new Queue<Touch>();
        static Touch[] current = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        public static Touch GetTouch(int index) {
            if (index < 0 || index >= current.Length) throw new ArgumentException("Index out of bounds.");
            return current[index];
        }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void Press(KeyCode key) { pressed.Add(key); }
        internal static void Touch(Touch touch) { queued.Enqueue(touch); }
        internal static void BeginFrame() {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            current = queued.Count > 0 ? new[] { queued.Dequeue() } : new Touch[0];
        }
        internal static void EndFrame() { down.Clear(); current = new Touch[0]; }
        internal static void Reset() { pressed.Clear(); down.Clear(); queued.Clear(); current = new Touch[0]; }
    }

    public enum SystemLanguage {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application {
        public static SystemLanguage systemLanguage {
            get {
                // In this stub the language comes from the UNITY_SYSTEM_LANGUAGE variable and
                // falls back to English, unlike Unity, which reads the device language.
                string name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return !string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
                Directory.CreateDirectory(path);
                return path;
            }
        }


        /// <summary>The app's bundle identifier, as the player settings give it.</summary>
        public static string identifier { get { return "com.example.program"; } }

        /// <summary>
        /// In this stub the URL is only written to the console, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        public static void Quit() { Console.WriteLine("[Application.Quit]"); Host.Quit(); Host.HasQuit = true; }

        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback callback) {
            callback("00000000-0000-0000-0000-000000000000", false, "");
            return true;
        }

        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen {
        /// <summary>
        /// In this stub the screen is always 1080 × 1920, unlike Unity, which reports the real
        /// resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class PlayerPrefs {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath)) {
                    foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject()) {
                        JsonArray pair = kv.Value.AsArray();
                        string type = (string)pair[0];
                        values[kv.Key] = type == "i" ? (object)(int)pair[1] : type == "f" ? (object)(float)pair[1] : (string)pair[1];
                    }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static void Save() {
            JsonObject o = new JsonObject();
            foreach (KeyValuePair<string, object> kv in Values)
                o[kv.Key] = kv.Value is int i ? new JsonArray("i", i) : kv.Value is float f ? new JsonArray("f", f) : new JsonArray("s", (string)kv.Value);
            File.WriteAllText(FilePath, o.ToJsonString());
        }

        /// <summary>
        /// In this stub every Set writes the whole file at once, unlike Unity, which writes to disk
        /// on Save or when the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    public class TextAsset : Object {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public static class Resources {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>A prefab from the host's table, a TextAsset from src/Resources/, a blank placeholder for art (a texture when
        /// no type is asked); else null.</summary>
        public static Object Load(string path, Type type) {
            GameObject prefab = Host.LoadPrefab(path);
            if (prefab != null) {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (type.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir)) {
                // A folder of src/Resources/ holds text files: one that is not there is missing.
                string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // Missing art loaded without a type (as the scripts load their textures) is a blank texture.
            return Placeholder(type == typeof(Object) ? typeof(Texture2D) : type, path);
        }

        internal static Object Placeholder(Type type, string name) {
            if (!(type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(AudioClip) || type == typeof(Material))) return null;
            string key = type.Name + ":" + name;
            if (placeholders.TryGetValue(key, out Object found)) return found;
            Object made = type == typeof(Sprite) ? Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero)
                : type == typeof(AudioClip) ? new AudioClip() : type == typeof(Material) ? new Material((Shader)null) : (Object)new Texture2D(4, 4);
            made.name = name;
            return placeholders[key] = made;
        }
    }

    public static class JsonUtility {
        /// <summary>The public fields (and [SerializeField] ones) as JSON, as Unity writes them.</summary>
        public static string ToJson(object obj) { return ToNode(obj).ToJsonString(); }

        static JsonNode ToNode(object value) {
            switch (value) {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case IConvertible c when value.GetType().IsPrimitive: return JsonValue.Create(Convert.ToInt64(c));
                case System.Collections.IList list: return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            JsonObject o = new JsonObject();
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (Wiring.IsSerialized(f)) o[f.Name] = ToNode(f.GetValue(value));
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
