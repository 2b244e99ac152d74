// Stand-ins for UnityEngine.Time, Debug, Application, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Stand-in only: where log lines go. By default errors and warnings to stderr, logs to stdout when verbose.</summary>
        public static Action<LogType, string> handler = (type, text) =>
        {
            if (type == LogType.Log) { if (verbose) Console.WriteLine(text); }
            else Console.Error.WriteLine(type + ": " + text);
        };
        public static bool verbose;
        /// <summary>
        /// Always false here, unlike Unity, where this is true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { handler(LogType.Log, Convert.ToString(message)); }
        public static void LogWarning(object message, Object context = null) { handler(LogType.Warning, Convert.ToString(message)); }
        public static void LogError(object message, Object context = null) { handler(LogType.Error, Convert.ToString(message)); }
        public static void LogException(Exception e) { handler(LogType.Exception, e.ToString()); }
        public static void Assert(bool condition) { if (!condition) handler(LogType.Assert, "Assertion failed"); }
        /// <summary>
        /// Empty here, unlike Unity, which draws the ray in the Scene view for the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum RuntimePlatform { Android }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Stand-in only: what the device's network state reads.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("YATZY_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Yatzy");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Only logs the URL here, unlike Unity, which hands the URL to the device to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[device] open URL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                    loadedFrom = path;
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every Set, DeleteKey and DeleteAll writes the whole file at once, unlike Unity,
            // which writes to disk only on Save or when the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the host registers the assets (prefabs) that the game loads by name.</summary>
        public static void Register(string name, Object asset) { assets[name] = asset; }

        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object o) && o is T t) return t;
            Object blank = null;
            // A missing Texture2D or Sprite gives a blank 4x4 asset named after the path, unlike
            // Unity, which returns null for any asset it cannot find.
            if (typeof(T) == typeof(Texture2D)) blank = new Texture2D(4, 4);
            else if (typeof(T) == typeof(Sprite)) blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            if (blank != null) blank.name = path;
            return (T)blank;
        }
    }
}
