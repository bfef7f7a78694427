// Stand-in for the engine's services: Time (a fixed step per frame), Debug, PlayerPrefs (kept in
// memory), Application, Screen, Input (touches and keys given by the start), Resources (blank
// assets and the prefabs the start registers), the yield instructions and the attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        public static float deltaTime => Engine.FrameStep * scale;
        public static float unscaledDeltaTime => Engine.FrameStep;
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => time;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        static float levelLoadTime;
        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += Engine.FrameStep; }
        internal static void LevelLoaded() => levelLoadTime = time;
        internal static void ResetClock() { time = unscaledTime = levelLoadTime = 0; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Debug
    {
        /// <summary>What the scripts logged; the start may print it.</summary>
        public static readonly List<string> Logged = new List<string>();
        public static bool Echo;
        static void Write(string kind, object message)
        {
            var line = kind + message;
            if (Logged.Count > 2000) Logged.RemoveAt(0);
            Logged.Add(line);
            if (Echo) Console.Error.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogWarning(object message) => Write("warning: ", message);
        public static void LogError(object message) => Write("error: ", message);
        public static void LogError(object message, Object context) => Write("error: ", message);
        public static void LogException(Exception e) => Write("exception: ", e);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
        public static void Break() { }
    }

    /// <summary>Kept in memory for the process; the start may load and save a file.</summary>
    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() { }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = 30;
        public static string persistentDataPath => System.IO.Path.GetTempPath();
        /// <summary>The addresses the scripts opened, newest last: the device's browser is not here.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { Quitting = true; }
        public static bool Quitting { get; private set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi => 420f;
        public static int sleepTimeout { get; set; }
    }

    /// <summary>Only the URL escaping the scripts call (form encoding: spaces as '+', lower-case hex).</summary>
    public class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, System.Text.Encoding.UTF8);
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Space = 32, Escape = 27, Return = 13, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323 }

    /// <summary>Touches and keys as the start's commands give them, frame by frame.</summary>
    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly List<List<Touch>> coming = new List<List<Touch>>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int b) => false;
        public static bool GetMouseButtonDown(int b) => false;
        public static bool GetMouseButtonUp(int b) => false;
        public static Vector3 mousePosition => current.Count > 0 ? (Vector3)current[0].position : Vector3.zero;
        public static bool multiTouchEnabled { get; set; }

        /// <summary>Gives a touch to the frame that many frames after the next one (0: the next).</summary>
        public static void AddTouch(Touch t, int framesAhead = 0)
        {
            while (coming.Count <= framesAhead) coming.Add(new List<Touch>());
            coming[framesAhead].Add(t);
        }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        internal static void BeginFrame()
        {
            current.Clear();
            if (coming.Count == 0) return;
            current.AddRange(coming[0]);
            coming.RemoveAt(0);
        }
        internal static void Clear() { current.Clear(); coming.Clear(); keys.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        /// <summary>The start registers the prefabs whose scripts the code relies on.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            if (registered.TryGetValue(path, out asset) && asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            if (blanks.TryGetValue((path, type), out var blank)) return blank;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Engine.Asset(path, null);
                blank = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else
            {
                blank = (Object)Activator.CreateInstance(type, true);
                blank.name = path;
            }
            blanks[(path, type)] = blank;
            return blank;
        }
        public static T[] LoadAll<T>(string path) where T : Object =>
            registered.Where(p => p.Key.StartsWith(path)).Select(p => p.Value).OfType<T>().ToArray();
        public static void UnloadUnusedAssets() { }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    public sealed class HideInInspector : Attribute { }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type u) { } }
    public sealed class DisallowMultipleComponent : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class ExecuteAlways : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
        public int buildIndex => -1;
    }

    public static class SceneManager
    {
        internal static string activeName = "";
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = activeName };
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestScene(sceneName);
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public int GetPersistentEventCount() => 0;
        public int ListenerCount => listeners.Count;
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}
