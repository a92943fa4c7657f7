// Stand-in for UnityEngine's Input, KeyCode, PlayerPrefs, JsonUtility, Debug and SceneManager.
// Input reads a state that the example or a test sets for the next frame (the device's part).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 300, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The device's part: holds (or releases) a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) wanted.Add(key); else wanted.Remove(key); }
        /// <summary>The device's part: presses a key for the next frame only.</summary>
        public static void Tap(KeyCode key) => taps.Add(key);
        /// <summary>The device's part: sets an axis ("Horizontal", "Vertical", "Mouse X", "Mouse Y").</summary>
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void BeginFrame()
        {
            previous = held;
            held = new HashSet<KeyCode>(wanted);
            held.UnionWith(taps);
            taps.Clear();
        }
        internal static void ResetAll() { held.Clear(); previous.Clear(); wanted.Clear(); taps.Clear(); axes.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && previous.Contains(key);
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out var v) ? v : 0f;
        /// <summary>
        /// Only the sign of the set value here; Unity's raw axis is the unsmoothed input, which for
        /// mouse axes is a delta not limited to -1, 0 and 1.
        /// </summary>
        public static float GetAxisRaw(string axis) { float v = GetAxis(axis); return v > 0 ? 1 : v < 0 ? -1 : 0; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
        /// <summary>
        /// Save does nothing and prefs stay in memory only, whereas Unity writes them to persistent
        /// storage.
        /// </summary>
        public static void Save() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// With IncludeFields, System.Text.Json writes public properties as well as public fields,
        /// whereas Unity's JsonUtility ignores properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        /// <summary>
        /// DrawRay draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly string[] buildScenes = { "Menu", "Scene", "EndScene" };
        static Scene active = new Scene { name = "Menu", buildIndex = 0 };
        static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        /// <summary>The load happens at the end of the frame, as in the engine.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void ResetTo(string name) { pending = null; active = new Scene { name = name, buildIndex = Array.IndexOf(buildScenes, name) }; }
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending; pending = null;
            Engine.UnloadScene();
            // A name missing from buildScenes still loads here, with buildIndex -1, whereas Unity
            // refuses to load a scene that is not in the build settings.
            ResetTo(name);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
