// A stand-in for the Unity engine (not the engine): Application, Screen, Time, Debug, PlayerPrefs, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, IPhonePlayer, Android }

    public static class Application
    {
        static string s_dataPath = Directory.GetCurrentDirectory();
        static string s_streamingAssetsPath;
        static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");

        public static int targetFrameRate = -1;
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Settable here; in Unity dataPath is read-only.
        /// </summary>
        public static string dataPath { get { return s_dataPath; } set { s_dataPath = value; } }
        /// <summary>dataPath/StreamingAssets unless set.</summary>
        public static string streamingAssetsPath
        {
            get { return s_streamingAssetsPath ?? s_dataPath + "/StreamingAssets"; }
            set { s_streamingAssetsPath = value; }
        }
        public static string persistentDataPath { get { return s_persistentDataPath; } set { s_persistentDataPath = value; } }

        /// <summary>Deferred to the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.s_pendingLoad = name; }
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable fields here; in Unity Screen.width and height are read-only and give the
        /// real screen size.
        /// </summary>
        public static int width = 640;
        public static int height = 1136;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.Error.WriteLine(Text(message)); }
    }

    /// <summary>Kept in persistentDataPath/PlayerPrefs.txt, a line "i|f|s TAB key TAB value" each
    /// (tab, newline and backslash escaped), written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_prefs;

        internal static void Forget() { s_prefs = null; }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                if (s_prefs != null) return s_prefs;
                s_prefs = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[0].Length == 1) s_prefs[Unescape(p[1])] = new KeyValuePair<char, string>(p[0][0], Unescape(p[2]));
                    }
                return s_prefs;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> p in Prefs)
                b.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
            File.WriteAllText(FilePath, b.ToString());
        }

        internal static string Text()
        {
            List<string> keys = new List<string>(Prefs.Keys);
            keys.Sort(StringComparer.Ordinal);
            return string.Join(", ", keys.ConvertAll(k => k + "=" + Prefs[k].Value));
        }

        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes PlayerPrefs to
        /// disk on PlayerPrefs.Save or at quit.
        /// </summary>
        static void Set(string key, char kind, string value) { Prefs[key] = new KeyValuePair<char, string>(kind, value); Save(); }
        static string Get(string key, char kind)
        {
            KeyValuePair<char, string> v;
            return Prefs.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    /// <summary>Loads dataPath/Resources/PATH.txt|.json (TextAsset), .png (Sprite, or Texture2D when
    /// asked for a texture) or .wav (AudioClip); null when absent.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static void Forget() { s_cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object)) type = null;
            // Assets are read from loose files under dataPath/Resources each time they are first
            // loaded, unlike Unity, which loads them from the built player's packed data.
            string basePath = Application.dataPath + "/Resources/" + path;
            string name = Path.GetFileName(path);
            foreach (string ext in new string[] { ".txt", ".json", ".png", ".wav" })
            {
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                Object asset = null;
                if (ext == ".png")
                {
                    bool texture = type != null && typeof(Texture).IsAssignableFrom(type);
                    if (type == null || type == typeof(Sprite) || texture) asset = Cached(file + (texture ? "#t" : "#s"), () =>
                    {
                        Texture2D tex = new Texture2D(0, 0);
                        tex.LoadImage(File.ReadAllBytes(file));
                        tex.name = name;
                        if (texture) return tex;
                        Sprite s = new Sprite();
                        s.texture = tex;
                        s.rect = s.textureRect = new Rect(0, 0, tex.width, tex.height);
                        return s;
                    });
                }
                else if (ext == ".wav")
                {
                    if (type == null || type == typeof(AudioClip)) asset = Cached(file, () => AudioClip.FromWav(File.ReadAllBytes(file)));
                }
                else if (type == null || type == typeof(TextAsset))
                    asset = Cached(file, () => new TextAsset(File.ReadAllText(file)));
                if (asset != null) { asset.name = name; return asset; }
            }
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (!s_cache.TryGetValue(key, out o)) s_cache[key] = o = make();
            return o;
        }
    }
}
