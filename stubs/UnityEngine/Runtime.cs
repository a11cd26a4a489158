// Stand-in for the Unity engine: log, saved preferences, random numbers, input and platform.
// Not the engine. Debug, PlayerPrefs and Random are thread-safe (the game calls them from its threads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Writes each message as a line on standard output.</summary>
    public static class Debug
    {
        static readonly object gate = new object();

        public static void Log(object message) => Write(message);
        public static void LogError(object message) => Write(message);

        static void Write(object message)
        {
            var line = message == null ? "Null" : message.ToString();
            lock (gate) Console.Out.WriteLine(line);
        }
    }

    /// <summary>
    /// Keys kept in memory for the run. When UNITY_PLAYERPREFS names a file, the keys are read from it at first
    /// use and written to it (as a JSON object) on each Set or DeleteKey, the way Unity keeps them on the device.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, object> keys;   // string or int values

        public static bool HasKey(string key) { lock (gate) return Keys().ContainsKey(key); }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (gate) return Keys().TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate) return Keys().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static void DeleteKey(string key) => Set(key, null);

        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");

        static void Set(string key, object value)
        {
            lock (gate)
            {
                if (value == null) Keys().Remove(key);
                else Keys()[key] = value;
                var path = FilePath;
                if (string.IsNullOrEmpty(path)) return;
                File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(keys));
                File.Move(path + ".tmp", path, true);
            }
        }

        static Dictionary<string, object> Keys()   // called under the lock
        {
            if (keys != null) return keys;
            keys = new Dictionary<string, object>();
            var path = FilePath;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
                    foreach (var p in doc.RootElement.EnumerateObject())
                        keys[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
            return keys;
        }
    }

    public static class Random
    {
        static readonly object gate = new object();
        static readonly System.Random source = new System.Random();

        /// <summary>An int from min up to max, max excluded (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            lock (gate) return max > min ? source.Next(min, max) : min;
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            float unit;
            lock (gate) unit = source.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * unit;
        }
    }

    /// <summary>No keyboard here; the host can press the mouse button for one frame.</summary>
    public static class Input
    {
        static bool downNext, downNow;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => button == 0 && downNow;

        /// <summary>GetMouseButtonDown(0) is true during the next frame only.</summary>
        public static void SimulateMouseDown() => downNext = true;

        internal static void BeginFrame() { downNow = downNext; downNext = false; }
        internal static void EndFrame() => downNow = false;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
