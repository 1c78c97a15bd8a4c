// Stand-in for UnityEngine's static services: Time, Debug, Application, Screen, SystemInfo, Random, PlayerPrefs.
// Time advances only when the host runs frames; PlayerPrefs are kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Time.Advance adds the frame step to the unscaled clocks and the step times timeScale to the
    /// scaled ones. PlayerPrefs stores each value as a kind letter, a colon and its text, in a
    /// dictionary read from disk once until Reload clears it.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This stub returns the plain deltaTime, unlike Unity, which smooths it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime = Engine.Step;
        /// <summary>
        /// This equals the unscaled frame time, so it does not move within a frame, unlike Unity's
        /// wall-clock value.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { timeScale = 1f; time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f; frameCount = 0; }
    }


    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();
        /// <summary>Where the log goes; the host and tests may point it elsewhere.</summary>
        public static TextWriter Output = Console.Out;
        static void Write(string prefix, object message)
        {
            if (unityLogger.logEnabled) Output.WriteLine(prefix + (message ?? "Null"));
        }
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the log entry to that object.
        /// </summary>
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception ex) => Write("Exception: ", ex);
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        /// <summary>The setting GAME_PLATFORM names the platform (e.g. WindowsEditor, where JumpBall turns its tower by
        /// the mouse); LinuxPlayer when unset.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                return string.IsNullOrEmpty(p) ? RuntimePlatform.LinuxPlayer : Enum.Parse<RuntimePlatform>(p, true);
            }
        }
        public static int targetFrameRate = -1;
        public static string productName => "Game";
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The setting GAME_PERSISTENT_DATA_PATH names the folder; the default is "persistent" beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }


    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed in this stub; Unity reports the real screen or window size.
        /// </summary>
        public static int width => 640;
        public static int height => 1136;
    }


    public static class SystemInfo
    {
        // One id per installation, kept beside the PlayerPrefs.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string f = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(f);
            }
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        // Each value keeps its kind, as Unity's do: an int key read as a float gives the default.
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();
        internal static void Reload() => values = null;
        public static IReadOnlyDictionary<string, string> All() => Values;

        /// <summary>
        /// Every Set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key, char kind) => Values.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;
        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }
}
