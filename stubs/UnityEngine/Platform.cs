// Stand-in for the Unity engine (host, not rebuilt): Application, PlayerPrefs, Input, Screen, Debug, LayerMask and platform enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

    public static class Application
    {
        static string dataFolder;
        /// <summary>Save folder: env GAME_DATA_PATH, else "savedata" beside the program (read again after Host.Reset).</summary>
        public static string persistentDataPath => dataFolder ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string s && s != "" ? s : Path.Combine(AppContext.BaseDirectory, "savedata");
        public static string dataPath => AppContext.BaseDirectory;
        public static string temporaryCachePath => Path.GetTempPath();
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isEditor => false;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.game.tank";
        public static string productName { get; set; } = "Tank";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>URLs the game asked to open, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { QuitRequested = true; }
        public static void Quit(int exitCode) { QuitRequested = true; }
        internal static void Reset() { dataFolder = null; OpenedUrls.Clear(); QuitRequested = false; targetFrameRate = -1; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject o)
                    foreach (var kv in o)
                    {
                        var t = kv.Value["t"].GetValue<string>();
                        var v = kv.Value["v"];
                        values[kv.Key] = t == "int" ? v.GetValue<int>() : t == "float" ? v.GetValue<float>() : (object)v.GetValue<string>();
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        static void Put(string key, object v) { Values[key] = v; Save(); }
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// <summary>Writes the prefs file (also done on every change, as a clean quit would).</summary>
        public static void Save()
        {
            var o = new JsonObject();
            foreach (var kv in Values)
                o[kv.Key] = new JsonObject { ["t"] = kv.Value is int ? "int" : kv.Value is float ? "float" : "string", ["v"] = JsonValue.Create(kv.Value) };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, o.ToJsonString());
        }
    }

    public static class Input
    {
        static Vector3 mouse;
        static bool pressed, wasPressed, down, up;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && wasPressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKey => false;
        public static bool anyKeyDown => false;
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetButton(string name) => false;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButtonUp(string name) => false;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>Host: moves the mouse/touch and sets the button; Down/Up show in the next frame.</summary>
        public static void SetMouse(Vector3 position, bool pressed) { mouse = position; Input.pressed = pressed; }
        /// <summary>Host: the value GetAxis returns for axisName.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void BeginFrame() { down = pressed && !wasPressed; up = !pressed && wasPressed; wasPressed = pressed; }
        internal static void Reset() { mouse = Vector3.zero; pressed = wasPressed = down = up = false; axes.Clear(); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 440f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Debug
    {
        /// <summary>Number of errors and exceptions logged.</summary>
        public static int ErrorCount { get; set; }
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) { ErrorCount++; Console.WriteLine("[Error] " + message); }
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) { ErrorCount++; Console.WriteLine("[Exception] " + exception); }
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
    }

    [Serializable]
    public struct LayerMask
    {
        public int m_Mask;
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Player"; names[9] = "Enemy"; names[10] = "Bullet"; names[11] = "EnemyBullet"; names[12] = "Item"; names[13] = "Wall"; names[14] = "Boss";
        }
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
    }
}
