// Stand-in for the engine's rendering, animation, particles and physics components. Nothing is drawn
// or simulated: each keeps the values the scripts set, so the start can show them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Mesh : Object { }
    public class Font : Object { public Material material { get; set; } }
    public class Shader : Object
    {
        /// <summary>
        /// Unity gives null for a shader name it doesn't find; here every name gives a new shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Material() { }
        public Shader shader { get; set; }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string n, float f) => values[n] = f;
        public void SetTexture(string n, Texture t) => values[n] = t;
    }

    public class Renderer : Component
    {
        Material[] mats;
        public bool enabled { get; set; } = true;
        public Material[] materials { get => mats ??= new[] { new Material { name = name } }; set => mats = value; }
        public Material material { get => materials.Length > 0 ? materials[0] : null; set => materials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public class TrailRenderer : Renderer { public void Clear() { } }
    public class MeshFilter : Component { public Mesh sharedMesh { get; set; } }

    public enum TextAnchor { UpperLeft, MiddleCenter }
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity gives null when no enabled camera is tagged MainCamera. This stub takes any
        /// camera, ignoring the tag, and creates a tagged one when there is none.
        /// </summary>
        public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera)) ?? new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        public float fieldOfView { get; set; } = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// There is no projection: screen and world points differ only by half the screen size,
        /// with the ray's offset scaled by 1/100, unlike Unity's camera projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f) / 100f, transform.forward);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() => Play(true);
        public void Play(bool withChildren) { isPlaying = true; isPaused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { isPlaying = false; isPaused = false; }
        public void Pause() { isPlaying = false; isPaused = true; }
        readonly MainModule module = new MainModule();
        public MainModule main => module;
        public class MainModule
        {
            public MinMaxGradient startColor { get; set; } = new MinMaxGradient(Color.white);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }
    public class AnimatorControllerParameter { public string name { get; set; } public AnimatorControllerParameterType type { get; set; } }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
    }

    /// <summary>Keeps its parameters and the state last played; the clips and their events are art not here.
    /// The first state played is the entry state: Rebind goes back to it, and another state played goes
    /// back to it once its clip (length 1) is over, as a clip with exit time does.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        string entry;
        string state = "";
        public string State { get { if (entry != null && state != entry && (Time.time - playedAt) * speed >= 1f) state = entry; return state; } private set => state = value; }
        float playedAt;
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public float playbackTime { get; set; }
        public AnimatorControllerParameter[] parameters => values.Select(v => new AnimatorControllerParameter
        {
            name = v.Key,
            type = v.Value is bool ? AnimatorControllerParameterType.Bool : v.Value is int ? AnimatorControllerParameterType.Int : v.Value is float ? AnimatorControllerParameterType.Float : AnimatorControllerParameterType.Trigger
        }).ToArray();
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { if (entry == null) entry = stateName; State = stateName; playedAt = Time.time - normalizedTime; }
        public void Rebind() { values.Clear(); State = entry ?? ""; playedAt = Time.time; }
        public bool IsInTransition(int layer) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = State };
        public void SetBool(string n, bool v) => values[n] = v;
        public bool GetBool(string n) => values.TryGetValue(n, out var v) && v is bool b && b;
    }

    public enum ForceMode { Force }
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        /// <summary>
        /// Velocity changes at once by force over mass, and the mode is ignored. Unity applies the
        /// force at the next physics step, scaled by the fixed time step for ForceMode.Force.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += force / Math.Max(mass, 1e-3f); }
        public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += torque; }
        public void AddExplosionForce(float force, Vector3 position, float radius) => AddExplosionForce(force, position, radius, 0f);
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwards)
        {
            var d = transform.position - position;
            if (d.magnitude <= radius) AddForce(d.normalized * force + Vector3.up * upwards);
        }
    }
    public class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        /// <summary>
        /// Unity gives null for a name not in the atlas; here any name gives a new sprite.
        /// </summary>
        public Sprite GetSprite(string name) => new Sprite { name = name };
    }
}
