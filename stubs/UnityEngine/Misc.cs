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
        public static void LogWarning(object message) => Engine.Log?.Invoke(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Log?.Invoke("ERROR: " + (message?.ToString() ?? "Null"));
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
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
        public static void OpenURL(string url) => Engine.Log?.Invoke("OpenURL: " + url);
        public static void Quit() { }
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
            foreach (var f in new[] { b + ".txt", b + ".csv", b })
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = System.IO.Path.GetFileName(path) };
            return null;
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static string Path
        {
            get => path;
            set
            {
                path = value;
                if (value != null && File.Exists(value)) Load();
            }
        }
        internal static void ResetAll() { path = null; values.Clear(); }

        public static void SetInt(string key, int value) { values[key] = value; Write(); }
        public static void SetFloat(string key, float value) { values[key] = value; Write(); }
        public static void SetString(string key, string value) { values[key] = value ?? ""; Write(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => values.TryGetValue(key, out var v) && v is int i ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float def) => values.TryGetValue(key, out var v) && v is float f ? f : def;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => values.TryGetValue(key, out var v) && v is string s ? s : def;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Write(); }
        public static void DeleteAll() { values.Clear(); Write(); }
        public static void Save() => Write();

        // file format: one "t:key=value" per line, t = i|f|s; \ = newline and CR escaped in key and value
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return sb.ToString();
        }
        static void Write()
        {
            if (path == null) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(t).Append(':').Append(Esc(kv.Key)).Append('=').Append(Esc(v)).Append('\n');
            }
            var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }
        static void Load()
        {
            values.Clear();
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (line.Length < 3 || line[1] != ':' || eq < 0) continue;
                string key = Unesc(line.Substring(2, eq - 2)), v = Unesc(line.Substring(eq + 1));
                var ci = CultureInfo.InvariantCulture;
                switch (line[0])
                {
                    case 'i': if (int.TryParse(v, NumberStyles.Integer, ci, out var i)) values[key] = i; break;
                    case 'f': if (float.TryParse(v, NumberStyles.Float, ci, out var f)) values[key] = f; break;
                    default: values[key] = v; break;
                }
            }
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
