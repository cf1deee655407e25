// Plain stand-in for the Unity engine (not Unity itself): Debug, Time, Screen, Application, PlayerPrefs, Resources, WWW, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Log?.Invoke(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Log?.Invoke("ERROR: " + (message?.ToString() ?? "Null"));
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here; Unity measures the real time of each frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static void LoadLevel(string name)
        {
            if (!Engine.HasScene(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded (not registered)"); return; }
            Engine.pendingLoad = name;
        }
        /// <summary>
        /// Only logged here; Unity opens the address in the browser.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log?.Invoke("OpenURL: " + url);
    }

    public class WWW
    {
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            var b = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only text assets from .txt files under Resources beside the program are found here;
            // Unity loads any asset type from its build.
            return File.Exists(b + ".txt") ? new TextAsset(File.ReadAllText(b + ".txt")) { name = System.IO.Path.GetFileName(path) } : null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        // The host points it at a file ("key=value" a line): setting it reads the file, and every change writes it.
        public static string Path
        {
            get => path;
            set
            {
                path = value;
                if (value == null || !File.Exists(value)) return;
                values.Clear();
                foreach (var line in File.ReadAllLines(value))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0 && int.TryParse(line.Substring(eq + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v)) values[line.Substring(0, eq)] = v;
                }
            }
        }
        internal static void ResetAll() { path = null; values.Clear(); }

        public static void SetInt(string key, int value) { values[key] = value; Write(); }
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() { values.Clear(); Write(); }

        static void Write()
        {
            if (path == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values) sb.Append(kv.Key).Append('=').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Application.LoadLevel(name);
    }
}
