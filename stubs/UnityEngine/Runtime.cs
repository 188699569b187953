// Stand-in for Unity's runtime services (Time, Application, Resources, PlayerPrefs, Input,
// Debug, Screen, RenderSettings): Unity itself can't be had here. PlayerPrefs are kept in a plain
// text file named by the setting GAME_PREFS (default prefs.txt in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time, s_deltaTime, s_realtime, s_levelLoadTime;
        internal static int s_frameCount;

        public static float timeScale = 1f;
        public static float time { get { return s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeSinceLevelLoad { get { return s_time - s_levelLoadTime; } }
        public static int frameCount { get { return s_frameCount; } }

        internal static void Reset()
        {
            s_time = s_deltaTime = s_realtime = s_levelLoadTime = 0f;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum SystemLanguage { English = 10 }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return Application.loadedLevelName == m_level; } }
        internal string m_level;
    }

    public static class Application
    {
        internal static string s_loadedLevelName = "";

        public static string loadedLevelName { get { return s_loadedLevelName; } }
        /// <summary>
        /// Starts at 60 here; in Unity it defaults to -1, the platform's own rate.
        /// </summary>
        public static int targetFrameRate = 60;
        /// <summary>
        /// Always English in this stub; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>Loads the scene at the end of this frame, as Unity does.</summary>
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestLevel(name);
            return new AsyncOperation { m_level = name };
        }

        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>No browser here: the address is printed on the screen output. As on a phone,
        /// the game goes to the background and the player comes back on the next frame.</summary>
        public static void OpenURL(string url)
        {
            Engine.Output.WriteLine("[open] " + url);
            Engine.NextFrame(Engine.LeaveAndComeBack);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// In this stub these are writable fields fixed at 800 by 480; in Unity they are read-only
        /// properties that report the real screen or window size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogStartDistance, fogEndDistance = 300f, fogDensity = 0.01f;
        public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

        internal static void Reset()
        {
            fog = false;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset(string text) { m_text = text; }

        public string text { get { return m_text; } }
        /// <summary>
        /// Here the text is re-encoded as UTF-8, so a file in another encoding, or with binary
        /// content, gives other bytes than Unity, which returns the file's raw bytes.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(m_text); } }
    }

    public static class Resources
    {
        /// <summary>Where the data files are: Resources/ beside the program.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A prefab that the host registered under the path, else a text file
        /// Resources/path.*, else null.</summary>
        public static Object Load(string path)
        {
            return (Object)Engine.LoadPrefab(path) ?? LoadText(path);
        }

        private static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            if (files.Length == 0) return null;
            return new TextAsset(File.ReadAllText(files[0])) { name = Path.GetFileName(path) };
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_values;

        private static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_PREFS");
                return string.IsNullOrEmpty(p) ? "prefs.txt" : p;
            }
        }

        /// <summary>Read from the file on first use: one "key=value" a line, "\n" and "\\" escaped.</summary>
        private static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) s_values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                    }
                }
                return s_values;
            }
        }

        private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 'n' ? '\n' : c == 'e' ? '=' : c);
                }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in Values) b.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, b.ToString());
        }

        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, ""); }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string v;
            float f;
            return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
    }

    /// <summary>Set by the host for one frame at a time.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static Touch[] s_touches = new Touch[0];

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

        public static bool GetKeyDown(string name)
        {
            KeyCode k;
            // Only KeyCode enum names parse here, so "left shift" gives false. A digit such as "1"
            // reads as the number 1, not Alpha1, and also gives false. Unity accepts its own names
            // such as "left shift" and "1", and throws an ArgumentException for an unknown one.
            return Enum.TryParse(name.Length == 1 ? name.ToUpperInvariant() : name, true, out k) && GetKeyDown(k);
        }

        /// <summary>The host presses a key for the coming frame.</summary>
        public static void PressKey(KeyCode key) { s_keysDown.Add(key); }

        /// <summary>The host sets the touches of the coming frame.</summary>
        public static void SetTouches(params Touch[] touches) { s_touches = touches; }

        internal static void EndFrame()
        {
            s_keysDown.Clear();
            s_touches = new Touch[0];
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.Log.WriteLine("Exception: " + e); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
