// Stand-in for the Unity engine: console logging, gizmos, quality settings, player prefs and application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<(Vector3 from, Vector3 direction, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
        public static bool isDebugBuild { get; set; } = true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Lines.Add((start, dir, color));
        internal static void ResetState() { isDebugBuild = true; Lines.Clear(); }
    }

    public static class Gizmos
    {
        public static readonly List<(Vector3 from, Vector3 direction, Color color)> Lines = new List<(Vector3, Vector3, Color)>();
        public static Color color { get; set; } = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) => Lines.Add((from, direction, color));
        internal static void ResetState() { color = Color.white; Lines.Clear(); }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
        internal static void ResetState() => level = 0;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run, unlike Unity, which saves PlayerPrefs between
        /// sessions.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static event Action quitting;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only raises quitting and the program keeps running, whereas a Unity player closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }
}
