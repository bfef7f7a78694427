// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform, RectTransform). No rendering: objects, hierarchy, components
// and their life cycle, driven by UnityEngine.StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => $"{name} ({GetType().Name})";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child object, or a component on it, marks its root; Unity applies
            // DontDestroyOnLoad only to root objects and warns for any other.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, null, null);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keptOnLoad;
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.BuildingAsset) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            AddComponentInternal(typeof(Transform), false);
            if (!asset) Engine.AddRoot(this);
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !isAsset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        internal Component AddComponentInternal(Type type, bool lifecycle)
        {
            // A RectTransform replaces the plain Transform an object starts with.
            if (type == typeof(RectTransform) && components.Count > 0 && components[0].GetType() == typeof(Transform))
            {
                var old = (Transform)components[0];
                var rt = new RectTransform();
                rt.gameObject = this;
                rt.CopyFrom(old);
                components[0] = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (lifecycle) Engine.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponentInternal(type, true);

        internal Component Existing(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = Existing(type);
            // Unity's GetComponent gives null for a missing component. This stub instead adds one
            // when Engine.CanAdd allows the type and the object isn't destroyed, running its life
            // cycle unless the object is an asset.
            if (c == null && Engine.CanAdd(type) && !destroyed) c = AddComponentInternal(type, !isAsset);
            return c;
        }
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.active) return;
            list.AddRange(go.components.Where(c => c is T && !c.destroyed).Cast<T>());
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);

        public static GameObject Find(string name) => Engine.FindByPath(name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started, enabledCalled;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public override string name { get => owner?.name; set { if (owner != null) owner.name = value; } }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        internal void enabledRaw(bool value) => isEnabled = value;
        public bool isActiveAndEnabled => isEnabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = GetType().GetMethod(methodName, Engine.AnyInstance);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition; localRotation = other.localRotation; localScale = other.localScale;
            parentTransform = other.parentTransform;
            children.AddRange(other.children);
            foreach (var c in children) c.parentTransform = this;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount => children.Count;
        public Vector3 position
        {
            // The parent's position is simply added, so a parent's rotation and scale don't move
            // the child, and the setter undoes the same sum. Unity instead maps the world position
            // through the parent's full transform.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isAsset) Engine.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            bool nowActive = gameObject.activeInHierarchy;
            if (wasActive != nowActive) Engine.ActiveChanged(gameObject, nowActive);
        }
        internal void DetachQuietly()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentTransform = null;
        }

        public Transform GetChild(int index)
        {
            // Unity throws for an index past the last child. This stub instead creates named
            // children until the index exists, attaching them directly, so no activation change is
            // sent, and as RectTransforms under a RectTransform.
            while (children.Count <= index)
            {
                var go = new GameObject($"{name} child {children.Count}", gameObject.isAsset);
                go.transform.DetachQuietly();
                if (this is RectTransform) go.AddComponentInternal(typeof(RectTransform), false);
                go.transform.parentTransform = this;
                children.Add(go.transform);
            }
            return children[index];
        }
        public Transform Find(string path)
        {
            var t = this;
            // Unity's Find gives null when a part of the path is missing; this stub creates each
            // missing part as a new child.
            foreach (var part in path.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    var go = new GameObject(part, gameObject.isAsset);
                    go.transform.DetachQuietly();
                    go.transform.parentTransform = t;
                    t.children.Add(go.transform);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This is read and written as localPosition's x and y, whereas Unity measures it from the
        /// anchors and the pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
