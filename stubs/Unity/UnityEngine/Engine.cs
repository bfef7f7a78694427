// Stand-in for the engine's player loop: it advances time by a fixed step, calls the message
// methods (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by
// reflection as Unity does, runs coroutines, Invoke calls and tweens, destroys objects at the end of
// the frame, loads scenes, and gives blank placeholders for the scene content and art not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        public const float FrameStep = 1f / 30f;
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Component> deferred = new List<Component>();
        static int deferLevel;
        static float fixedAccumulator;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>Builds the roots of the scene of that name; the start (player/) sets it.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Called once a frame with the scaled and unscaled step (tweens hook in here).</summary>
        public static event Action<float, float> Updaters;
        /// <summary>True while the start registers prefab assets: new objects are then assets, not scene objects.</summary>
        public static bool BuildingAsset { get; private set; }

        public static IEnumerable<GameObject> Roots => roots.ToList();

        public static void Reset()
        {
            foreach (var c in live.ToList()) c.destroyed = true;
            foreach (var g in roots.ToList()) MarkDestroyed(g);
            roots.Clear(); live.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); deferred.Clear();
            deferLevel = 0; fixedAccumulator = 0; pendingScene = null; pendingOperation = null;
            Updaters = null;
            Time.ResetClock();
            Input.Clear();
            SceneManagement.SceneManager.activeName = "";
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var ch in g.transform.children) MarkDestroyed(ch.gameObject);
        }

        /// <summary>Makes a prefab asset: the object and what build adds to it stay out of the scene.</summary>
        public static GameObject Asset(string name, Action<GameObject> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try { var go = new GameObject(name); build?.Invoke(go); return go; }
            finally { BuildingAsset = was; }
        }

        /// <summary>Adds objects as a scene load does: Awake and OnEnable run once all of them exist.</summary>
        public static void Build(Action build)
        {
            deferLevel++;
            try { build(); }
            finally
            {
                if (--deferLevel == 0)
                {
                    var list = deferred.ToList();
                    deferred.Clear();
                    foreach (var c in list) if (!c.destroyed) FillPlaceholders(c);
                    foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
                }
            }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            Updaters?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            LoadPendingScene();
        }

        // ---------- objects ----------
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var t in Walk(r.transform)) yield return t.gameObject;
        }
        static IEnumerable<Transform> Walk(Transform t)
        {
            if (t.destroyed) yield break;
            yield return t;
            foreach (var c in t.children.ToList())
                foreach (var d in Walk(c)) yield return d;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false)
        {
            foreach (var go in AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByPath(string path)
        {
            // The leading '/' is only trimmed away, so "/A/B" also finds a B under an A that is
            // not a root; in Unity's GameObject.Find, a leading '/' asks for a root object.
            var parts = path.TrimStart('/').Split('/');
            foreach (var go in AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok) return go;
            }
            return null;
        }

        internal static bool CanAdd(Type type) =>
            typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type != typeof(Transform);

        internal static void ComponentAdded(Component c)
        {
            live.Add(c);
            if (c.gameObject.isAsset) return;
            if (deferLevel > 0) { deferred.Add(c); return; }
            FillPlaceholders(c);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && !c.enabledCalled && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var list = new List<Component>();
            Gather(go, list);
            foreach (var c in list)
            {
                if (c.destroyed) continue;
                if (nowActive) Wake(c);
                else Sleep(c);
            }
        }
        static void Gather(GameObject go, List<Component> list)
        {
            list.AddRange(go.components);
            foreach (var ch in go.transform.children.ToList())
                if (ch.gameObject.active) Gather(ch.gameObject, list);
        }
        static void Sleep(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Call(c, "OnDisable");
            }
            if (c is MonoBehaviour mb) StopAllCoroutines(mb);
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled) Wake(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.DetachQuietly();
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enabledCalled) { c.enabledCalled = false; Call(c, "OnDisable"); }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            live.Remove(c);
            if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.time <= Time.time + 1e-5f).ToList();
            foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.target); }
        }

        // ---------- placeholders for the missing scene content ----------
        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
        }

        static void FillPlaceholders(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                var current = f.GetValue(c);
                if (current != null) { if (Plain(f.FieldType)) FillPlain(c, current, 1); continue; }
                var value = Placeholder(c, f.FieldType, f.Name, 0);
                if (value != null) f.SetValue(c, value);
            }
        }

        static bool Plain(Type type) => type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;

        // A plain serializable class is filled as the engine loads it: its strings, lists and nested
        // serializable classes too, to a fixed depth.
        static void FillPlain(Component owner, object obj, int depth)
        {
            foreach (var f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var current = f.GetValue(obj);
                if (current == null) f.SetValue(obj, Placeholder(owner, f.FieldType, f.Name, depth));
                else if (depth < 7 && Plain(f.FieldType)) FillPlain(owner, current, depth + 1);
            }
        }

        static object Placeholder(Component owner, Type type, string name, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract && !typeof(Object).IsAssignableFrom(type)) return null;
            // An unassigned GameObject or component field stays null in Unity; here a new child
            // named after the field is made under the owner, so it also counts among the owner's
            // children.
            if (type == typeof(GameObject)) return Child(owner, name).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(owner)) return null; // a field of the script's own type (its instance) stays null, as in the engine
                if (type.Assembly != engineAssembly)
                {
                    // A field typed as a script class takes the first object of that type found in
                    // the scene, inactive ones included, so several scripts can end up sharing one
                    // object.
                    var existing = FindObjects(type, true).FirstOrDefault();
                    if (existing != null) return existing;
                }
                if (type.IsAbstract) return null;
                var child = Child(owner, name);
                if (type == typeof(Transform)) return child;
                return child.gameObject.AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            // Nested serializable classes are filled here only to a depth of seven, where Unity's
            // serializer goes to ten. Any [Serializable] class with a public parameterless
            // constructor qualifies, so a null Dictionary field gets an empty dictionary, which
            // Unity, not serializing dictionaries, would leave null.
            if (depth < 7 && Plain(type))
            {
                var obj = Activator.CreateInstance(type);
                FillPlain(owner, obj, depth + 1);
                return obj;
            }
            return null;
        }

        static Transform Child(Component owner, string name)
        {
            var go = new GameObject(name);
            if (owner.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is GameObject || original is Component)
            {
                var srcGo = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                GameObject copy = null;
                Build(() =>
                {
                    copy = CopyTree(srcGo, map);
                    foreach (var pair in map.ToList())
                        if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                    if (parent != null) copy.transform.SetParent(parent, false);
                    if (position.HasValue) copy.transform.position = position.Value;
                    if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                    copy.name = srcGo.name + "(Clone)";
                    if (!srcGo.active) copy.active = false;
                });
                return original is GameObject ? copy : map[original];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (var f in original.GetType().GetFields(AnyInstance)) f.SetValue(clone, f.GetValue(original));
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            var st = src.transform;
            if (st is RectTransform srt)
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = srt.sizeDelta; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot;
            }
            go.transform.localPosition = st.localPosition; go.transform.localRotation = st.localRotation; go.transform.localScale = st.localScale;
            map[st] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var nc = go.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)nc).enabledRaw(b.enabled);
                map[c] = nc;
                live.Add(nc);
                deferred.Add(nc);
            }
            foreach (var ch in st.children.ToList())
            {
                var cc = CopyTree(ch.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            // Every instance field that isn't readonly is copied, private and [NonSerialized] ones
            // included; Unity's Instantiate copies only serialized fields and leaves the others at
            // their initial values in the clone.
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Listeners added from code are carried over to the copy here, whereas Unity copies
            // only the listeners saved with the object and leaves those added by AddListener
            // behind.
            if (value != null && Listeners(value.GetType()) is FieldInfo lf)
            {
                // A copied event calls the copy's own objects, as the prefab's saved listeners would.
                var copy = Activator.CreateInstance(value.GetType(), true);
                var calls = (IList)lf.GetValue(copy);
                foreach (Delegate d in (IList)lf.GetValue(value))
                    calls.Add(d.Target is Object t && map.TryGetValue(t, out var mt) ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d);
                return copy;
            }
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) nl.Add(Remap(item, map));
                return nl;
            }
            // Any other reference, such as an array of numbers or an instance of a serializable
            // class, is shared with the original here; Unity gives the clone its own copy of such
            // values.
            return value;
        }

        static FieldInfo Listeners(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>))
                    return t.GetField("listeners", AnyInstance);
            return null;
        }

        // ---------- message methods ----------
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return;
            var ps = m.GetParameters();
            try
            {
                var result = m.Invoke(c, ps.Length == 0 ? null : new[] { withArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
                // Any message method that returns an enumerator is run as a coroutine here, Awake
                // and Update included; Unity does this only for some messages, such as Start.
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void CallAll(string name)
        {
            foreach (var c in live.ToList())
            {
                if (c.destroyed || !(c is Behaviour b) || !b.isActiveAndEnabled || !c.started) continue;
                Call(c, name);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = live.Where(c => !c.destroyed && !c.started && c.awoken && c is Behaviour b && b.isActiveAndEnabled).ToList();
                if (todo.Count == 0) return;
                foreach (var c in todo)
                {
                    if (c.destroyed || c.started) continue;
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, bool withArg)
        {
            foreach (var c in go.components.ToList())
                if (!c.destroyed) Call(c, name, value, withArg);
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            // On an inactive object, Unity logs an error and starts nothing; here the routine is
            // dropped without any log and an already finished Coroutine is returned.
            if (routine == null || !owner.gameObject.activeInHierarchy) { co.done = true; return co; }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, object key)
        {
            foreach (var co in coroutines.Where(c => c.owner == owner).ToList())
                if (ReferenceEquals(co, key) || co.Holds(key) || key is string s && co.name == s) Stop(co);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) Stop(co);
        }
        static void Stop(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Stop(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.Wait(y);
                return;
            }
        }

        // ---------- Invoke ----------
        class InvokeCall { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + Math.Max(0, time), repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var call in invokes.OrderBy(i => i.time).ToList())
            {
                if (!invokes.Contains(call)) continue;
                if (call.owner.destroyed) { invokes.Remove(call); continue; }
                if (call.time > Time.time + 1e-5f) continue;
                if (call.repeat > 0) call.time += call.repeat; else invokes.Remove(call);
                if (call.owner.isActiveAndEnabled || call.repeat <= 0) Call(call.owner, call.method);
            }
        }

        // ---------- scenes ----------
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void LoadPendingScene()
        {
            // While activation is held back, progress stays at 0 here; Unity raises it to 0.9
            // during that wait.
            if (pendingScene == null || pendingOperation != null && !pendingOperation.allowSceneActivation) return;
            var name = pendingScene;
            var op = pendingOperation;
            pendingScene = null; pendingOperation = null;
            LoadScene(name);
            if (op != null) { op.progress = 1f; op.isDone = true; op.Complete(); }
        }

        /// <summary>Replaces the scene at once: every root not kept is destroyed, then the start builds the new one.</summary>
        public static void LoadScene(string name)
        {
            foreach (var r in roots.ToList()) if (!r.keptOnLoad) DestroyNow(r);
            SceneManagement.SceneManager.activeName = name;
            Build(() => SceneBuilder?.Invoke(name));
            SceneManagement.SceneManager.RaiseLoaded(name);
        }
    }
}

namespace UnityEngine
{
    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string name;
        internal bool done;
        object waiting;
        float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            if (routine != null) stack.Push(routine);
            name = routine?.GetType().Name;
        }
        internal bool Holds(object key) => key != null && stack.Contains(key as IEnumerator);

        internal void Wait(object y)
        {
            waiting = y;
            if (y is WaitForSeconds w) { until = Time.time + w.seconds; }
            else if (y is WaitForSecondsRealtime r) { until = Time.unscaledTime + r.waitTime; }
        }

        internal bool Ready(bool endOfFrame)
        {
            switch (waiting)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time + 1e-5f >= until;
                case WaitForSecondsRealtime _: return !endOfFrame && Time.unscaledTime + 1e-5f >= until;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame;
            }
        }
    }
}
