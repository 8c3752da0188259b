// Stand-in for the Unity engine (UnityEngine): Time, Screen, Debug, Application, GUIUtility and a file-backed PlayerPrefs, not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)Runtime.clock.Elapsed.TotalSeconds;
        internal static void Reset() { time = deltaTime = unscaledTime = 0f; frameCount = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, where width and height report the
        /// current screen or window size in pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain in-memory string in this stub, unlike Unity, which reads and writes the system
        /// clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public enum LogType { Error, Warning, Log, Exception }
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        internal static bool HasHandlers => logMessageReceivedThreaded != null;
        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            LogCallback e = logMessageReceivedThreaded;
            if (e == null) return;
            foreach (LogCallback h in e.GetInvocationList())
            {
                try { h(condition, stackTrace, type); } catch (Exception) { }   // a failing log handler is ignored, as in Unity
            }
        }
    }

    public static class Debug
    {
        static TextWriter writer;
        public static TextWriter Writer { get => writer ?? Console.Out; set => writer = value; }
        [ThreadStatic] static bool inHandler;

        static void Emit(string prefix, string condition, string stack, LogType type)
        {
            lock (typeof(Debug)) Writer.WriteLine(prefix + condition);
            if (inHandler || !Application.HasHandlers) return;
            inHandler = true;
            try { Application.Raise(condition, stack ?? Environment.StackTrace, type); } finally { inHandler = false; }
        }
        static string Str(object o) => o == null ? "Null" : o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
        public static void Log(object message) => Emit("", Str(message), null, LogType.Log);
        public static void LogWarning(object message) => Emit("Warning: ", Str(message), null, LogType.Warning);
        public static void LogError(object message) => Emit("Error: ", Str(message), null, LogType.Error);
        public static void LogException(Exception exception)
        {
            if (exception is System.Reflection.TargetInvocationException t && t.InnerException != null) exception = t.InnerException;
            Emit("Exception: ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    public static class PlayerPrefs
    {
        sealed class Data
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }
        static string path;
        static Data data;

        public static string FilePath
        {
            get => path ??= Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string e && e.Length > 0 ? e
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "tankgame", "playerprefs.json");
            set { path = value; data = null; }
        }
        internal static void Reload() { data = null; }

        static Data D
        {
            get
            {
                if (data != null) return data;
                data = new Data();
                try { if (File.Exists(FilePath)) data = JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)) ?? new Data(); }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); data = new Data(); }
                data.strings ??= new Dictionary<string, string>(); data.ints ??= new Dictionary<string, int>(); data.floats ??= new Dictionary<string, float>();
                return data;
            }
        }
        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
        }
        static void Remove(string key) { D.strings.Remove(key); D.ints.Remove(key); D.floats.Remove(key); }
        /// <summary>
        /// Writes the file on every call in this stub, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Remove(key); D.strings[key] = value ?? ""; Save(); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => D.strings.TryGetValue(key, out string v) ? v : defaultValue;
    }
}
