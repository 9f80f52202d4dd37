// Stand-in for the Unity engine's player loop: the settings of the standalone player (paths, screen,
// network, device answers) and the frame loop that runs components, coroutines and posted async
// continuations on one main thread. Plain: no rendering, no physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>The game's Assets folder (src): Resources and StreamingAssets live under it.</summary>
        public static string DataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") ?? FindDataPath();
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Path.GetTempPath(), "launcher-persistent");
        public static RuntimePlatform Platform = Setting("UNITY_PLATFORM", RuntimePlatform.LinuxPlayer);
        public static NetworkReachability Reachability = Setting("UNITY_REACHABILITY", NetworkReachability.ReachableViaLocalAreaNetwork);
        public static int ScreenWidth = Setting("UNITY_SCREEN_WIDTH", 1920);
        public static int ScreenHeight = Setting("UNITY_SCREEN_HEIGHT", 1080);
        /// <summary>android.os.Build$VERSION.SDK_INT of the device stand-in.</summary>
        public static int SdkInt = Setting("UNITY_SDK_INT", 33);
        public static int SampleRate = Setting("UNITY_SAMPLE_RATE", 48000);
        /// <summary>Host name to address on this machine ("127.0.0.1:8080"); from UNITY_HOSTS "name=addr;name=addr".</summary>
        public static Dictionary<string, string> Hosts = ParseHosts(Environment.GetEnvironmentVariable("UNITY_HOSTS"));

        public static bool Quitting { get; internal set; }
        /// <summary>Called after each frame (the example prints the UI from here).</summary>
        public static event Action AfterFrame;

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static MainThreadContext Context = new MainThreadContext();
        internal static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>A fresh scene and a fresh start of the player; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            foreach (var go in Scene.ToArray())
                Object.DestroyImmediate(go);
            Scene.Clear();
            Coroutines.Clear();
            // Continuations of the old run post to the old context and are dropped.
            Context = new MainThreadContext();
            Quitting = false;
            Time.Reset();
            PlayerPrefs.Unload();
            // The persistent folder exists from the start, as on a device.
            Directory.CreateDirectory(PersistentDataPath);
            SynchronizationContext.SetSynchronizationContext(Context);
            Context.MainThread = Thread.CurrentThread;
        }

        /// <summary>Runs frames until the application quits, until says so, or maxFrames have run.</summary>
        public static void Run(Func<bool> until = null, int maxFrames = int.MaxValue)
        {
            for (var i = 0; i < maxFrames && !Quitting && (until == null || !until()); i++)
            {
                Frame();
                Thread.Sleep(1);
            }
            if (Quitting)
                Shutdown();
        }

        public static void Frame()
        {
            if (SynchronizationContext.Current != Context)
                SynchronizationContext.SetSynchronizationContext(Context);
            Context.MainThread = Thread.CurrentThread;
            Time.Advance();
            foreach (var mb in Behaviours())
                mb.RunStart();
            // A component added during this frame's Start pass gets its Start next frame, before its first Update.
            foreach (var mb in Behaviours())
                if (mb.started)
                    mb.Send("Update");
            foreach (var co in Coroutines.ToArray())
                co.Step();
            Context.Pump();
            foreach (var mb in Behaviours())
                if (mb.started)
                    mb.Send("LateUpdate");
            foreach (var go in Scene.ToArray())
                if (go.destroyed)
                    Object.DestroyImmediate(go);
            AfterFrame?.Invoke();
        }

        /// <summary>What the player does when the application quits: prefs saved, objects destroyed.</summary>
        internal static void Shutdown()
        {
            PlayerPrefs.Save();
            foreach (var go in Scene.ToArray())
                Object.DestroyImmediate(go);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Scene.ToArray())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled)
                            list.Add(mb);
            return list;
        }

        static T Setting<T>(string name, T fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            if (string.IsNullOrEmpty(value))
                return fallback;
            if (typeof(T).IsEnum)
                return (T)Enum.Parse(typeof(T), value, true);
            return (T)Convert.ChangeType(value, typeof(T));
        }

        static Dictionary<string, string> ParseHosts(string text)
        {
            var hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (text ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=');
                if (parts.Length == 2)
                    hosts[parts[0].Trim()] = parts[1].Trim();
            }
            return hosts;
        }

        static string FindDataPath()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                        return Path.Combine(dir.FullName, "src");
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "src");
        }
    }

    /// <summary>
    /// The main thread's SynchronizationContext: await continues inside the frame loop, and an
    /// exception escaping an async void method is logged, as the engine does.
    /// </summary>
    internal class MainThreadContext : SynchronizationContext
    {
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        internal Thread MainThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (queue)
                queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == MainThread)
                d(state);
            else
                Post(d, state);
        }

        internal void Pump()
        {
            int count;
            lock (queue)
                count = queue.Count;
            for (var i = 0; i < count; i++)
            {
                KeyValuePair<SendOrPostCallback, object> item;
                lock (queue)
                    item = queue.Dequeue();
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
