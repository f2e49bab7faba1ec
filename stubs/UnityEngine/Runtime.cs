// Stand-in for the Unity engine: time, screen, input, saved preferences, the application and levels,
// resources, the log, and the Android bridge (a device: each call is printed and recorded, nothing answers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1f;

        /// <summary>
        /// Game time moves only by the seconds the driver passes in. realtimeSinceStartup also
        /// grows by those same seconds, whereas in Unity it follows the wall clock.
        /// </summary>
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            realtimeSinceStartup += seconds;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed and writable here. In Unity, Screen.width and height are read-only and
        /// come from the display.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Menu, Home, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        internal static readonly List<Touch> touchList = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// This fixed value stands for the device lying flat until code changes it. Unity reads the
        /// accelerometer instead.
        /// </summary>
        public static Vector3 acceleration = new Vector3(0, 0, -1);

        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        // After a frame, a new touch holds still, an ended one is gone and key presses are over.
        internal static void EndFrame()
        {
            keysDown.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }

        /// <summary>
        /// Every Set rewrites the whole JSON file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v = Get(key);
            return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
        }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

        /// <summary>Forgets what was read, so the next read comes from the file (a new run).</summary>
        internal static void Reload() { values = null; }
    }

    public class AsyncOperation : YieldInstruction { }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                // This stub takes the folder from GAME_DATA or ./save and creates it on every
                // read. Unity gives a per-app folder of the platform.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir)) dir = "./save";
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(int index) { Engine.pendingLevel = index; }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            Engine.pendingLevel = index;
            return new AsyncOperation();
        }

        /// <summary>
        /// Nothing is opened; the URL is printed and kept in Driver.openedUrls.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); Driver.openedUrls.Add(url); }

        public static void Quit() { Console.WriteLine("Application.Quit"); Driver.quitRequested = true; }
    }

    public static class Resources
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() } };

        /// <summary>Reads the asset's JSON file from the Resources folder beside the program.</summary>
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!System.IO.File.Exists(file)) return null;
            var asset = (Object)JsonSerializer.Deserialize(System.IO.File.ReadAllText(file), type, options);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public class AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();
        protected readonly string className;

        protected static void Record(string call)
        {
            calls.Add(call);
            Console.WriteLine("Android: " + call);
        }

        static string Args(object[] args)
        {
            return string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is AndroidJavaObject j ? j.className : Convert.ToString(a)));
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new " + className + "(" + Args(args) + ")");
        }

        public void Call(string methodName, params object[] args) { Record(className + "." + methodName + "(" + Args(args) + ")"); }

        /// <summary>
        /// Always returns default(T) after recording the call, where Unity reads the Java static
        /// field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            Record(className + "." + fieldName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
