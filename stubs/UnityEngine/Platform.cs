// Engine stand-in: time, touch input, screen, application, vibration, PlayerPrefs kept in a file, and scene loading.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, whereas Unity reports the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time => (float)Runtime.Now;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // One touch, fed frame by frame by the host; it also drives mouse button 0, as on a phone.
    public static class Input
    {
        static Touch? fed, current;

        internal static void Feed(TouchPhase phase, Vector2 position) => fed = new Touch { phase = phase, position = position };

        internal static void Clear() => fed = current = null;

        internal static void BeginFrame()
        {
            if (fed.HasValue) { current = fed; fed = null; }
            if (current.HasValue) mousePosition = current.Value.position;
        }

        internal static void EndFrame()
        {
            if (!current.HasValue) return;
            var t = current.Value;
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) current = null;
            else { t.phase = TouchPhase.Stationary; current = t; }
        }

        public static int touchCount => current.HasValue ? 1 : 0;

        public static Touch GetTouch(int index) => current.Value;

        public static Vector3 mousePosition { get; private set; }

        static bool Phase(int button, TouchPhase phase) => button == 0 && current.HasValue && current.Value.phase == phase;

        public static bool GetMouseButtonDown(int button) => Phase(button, TouchPhase.Began);
        public static bool GetMouseButtonUp(int button) => Phase(button, TouchPhase.Ended);
        public static bool GetMouseButton(int button) => button == 0 && current.HasValue && current.Value.phase != TouchPhase.Ended;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed portrait size, where Unity reports the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "engine-player-data");

        /// <summary>
        /// This only logs the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld: vibrate");
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Drop() => values = null;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // A scene is a builder that the host registers; a load acts at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Runtime.pendingScene = sceneBuildIndex;
        /// <summary>
        /// An unknown name gives -1, which queues nothing and clears any load already queued, with
        /// no message; Unity logs an error for a scene it cannot find.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(Runtime.scenes.FindIndex(s => s.name == sceneName));

        public static Scene GetActiveScene() => new Scene { buildIndex = Runtime.activeScene, name = Runtime.activeScene >= 0 ? Runtime.scenes[Runtime.activeScene].name : "" };
    }
}
