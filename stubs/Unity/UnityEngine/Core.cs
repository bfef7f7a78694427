// Stand-in for the engine's services: Time (a fixed step per frame), Debug, PlayerPrefs (kept in
// memory), Application, Screen, Input (touches given by the start; no keyboard), Resources (blank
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
        public static int frameCount { get; private set; }
        public static float deltaTime => Engine.FrameStep * scale;
        public static float unscaledDeltaTime => Engine.FrameStep;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += Engine.FrameStep; }
        internal static void ResetClock() { time = unscaledTime = 0; frameCount = 0; scale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class Debug
    {
        /// <summary>What the scripts logged; the start may print it.</summary>
        public static readonly List<string> Logged = new List<string>();
        public static bool Echo;
        static void Write(string kind, object message)
        {
            var line = kind + message;
            // Only the newest lines are kept: once more than 2000 are held, the oldest is dropped
            // before each add, whereas Unity writes to its log without such a cap.
            if (Logged.Count > 2000) Logged.RemoveAt(0);
            Logged.Add(line);
            if (Echo) Console.Error.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("warning: ", message);
        public static void LogError(object message) => Write("error: ", message);
        public static void LogException(Exception e) => Write("exception: ", e);
    }

    /// <summary>Kept in memory for the process; the start may load and save a file.</summary>
    public static class PlayerPrefs
    {
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// This is fixed to Android whatever machine runs the code, unlike Unity, which reports the
        /// running platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>The addresses the scripts opened, newest last: the device's browser is not here.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// These can be set and start at 1080 by 1920, while Unity's Screen.width and height are
        /// read-only and come from the display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>Only the URL escaping the scripts call (form encoding: spaces as '+', lower-case hex).</summary>
    public class WWW
    {
        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s, System.Text.Encoding.UTF8);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    /// <summary>Touches as the start's commands give them, frame by frame; the device has no keyboard.</summary>
    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly List<List<Touch>> coming = new List<List<Touch>>();
        public static Touch[] touches => current.ToArray();
        public static int touchCount => current.Count;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKey(KeyCode key) => false;

        /// <summary>Gives a touch to the frame that many frames after the next one (0: the next).</summary>
        public static void AddTouch(Touch t, int framesAhead = 0)
        {
            while (coming.Count <= framesAhead) coming.Add(new List<Touch>());
            coming[framesAhead].Add(t);
        }
        internal static void BeginFrame()
        {
            current.Clear();
            if (coming.Count == 0) return;
            current.AddRange(coming[0]);
            coming.RemoveAt(0);
        }
        internal static void Clear() { current.Clear(); coming.Clear(); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        /// <summary>The start registers the prefabs whose scripts the code relies on.</summary>
        public static void Register(string path, Object asset) => registered[path] = asset;

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out var asset) && type.IsInstanceOfType(asset)) return asset;
            if (registered.TryGetValue(path, out asset) && asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            if (blanks.TryGetValue((path, type), out var blank)) return blank;
            // A path that was never registered gives a blank object made here and cached per path
            // and type, so later loads return the same one; Unity's Resources.Load gives null for
            // a missing asset.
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
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after the operation has finished is never called here, while Unity calls
        /// such a handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeName = "";
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = activeName };
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestScene(sceneName);
        internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    /// <summary>
    /// There is no AddListener or RemoveListener here, unlike Unity's UnityEvent&lt;T0&gt;, so code
    /// can't add a listener to it.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}
