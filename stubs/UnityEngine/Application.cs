// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static partial class Debug
    {
        // Every message, kept for tests: (type, text).
        public static readonly List<KeyValuePair<LogType, string>> Messages = new List<KeyValuePair<LogType, string>>();
        public static ILogger unityLogger { get; } = new Logger();

        internal static void Write(LogType type, object message, Object context = null)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (Messages) { Messages.Add(new KeyValuePair<LogType, string>(type, text)); if (Messages.Count > 20000) Messages.RemoveRange(0, 10000); }
            if (!unityLogger.logEnabled) return;
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        /// <summary>
        /// The body is empty, so nothing is drawn, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }
    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17
    }
    public enum SystemLanguage
    {
        Afrikaans, Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        /// <summary>
        /// Handlers always get an empty string as the stack trace here, whereas Unity passes the
        /// trace of the logged message.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        // Set by the environment variable GAME_DATA_PATH; default ~/.wedding-game.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wedding-game");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Settable here and Android unless a caller changes it; in Unity this property is
        /// read-only and reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // Every URL the game asked to open, kept for tests.
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            // Unlike Unity's player, this never ends the process: it only sets QuitRequested,
            // sends OnApplicationQuit, raises quitting and logs the code, and does so once until
            // ResetApp.
            if (QuitRequested) return;
            QuitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
            Debug.Log("Application.Quit " + exitCode);
        }

        internal static void ResetApp() { OpenedURLs.Clear(); QuitRequested = false; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, where Unity reports the real screen size.
        /// </summary>
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static partial class SystemInfo
    {
        /// <summary>
        /// Always 4096 here; Unity reports the device's memory in megabytes.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
    }

    // Kept in a file (playerprefs.json) under Application.persistentDataPath; reloaded when that path changes.
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = path;
                if (File.Exists(path))
                {
                    try
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(path));
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            string t = p.Value[0].GetString();
                            JsonElement v = p.Value[1];
                            s_Values[p.Name] = t == "i" ? v.GetInt32() : t == "f" ? (object)v.GetSingle() : v.GetString();
                        }
                    }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message); }
                }
                return s_Values;
            }
        }

        public static void Save()
        {
            var d = Values;
            var sb = new StringBuilder("{\n");
            bool first = true;
            foreach (var kv in d)
            {
                if (!first) sb.Append(",\n");
                first = false;
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : JsonSerializer.Serialize((string)kv.Value);
                sb.Append("  ").Append(JsonSerializer.Serialize(kv.Key)).Append(": [\"").Append(t).Append("\", ").Append(v).Append("]");
            }
            sb.Append("\n}\n");
            File.WriteAllText(FilePath, sb.ToString());
        }

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, object value) { if (key == null) throw new ArgumentNullException("key"); Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        // Test hook: forget the loaded values (the file is read again on next use).
        public static void Reset() { s_Values = null; s_LoadedFrom = null; }
    }
}
