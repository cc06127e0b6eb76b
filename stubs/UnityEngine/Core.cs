// Stand-in for Unity's player services: Time, Input, Screen, Application, PlayerPrefs (in memory), Debug, SystemInfo.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; private set; }
        static double t, rt;
        public static float time { get { return (float)t; } }
        public static float realtimeSinceStartup { get { return (float)rt; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float dt)
        {
            deltaTime = dt * scale;
            t += (double)dt * scale;
            // Real time moves only with the frames the engine steps, not with the wall clock as in
            // Unity.
            rt += dt;
            frameCount++;
        }
        internal static void Reset()
        {
            scale = 1f; deltaTime = 0f; t = rt = 0; frameCount = 0;
        }
    }

    /// <summary>Keys come from Engine.KeyDown: down (and held) for one frame, up the frame after. No touches.</summary>
    public static class Input
    {
        internal static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        /// <summary>
        /// Settable here and fixed until assigned; Unity's mousePosition is read-only and follows
        /// the pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }

        static KeyCode Parse(string name)
        {
            string n = (name ?? "").Replace(" ", "").ToLowerInvariant();
            if (n.StartsWith("mouse") && n.Length == 6 && char.IsDigit(n[5])) return KeyCode.Mouse0 + (n[5] - '0');
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n == "enter") return KeyCode.Return;
            // An unknown name gives KeyCode.None, which is never down; Unity throws for a key name
            // it does not know.
            return Enum.TryParse(n, true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void BeginFrame()
        {
            up.Clear(); up.UnionWith(down); down.Clear();
            down.UnionWith(queued); queued.Clear();
            up.ExceptWith(down);
        }
        internal static void EndFrame() { }
        internal static void Reset() { queued.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27, Alpha0 = 48, Mouse0 = 323 }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static int sleepTimeout { get; set; } = -2; // SleepTimeout.SystemSetting
    }

    public static class Application
    {
        public static string dataPath { get { return Engine.AssetsPath; } }
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get; internal set; } = string.Empty;
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            // Prints only when Engine.Verbose is set; Unity logs every message.
            if (Engine.Verbose) Console.Error.WriteLine(kind + (message ?? "Null"));
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed answers here; Unity reports the device it runs on.
        /// </summary>
        public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
        public static int processorCount { get { return 4; } }
        public static string graphicsDeviceName { get { return "Stand-in GPU"; } }
        public static string graphicsDeviceVendor { get { return "Stand-in"; } }
    }
}
