// Stand-in for Unity's engine services: Time (frame clock), Screen, Application, PlayerPrefs (in memory), Debug (console), Input (no device; a pointer only while PlayerLoop.Drag holds it), Handheld, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public static class Time
    {
        static float scale = 1f;

        public static float time { get { return (float)PlayerLoop.time; } }
        public static double timeAsDouble { get { return PlayerLoop.time; } }
        public static float deltaTime { get { return PlayerLoop.FrameStep * scale; } }
        public static float unscaledDeltaTime { get { return PlayerLoop.FrameStep; } }
        /// <summary>
        /// Returns the unsmoothed scaled step, unlike Unity, which smooths deltaTime over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return (float)PlayerLoop.unscaledTime; } }
        /// <summary>
        /// Reads PlayerLoop's unscaled clock rather than the real time since startup that Unity
        /// reports.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)PlayerLoop.unscaledTime; } }
        public static float fixedTime { get { return (float)PlayerLoop.time; } }
        public static float fixedUnscaledTime { get { return (float)PlayerLoop.unscaledTime; } }
        /// <summary>
        /// Assignments are ignored and the value is the frame step, unlike Unity, where the set
        /// value is kept and used for the physics step.
        /// </summary>
        public static float fixedDeltaTime { get { return PlayerLoop.FrameStep; } set { } }
        public static float timeSinceLevelLoad { get { return (float)(PlayerLoop.time - PlayerLoop.levelLoadTime); } }
        public static int frameCount { get { return PlayerLoop.frameCount; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 440f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }

        /// <summary>
        /// Always the full screen here; Unity reports the area left clear of notches and rounded
        /// corners on devices that have them.
        /// </summary>
        public static Rect safeArea
        {
            get { return new Rect(0, 0, width, height); }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
        }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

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
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class Application
    {
        static string persistentPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h != null)
            {
                h(condition, stackTrace, type);
            }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// isEditor, isPlaying and isFocused are fixed here, unlike Unity, which reports the actual
        /// editor, play mode and focus state.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static string identifier { get; set; } = "com.company.game";
        public static string bundleIdentifier { get { return identifier; } }
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    // A directory named after the process ID under the system temp folder, created
                    // on first read, unlike Unity's per-application persistent folder.
                    persistentPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Environment.ProcessId);
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
        }

        public static string temporaryCachePath
        {
            // Shares the persistent folder here; Unity gives a separate cache folder.
            get { return persistentDataPath; }
        }

        public static string dataPath
        {
            get { return PlayerLoop.ResourcesRoot; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(PlayerLoop.ResourcesRoot, "StreamingAssets"); }
        }

        public static void OpenURL(string url)
        {
            // Only logs here; Unity hands the URL to the system to open.
            Debug.Log("[Application.OpenURL] " + url);
        }

        public static void Quit()
        {
            // Only logs, so the program keeps running, unlike Unity, where Quit ends the player.
            Debug.Log("[Application.Quit]");
        }

        public static void Quit(int exitCode)
        {
            Debug.Log("[Application.Quit] " + exitCode);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
        public static string deviceModel { get; set; } = "StandIn Phone";
        public static string deviceName { get; set; } = "StandIn";
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get; set; } = "Android OS 10 / API-29";
        /// <summary>
        /// Memory sizes are fixed numbers here, unlike Unity, which reads them from the device.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static bool supportsVibration { get { return true; } }
    }

    // Saved preferences, kept in memory for the process (PlayerLoop.Reset clears them).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing; Unity's Save writes changed preferences to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Write(LogType type, object message, Object context = null)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
            Console.WriteLine(prefix + text);
            // An empty stack trace reaches logMessageReceived, unlike Unity, which passes the
            // captured trace; the context object is ignored too.
            Application.RaiseLog(text, "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message, context); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, context); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message, context); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(CultureInfo.InvariantCulture, format, args)); }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            Console.WriteLine("[Exception] " + exception);
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message);
            }
        }

        /// <summary>
        /// The drawing helpers and Break do nothing here; in Unity they draw in the Scene view and
        /// pause the editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    // No physical input device: nothing is pressed or touched (taps go through PlayerLoop.Tap),
    // except the left button while PlayerLoop.Drag holds the pointer over an object.
    public static class Input
    {
        internal static GameObject pointerOver;
        internal static bool pointerHeld, pointerDown, pointerUp;
        internal static Vector3 pointerPosition;

        public static Vector3 mousePosition { get { return pointerPosition; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool anyKey { get { return false; } }
        public static bool anyKeyDown { get { return false; } }
        public static string inputString { get { return ""; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool backButtonLeavesApp { get; set; }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetMouseButton(int button) { return button == 0 && pointerHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pointerDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && pointerUp; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Only logs; Unity vibrates the device.
            Debug.Log("[Handheld.Vibrate]");
        }
    }
}
