// Stand-in for the game engine's services: time, input, screen, application, logging, PlayerPrefs, the device's
// activity indicator and the Java bridge. What the device would show is printed through Engine.Print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame here lasts exactly 1/60 second times timeScale, unlike Unity, which measures
        /// the real frame time; smoothDeltaTime is that same value.
        /// </summary>
        public static float deltaTime => FrameSeconds * timeScale;
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float time { get; private set; }
        internal static void Advance() { time += deltaTime; }
        internal static void Reset() { timeScale = 1f; time = 0; }
    }

    public enum TouchPhase { Began }
    public enum KeyCode { None, Escape }
    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>Input for one frame, set by the host: a touch that begins, the back key.</summary>
    public static class Input
    {
        static bool touch, back;
        internal static void Set(bool touchBegins, bool backDown) { touch = touchBegins; back = backDown; }
        internal static void Clear() => Set(false, false);
        public static int touchCount => touch ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!touch || index != 0) throw new ArgumentException("Index out of bounds.");
            return new Touch { phase = TouchPhase.Began };
        }
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && back;
    }

    public static class Screen
    {
        /// <summary>Set by the host (`set screen WxH`).</summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static Assembly Game => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");

        /// <summary>The game assembly's version.</summary>
        public static string version => Game?.GetName().Version?.ToString(3) ?? "";

        /// <summary>The game assembly's application identifier.</summary>
        public static string identifier => Game?.GetCustomAttributes<AssemblyMetadataAttribute>()
            .FirstOrDefault(a => a.Key == "ApplicationIdentifier")?.Value ?? Game?.GetName().Name;

        /// <summary>This machine's language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                string english = c.TwoLetterISOLanguageName == "iv" ? "" : new CultureInfo(c.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(english, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        /// <summary>Set by the host (`set online`); unset, it is this machine's network state.</summary>
        public static bool? online;
        public static NetworkReachability internetReachability =>
            (online ?? System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        public static void OpenURL(string url) => Engine.Print("OpenURL " + url);
    }

    public static class SystemInfo
    {
        /// <summary>This machine's id.</summary>
        public static string deviceUniqueIdentifier =>
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger logger = new Logger();
        public static void Log(object message) { if (logger.logEnabled) Engine.Print("log: " + message); }
        /// <summary>
        /// Prints as an ordinary log line here, unlike Unity, which logs it as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    /// <summary>Kept in memory for the life of the program, or until the host resets the device.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Physics2D
    {
        public static bool alwaysShowColliders;
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };
        /// <summary>
        /// An unknown name adds a new layer here and returns its index, unlike Unity, which returns
        /// -1.
        /// </summary>
        public static int NameToLayer(string name)
        {
            if (!layers.Contains(name)) layers.Add(name);
            return layers.IndexOf(name);
        }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1 }

    public static class Handheld
    {
        /// <summary>
        /// Ignores the style here, unlike Unity, which applies it on Android to the indicator
        /// StartActivityIndicator shows.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) { }
        public static void StartActivityIndicator() => Engine.Print("activity indicator on");
        public static void StopActivityIndicator() => Engine.Print("activity indicator off");
    }

    /// <summary>Prints each Java call; the ad bridge's calls also go to its stand-in.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        // Releases the engine's handle to the Java class; the stand-in holds none.
        public void Dispose() { }
        public void CallStatic(string methodName, params object[] args)
        {
            Engine.Print("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
            AdsBridge.Call(className, methodName, args);
        }
    }
}
