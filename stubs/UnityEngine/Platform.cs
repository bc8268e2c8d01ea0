// Stand-in for UnityEngine's Debug, Application, PlayerPrefs, Screen, Input, Random and their enums (Unity engine):
// values kept in static fields that the host sets; PlayerPrefs kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public enum SystemLanguage { English, Russian, Ukrainian, Belarusian, German, French, Spanish, Chinese, Unknown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Application
    {
        // host sets these to its data folder
        public static string dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "Data");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "Persistent");
        /// <summary>
        /// Always false in this stub, where Unity gives true when the game runs in the Editor.
        /// </summary>
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // loaded on first use (again if the host moved persistentDataPath)
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, string>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return values;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        /// <summary>
        /// Writes the file on every call, where Unity keeps the change in memory until Save or
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi = 160;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        /// <summary>
        /// The fullscreen argument is ignored here.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
    }

    // Keys are fed by the host with SetKey; GetKeyDown/GetKeyUp are true for the frame after the change.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            if (!isDown && held.Remove(key)) up.Add(key);
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(ToKeyCode(name));

        static KeyCode ToKeyCode(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            // An unknown name gives KeyCode.None, so GetKeyDown returns false, where Unity throws
            // an ArgumentException.
            return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }
}
