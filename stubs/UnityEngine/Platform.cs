// Stand-in for UnityEngine (Unity engine): Application, Screen, Handheld, Time, Debug and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

        /// <summary>
        /// Always Android here, whatever the host runs on; Unity reports the platform the player is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;

        // The host and tests may point this at a folder of their own; PlayerPrefs then reads from there.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.Drop();
            }
        }

        /// <summary>
        /// Only logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1242 by 2208 size, unlike Unity, which reports the current screen or window
        /// size.
        /// </summary>
        public static int width => 1242;
        public static int height => 2208;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes a log line; Unity makes the device vibrate.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            EngineLoop.time += deltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0f;
            timeScale = 1f;
            EngineLoop.time = 0;
        }
    }

    public static class Debug
    {
        private static string Text(object message) => message == null || message is Object o && o == null ? "Null" : message.ToString();

        private static void Write(string line) => EngineLoop.LogSink?.Invoke(line);

        public static void Log(object message) => Write(Text(message));

        public static void LogWarning(object message) => Write("Warning: " + Text(message));

        public static void LogError(object message) => Write("Error: " + Text(message));

        public static void LogException(Exception exception) => Write("Error: " + exception);
    }

    // Keys and values live in <persistentDataPath>/PlayerPrefs.json, rewritten on every change.
    public static class PlayerPrefs
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };
        private static Dictionary<string, JsonElement> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Drop() => values = null;

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetString(string key, string value) => Set(key, value);

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
    }
}
