// Stand-in for Unity's engine API (scene components): a plain stand-in, not an engine. Cameras
// project with their transform (orthographic or perspective), Physics.Raycast tests BoxColliders,
// NavMeshAgent walks straight to its destination, and the rest keep the state they are given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        internal RenderTexture m_Source, m_Target;
        /// <summary>
        /// Defaults to orthographic here, unlike Unity, where a new camera is perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => s_Cameras.FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
        void OnEnable() { if (!s_Cameras.Contains(this)) s_Cameras.Add(this); }
        void OnDisable() => s_Cameras.Remove(this);

        // Pixels per world unit at the given view depth.
        float Scale(float z) => orthographic ? pixelHeight / 2f / orthographicSize : pixelHeight / 2f / (Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var t = transform; var d = p - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward), k = Scale(z);
            return new Vector3(pixelWidth / 2f + x * k, pixelHeight / 2f + y * k, z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var t = transform; float k = Scale(s.z);
            return t.position + t.right * ((s.x - pixelWidth / 2f) / k) + t.up * ((s.y - pixelHeight / 2f) / k) + t.forward * s.z;
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            var origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Hit(Ray ray, out float distance) { distance = 0f; return false; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            if (!enabled || !gameObject.activeInHierarchy || !Hit(ray, out var d) || d > maxDistance) return false;
            // No normal is filled in, so RaycastHit.normal stays zero here, unlike Unity, which
            // gives the surface normal at the hit point.
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>The world axis-aligned box around the transformed box.</summary>
        public override Bounds bounds
        {
            get
            {
                var t = transform; var e = size * 0.5f;
                var b = new Bounds(t.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
        // The ray is taken into the box's own space, so rotated and scaled boxes are exact.
        internal override bool Hit(Ray ray, out float distance)
        {
            var t = transform;
            var o = t.InverseTransformPoint(ray.origin);
            var d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
            return Physics.RayBox(o, d, center - size * 0.5f, center + size * 0.5f, out distance) ;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>Rays against the BoxColliders of active objects (a ray starting inside a box does not hit it).</summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static bool Raycast(Ray ray) => Raycast(ray, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var all = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        /// <summary>All hits, nearest first (Unity leaves the order open).</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var g in Runtime.AllSceneObjects())
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (var c in g.GetComponents<Collider>())
                    if (c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        // Slab test; true when the ray meets the box in front of its origin.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
                float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                if (a > b) (a, b) = (b, a);
                tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            t = tmin;
            return true;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Only checks enabled and active here, unlike Unity, where isVisible means some camera is
        /// rendering the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public Material material
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new[] { value }; else m_Materials[0] = value; }
        }
        /// <summary>
        /// The getter returns the shared material itself here, unlike Unity, whose material getter
        /// gives this renderer its own copy on first access.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => (Material[])m_Materials.Clone(); set => m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }
    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component
    {
        bool m_Playing, m_Paused;
        public bool isPlaying => m_Playing && !m_Paused && gameObject.activeInHierarchy;
        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.m_Playing = true; p.m_Paused = false; } }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        /// <summary>1 second: a state without an animation clip, as Unity reports for an empty state.</summary>
        public float length => 1f;
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public bool IsName(string name) => name == m_Name || name == "Base Layer." + m_Name;
    }

    /// <summary>Keeps its parameters and the last state played; there are no clips to run.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State = "";
        public float speed { get; set; } = 1f;
        T Get<T>(string n) => m_Params.TryGetValue(n, out var v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => m_Params[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => m_Params[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        /// <summary>
        /// The trigger is stored as a bool true and stays set until it is overwritten, unlike
        /// Unity, where a transition consumes the trigger.
        /// </summary>
        public void SetTrigger(string name) => m_Params[name] = true;
        /// <summary>
        /// Only the state name is kept here; the layer and normalizedTime arguments are ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State };
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    /// <summary>Keeps what it is told; LastOneShot and OneShotCount record PlayOneShot calls.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => m_Playing && isActiveAndEnabled;
        public AudioClip LastOneShot { get; private set; }
        public float LastOneShotVolumeScale { get; private set; }
        public int OneShotCount { get; private set; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => m_Playing = false;
        /// <summary>
        /// Plays even with a null clip, and clips have no length, so isPlaying stays true until
        /// Stop or OnDisable, unlike Unity, which stops a non-looping clip when it ends.
        /// </summary>
        public void Play() { if (isActiveAndEnabled) m_Playing = true; }
        public void Stop() => m_Playing = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Records the call without playing anything.
            if (clip == null || !isActiveAndEnabled) return;
            LastOneShot = clip; LastOneShotVolumeScale = volumeScale; OneShotCount++;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks in a straight line to its destination at speed, in its own Update.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath, m_Arrived;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always false here, because SetDestination sets the path at once.
        /// </summary>
        public bool pathPending => false;
        public Vector3 destination { get => m_HasPath ? m_Destination : transform.position; set => SetDestination(value); }
        public float remainingDistance => m_HasPath && !m_Arrived ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_Destination = target; m_HasPath = true; m_Arrived = false;
            return true;
        }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; velocity = Vector3.zero; return true; }
        void OnEnable() { m_HasPath = false; velocity = Vector3.zero; }
        void OnDisable() { m_HasPath = false; velocity = Vector3.zero; }
        void Update()
        {
            // stoppingDistance is ignored here, so the agent walks all the way to its destination,
            // unlike Unity, which stops that far short. At speed 3.5 and FrameTime 1/30, each
            // frame moves about 0.117 units. The agent snaps onto the destination once it is
            // within one step of it.
            if (!m_HasPath || m_Arrived || isStopped || Time.deltaTime <= 0f) { velocity = Vector3.zero; return; }
            var pos = transform.position; var to = m_Destination - pos;
            float dist = to.magnitude, step = speed * Time.deltaTime;
            m_Arrived = dist <= step + 1e-5f;
            var next = m_Arrived ? m_Destination : pos + to / dist * step;
            velocity = (next - pos) / Time.deltaTime;
            transform.position = next;
            var flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-8f && dist > 1e-5f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
