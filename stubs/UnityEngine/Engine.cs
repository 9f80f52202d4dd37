// Stand-in for the Unity engine's static services in a standalone player: Application, Debug, Time,
// Screen, PlayerPrefs (kept in a file in persistentDataPath), Resources (read from src/Resources) and
// TextAsset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string dataPath => Player.DataPath;
        public static string streamingAssetsPath => Player.DataPath + "/StreamingAssets";
        public static string persistentDataPath => Player.PersistentDataPath;
        public static RuntimePlatform platform => Player.Platform;
        /// <summary>
        /// Always false here, unlike Unity, which gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => Player.Reachability;

        /// <summary>
        /// Only logs and sets the quitting flag; Unity's Quit ends the player application.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application >> Quit");
            Player.Quitting = true;
        }

        /// <summary>
        /// Only logs the address; Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application >> OpenURL " + url);
        }

        internal static void Report(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString(), "");

        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString(), "");

        public static void LogError(object message) => Write(LogType.Error, message?.ToString(), "");

        public static void LogException(Exception exception) =>
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");

        static void Write(LogType type, string message, string stackTrace)
        {
            var prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + message);
            Application.Report(message, stackTrace, type);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)Player.Clock.Elapsed.TotalSeconds;

        internal static void Advance()
        {
            frameCount++;
            // Each frame counts as exactly a sixtieth of a second, so time advances by frames,
            // unlike Unity, where deltaTime is the measured frame time.
            deltaTime = 1f / 60f;
            time += deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0;
            deltaTime = 0;
        }
    }

    public static class Screen
    {
        public static int width => Player.ScreenWidth;
        public static int height => Player.ScreenHeight;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Kept in a file beside (not inside) the data folder of persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        /// <summary>
        /// Unity keeps preferences in a per-platform store such as the Windows registry; this stub
        /// keeps them in one tab-separated text file that only Save writes.
        /// </summary>
        static string FilePath => Path.Combine(Player.PersistentDataPath, "playerprefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length != 3)
                                continue;
                            var key = Uri.UnescapeDataString(parts[1]);
                            var text = Uri.UnescapeDataString(parts[2]);
                            values[key] = parts[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                                : parts[0] == "f" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void Save()
        {
            if (values == null)
                return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                var type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                var text = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(text)).Append('\n');
            }
            Directory.CreateDirectory(Player.PersistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
        public string text => new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
    }

    /// <summary>Loads from src/Resources: text files as TextAsset, plain prefab files (.prefab, JSON) as GameObject.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            var full = Path.Combine(Player.DataPath, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
                return null;
            var wantPrefab = typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object);
            var prefabFile = full + ".prefab";
            if (wantPrefab && File.Exists(prefabFile))
                return LoadPrefab(File.ReadAllText(prefabFile)) as T;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) && !file.EndsWith(".prefab"))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(full) } as T;
            }
            return null;
        }

        /// <summary>
        /// Nothing is unloaded and the operation is done at once; Unity's call frees unreferenced
        /// assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        /// <summary>Prefab file: {"name":"X","components":["Full.Type.Name"],"children":[{...}]}; a component
        /// with serialized fields is {"type":"Full.Type.Name","fields":{...}}.</summary>
        static GameObject LoadPrefab(string json) => BuildPrefab(JObject.Parse(json));

        static GameObject BuildPrefab(JObject node)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject", false);
            go.prefab = new PrefabInfo();
            foreach (var c in node["components"] ?? new JArray())
                go.prefab.Components.Add(c is JObject typed
                    ? new KeyValuePair<string, JObject>((string)typed["type"], (JObject)typed["fields"])
                    : new KeyValuePair<string, JObject>((string)c, null));
            foreach (var child in node["children"] ?? new JArray())
                BuildPrefab((JObject)child).transform.SetParent(go.transform);
            return go;
        }
    }
}
