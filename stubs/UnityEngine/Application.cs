// Stands in for the Unity engine: Application (scene loading), PlayerPrefs in a file, Debug, Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        // The device, from settings read when asked: the editor on a local network unless they say otherwise.
        public static RuntimePlatform platform { get { return Device("UNITY_PLATFORM", RuntimePlatform.WindowsEditor); } }
        public static NetworkReachability internetReachability { get { return Device("UNITY_REACHABILITY", NetworkReachability.ReachableViaLocalAreaNetwork); } }
        static T Device<T>(string setting, T unset) where T : struct
        {
            string v = Environment.GetEnvironmentVariable(setting);
            return v == null ? unset : Enum.Parse<T>(v);
        }
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isLoadingLevel { get { return Engine.loading; } }

        // The load happens at the end of the frame (see Engine).
        public static void LoadLevel(int index) { Engine.RequestLoad(index, null, null); }
        public static void LoadLevel(string name) { Engine.RequestLoad(-1, name, null); }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(-1, levelName, op);
            return op;
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
    }

    public static class Handheld
    {
        public static void ClearShaderCache() { }
        public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
    }

    // Kept in a text file: one key a line, "key<TAB>type<TAB>value" with \\, \t and \n escaped.
    // The path comes from UNITY_PLAYERPREFS (default PlayerPrefs.txt in the working folder).
    public static class PlayerPrefs
    {
        static string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        /// <summary>Host only: the file; setting it loads that file on next use.</summary>
        public static string FilePath { get { return path; } set { path = value; prefs = null; } }

        static Dictionary<string, object> All
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string v = Unescape(f[2]);
                        prefs[Unescape(f[0])] = f[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : f[1] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Only this call writes the file. Unity also writes the preferences when the application
        /// quits, so here changes not saved are lost at exit.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var p in All)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(p.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
            }
            return sb.ToString();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return All.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { All[key] = value; }
        public static void SetFloat(string key, float value) { All[key] = value; }
        public static void SetString(string key, string value) { All[key] = value ?? ""; }
        public static bool HasKey(string key) { return All.ContainsKey(key); }
    }
}
