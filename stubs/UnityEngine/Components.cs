// Stand-in for the Unity engine: camera, colliders and rigidbodies with the maths the game relies on;
// renderers, materials, meshes, particles, animation and sound keep state only (nothing is drawn or played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Unity 4's main camera: here the active, enabled camera of the lowest depth.</summary>
        public static Camera mainCamera
        {
            get
            {
                Camera best = null;
                foreach (Camera c in allCameras) if (best == null || c.depth < best.depth) best = c;
                return best;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var found = new List<Camera>();
                foreach (GameObject go in Engine.objects)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is Camera cam && cam.enabled && !cam.destroyed) found.Add(cam);
                return found.ToArray();
            }
        }

        /// <summary>Whether a screen point, with its distance as z, is in front of the camera and on the screen.</summary>
        internal static bool OnScreen(Vector3 s) { return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height; }

        // Half extents of the view at a distance z in front of the camera.
        Vector2 HalfView(float z)
        {
            float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView(local.z);
            if (half.y == 0) return new Vector3(0, 0, local.z);
            return new Vector3((local.x / half.x * 0.5f + 0.5f) * Screen.width, (local.y / half.y * 0.5f + 0.5f) * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfView(position.z);
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * half.x, (position.y / Screen.height - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal virtual bool Overlaps(Collider other) { return bounds.Intersects(other.bounds); }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out float d) || d > distance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal float worldRadius { get { return radius * MaxAbs(transform.lossyScale); } }

        public override Bounds bounds { get { return new Bounds(worldCenter, Vector3.one * (2 * worldRadius)); } }

        internal override bool Overlaps(Collider other)
        {
            if (other is SphereCollider s) return Vector3.Distance(worldCenter, s.worldCenter) <= worldRadius + s.worldRadius;
            return Vector3.Distance(other.bounds.ClosestPoint(worldCenter), worldCenter) <= worldRadius;
        }

        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector3 oc = ray.origin - worldCenter;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - worldRadius * worldRadius, disc = b * b - c;
            if (disc < 0) return false;
            float d = -b - Mathf.Sqrt(disc);
            if (d < 0) d = -b + Mathf.Sqrt(disc);
            if (d < 0 || d > distance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// These bounds are the world-aligned box around the eight transformed corners, and the
        /// inherited Overlaps and Raycast test against that box, so a rotated box collides and is
        /// hit as a larger box than in Unity, which tests the oriented box itself.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public readonly Collider collider;
        public readonly ContactPoint[] contacts;
        internal Collision(Collider other, Vector3 point) { collider = other; contacts = new[] { new ContactPoint { point = point } }; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        /// <summary>
        /// Nothing here applies gravity, drag or collision response to this velocity; the engine
        /// only moves the object by it each frame, unlike a Unity rigidbody, which falls by
        /// default.
        /// </summary>
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity = velocity + force * (1f / mass);
            else if (mode == ForceMode.VelocityChange) velocity = velocity + force;
            else if (mode == ForceMode.Acceleration) velocity = velocity + force * Time.deltaTime;
            else velocity = velocity + force * (Time.deltaTime / mass);
        }

        /// <summary>
        /// The position changes at once in this stub, where Unity moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { colors["_Color"] = Color.white; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>
        /// Only colours and offsets set on this material, plus the default _Color, count here, and
        /// texture scales do not; in Unity the answer comes from the shader's properties.
        /// </summary>
        public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || offsets.ContainsKey(propertyName); }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.clear; }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        [NonSerialized] Material instance;
        [NonSerialized] bool wasVisible;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get { if (instance == null) instance = new Material(sharedMaterial); return instance; }
            set { instance = value; }
        }

        public Material[] materials { get { return new[] { material }; } }

        /// <summary>
        /// Only the main camera and the object's pivot point are tested here; in Unity any camera
        /// that sees any part of the renderer's bounds makes it visible.
        /// </summary>
        public bool isVisible { get { return VisibleFrom(Camera.mainCamera); } }

        bool VisibleFrom(Camera cam)
        {
            return cam != null && enabled && gameObject.activeInHierarchy && Camera.OnScreen(cam.WorldToScreenPoint(transform.position));
        }

        internal static void UpdateVisibility()
        {
            Camera cam = Camera.mainCamera;
            foreach (GameObject go in Engine.objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Renderer r && !r.destroyed && go.activeInHierarchy)
                    {
                        bool v = r.VisibleFrom(cam);
                        if (v != r.wasVisible) { r.wasVisible = v; go.SendMessage(v ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver); }
                    }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public Color startColor = Color.white, endColor = Color.white;

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        public float startSpeed = 5f;
        public bool isPlaying;
        float playedAt;

        public void Play(bool withChildren = true) { isPlaying = true; playedAt = Time.time; }
        public void Simulate(float t, bool withChildren = true) { playedAt -= t; }

        /// <summary>
        /// Alive here only means startLifetime has not yet passed, in game time, since Play; Unity
        /// also keeps a looping system, or one with live particles, alive.
        /// </summary>
        public bool IsAlive(bool withChildren = true) { return isPlaying && Time.time - playedAt < startLifetime; }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minSize, maxSize, minEnergy, maxEnergy, minEmission, maxEmission;
        public int emitted;

        public void Emit() { emitted++; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public sealed class AnimationState
    {
        public string name;
        public float time;
        public float speed = 1f;
        public float weight = 1f;
        public bool enabled;
        public float length = 1f;
        public AnimationClip clip;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] Dictionary<string, AnimationState> states;

        public AnimationState this[string name]
        {
            get
            {
                if (states == null) states = new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out AnimationState s))
                {
                    AnimationClip c = clips.Find(x => x.name == name) ?? (clip != null && clip.name == name ? clip : null);
                    if (c == null) return null;
                    states[name] = s = new AnimationState { name = name, clip = c, length = c.length };
                }
                return s;
            }
        }

        public void Sample() { }

        /// <summary>
        /// Enabled states advance here with no wrapping, stopping or sampling, so time can grow
        /// past length, while Unity's clips wrap or stop by their wrap mode.
        /// </summary>
        void Update()
        {
            if (states == null) return;
            foreach (AnimationState s in states.Values) if (s.enabled) s.time += Time.deltaTime * s.speed;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float dopplerLevel = 1f, panLevel, spread, minDistance = 1f, maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            // Clip length is compared with real time and pitch is ignored here, while Unity plays
            // a pitched clip faster or slower.
            get { return playing && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
