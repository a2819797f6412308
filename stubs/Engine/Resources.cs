// Stand-in for the Unity engine's assets and platform services (not the game): Resources,
// Sprite, TextAsset, PlayerPrefs, Application, Screen, SystemInfo, Debug, Input, Camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>GameObject: a blank placeholder prefab named after the last path part (kept out
        /// of the scene; Instantiate copies it in). Sprite, AudioClip: a blank asset of that name.
        /// TextAsset: Resources/PATH.json or .txt under the program's folder, null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset))
            {
                string baseName = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                foreach (string ext in new[] { ".json", ".txt" })
                    if (File.Exists(baseName + ext))
                        return (T)(object)new TextAsset(File.ReadAllText(baseName + ext)) { name = last };
                return null;
            }
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset)) return (T)asset;
            if (typeof(T) == typeof(GameObject)) asset = new GameObject(last, true) { placeholder = true };
            else if (typeof(T) == typeof(Sprite)) asset = new Sprite { name = last };
            else asset = new AudioClip { name = last };
            cache[key] = asset;
            return (T)asset;
        }

        internal static void Forget() { cache.Clear(); }
    }

    public sealed class Sprite : Object { }

    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text { get { return m_text; } }
    }

    /// <summary>Kept in PlayerPrefs.txt under persistentDataPath (a "key=value" line each),
    /// written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v; return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> kv in Values) sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        internal static void Forget() { values = null; }
    }

    public static class Application
    {
        internal static bool quitRequested;

        /// <summary>The folder GAME_DATA_DIR names, else ./UserData; created when asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "UserData" : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Stops the text front end's loop.</summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera in the scene, or null.</summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }
}
