// Plain stand-in of the Unity engine (UnityEngine): time, input, prefs, scenes, resources, debug
// output, rendering parts that only hold state (no renderer), animator state, and camera. Only the
// members this game and its replacements call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances by the host's 0.02 s frames, not by the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Fixed at Host.Step and read-only, whereas Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => Host.Step;
        static float scale = 1;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            time += deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; scale = 1; }
    }

    public enum KeyCode
    {
        C, V, Escape
    }

    /// <summary>Input as the host sets it for the coming frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseWasHeld, mouseWanted;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is tracked; any other index always gives false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseWasHeld;

        /// <summary>Host side: a key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => queued.Add(key);
        /// <summary>Host side: the mouse for the next frame.</summary>
        public static void SetMouse(Vector3 position, bool held) { mousePosition = position; mouseWanted = held; }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
            mouseWasHeld = mouseHeld;
            mouseHeld = mouseWanted;
        }
        internal static void Reset() { queued.Clear(); down.Clear(); mouseHeld = mouseWasHeld = mouseWanted = false; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Host.Log("Warning: " + message);
        public static void LogError(object message) => Host.Log("Error: " + message);
        public static void LogException(Exception e) => Host.ReportException(e);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Unlike Unity, which closes the player, this only logs and sets QuitRequested, which
        /// stops Host.RunFrames.
        /// </summary>
        public static void Quit() { Host.Log("Application.Quit"); Host.QuitRequested = true; }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.LoadResource(path);
        /// <summary>Scene objects of a type, inactive ones included (not prefab assets).</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Host.Live<T>(true).ToArray();
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory and cleared by Host.Reset; unlike Unity, nothing persists between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material instance;
        /// <summary>Like Unity, the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (instance == null && sharedMaterial != null) instance = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                return instance ?? (sharedMaterial = instance = new Material());
            }
            set { instance = value; sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>The state last played or crossfaded to.</summary>
        public string CurrentState { get; private set; } = "";
        /// <summary>
        /// The layer and normalizedTime arguments are ignored; only the state name is kept, with no
        /// blending.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => CurrentState = stateName;
        public void CrossFade(string stateName, float transitionDuration) => CurrentState = stateName;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        /// <summary>A plain mapping: 100 pixels a world unit around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x / 100f, p.y / 100f, p.z);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// Does nothing, unlike Unity, which merges the static meshes under the root.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes and the host sets up the scene.</summary>
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}
