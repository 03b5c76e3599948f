// Stand-in for the Unity engine (host, not rebuilt): Application, PlayerPrefs, Input, Screen, Debug, LayerMask and platform enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        static string dataFolder;
        /// <summary>Save folder: env GAME_DATA_PATH, else "savedata" beside the program (read again after Host.Reset).</summary>
        public static string persistentDataPath => dataFolder ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string s && s != "" ? s : Path.Combine(AppContext.BaseDirectory, "savedata");
        /// <summary>The device's language: the current UI culture's, English when it is none of SystemLanguage's.</summary>
        public static SystemLanguage systemLanguage { get; set; } = DeviceLanguage();
        /// <summary>
        /// This is fixed at local-network reachability unless it is set; in Unity it is read-only
        /// and reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>URLs the game asked to open, in order.</summary>
        public static List<string> OpenedUrls { get; } = new List<string>();
        /// <summary>
        /// The URL is recorded and printed rather than opened in a browser, as Unity would do.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[OpenURL] " + url); }
        internal static void Reset() { dataFolder = null; OpenedUrls.Clear(); targetFrameRate = -1; }

        // ISO 639-1 codes of SystemLanguage's values in their order, Afrikaans to Vietnamese.
        const string languageCodes = "af ar eu be bg ca zh cs da nl en et fo fi fr de el he hu is id it ja ko lv lt nb pl pt ro ru sh sk sl es sv th tr uk vi";

        static SystemLanguage DeviceLanguage()
        {
            int index = Array.IndexOf(languageCodes.Split(' '), CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            return index >= 0 ? (SystemLanguage)index : SystemLanguage.English;
        }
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
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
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
        static bool pressed;
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is modelled, so any other button always reads false, unlike Unity, which
        /// reports each mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;

        /// <summary>Host: moves the mouse/touch and sets the button, as the input of the frame its acts begin.</summary>
        public static void SetMouse(Vector3 position, bool pressed) { mouse = position; Input.pressed = pressed; }
        internal static void Reset() { mouse = Vector3.zero; pressed = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes that can be set, unlike Unity, where width and height are
        /// read-only and give the real screen size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Debug
    {
        /// <summary>Number of errors and exceptions logged.</summary>
        public static int ErrorCount { get; set; }
        public static void Log(object message) => Console.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) { ErrorCount++; Console.WriteLine("[Error] " + message); }
        public static void LogException(Exception exception) { ErrorCount++; Console.WriteLine("[Exception] " + exception); }
    }

    [Serializable]
    public struct LayerMask
    {
        public int m_Mask;
        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}
