// Stand-in for Unity's engine API (player loop): a plain stand-in, not an engine. It keeps the
// scene roots, runs behaviour messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable,
// OnDestroy, ...) found by reflection as Unity does, coroutines, simulated time, touches set by
// EngineHost, scene loading from layout files, and PlayerPrefs in one file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal static List<Transform> s_Roots = new List<Transform>();
        static HashSet<GameObject> s_All = new HashSet<GameObject>();
        static List<Behaviour> s_Behaviours = new List<Behaviour>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<(Object obj, double time)> s_PendingDestroy = new List<(Object, double)>();
        internal static List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        internal static string s_ActiveScene = "";
        internal static List<string> s_Errors = new List<string>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Reset()
        {
            foreach (var g in s_All.ToArray()) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            s_All = new HashSet<GameObject>(); s_Roots = new List<Transform>(); s_Behaviours = new List<Behaviour>();
            s_Coroutines = new List<Coroutine>(); s_PendingDestroy = new List<(Object, double)>(); s_Loads = new List<AsyncOperation>();
            s_ActiveScene = ""; s_Errors = new List<string>();
            Time.Reset(); Input.s_Touches = new Touch[0];
            Camera.s_Cameras.Clear(); EventSystems.EventSystem.current = null; UI.Graphic.s_Dirty.Clear();
            PlayerPrefs.s_Data = null; AssetBundle.ResetAll(); Shader.s_Shaders.Clear(); Graphics.Reset();
            // Random is reseeded with a fixed 0 on each reset, so random sequences repeat from run
            // to run; Unity seeds it from a varying value at startup.
            Random.InitState(0);
        }

        internal static void Track(GameObject g) => s_All.Add(g);
        internal static void AddRoot(GameObject g) { if (g.m_IsRoot || g.m_Destroyed) return; g.m_IsRoot = true; s_Roots.Add(g.m_Transform); }
        internal static void RemoveRoot(GameObject g) { if (!g.m_IsRoot) return; g.m_IsRoot = false; s_Roots.Remove(g.m_Transform); }
        internal static IEnumerable<GameObject> AllSceneObjects() => s_Roots.ToArray().SelectMany(r => r.gameObject.Walk(true));

        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool anchored = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var root in s_Roots.ToArray())
                foreach (var g in root.gameObject.Walk(false))
                {
                    if (g.name != parts[parts.Length - 1]) continue;
                    var t = g.m_Transform; bool ok = true;
                    for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.m_Parent; ok = t != null && t.gameObject.name == parts[i]; }
                    if (ok && (!anchored || t.m_Parent == null)) return g;
                }
            return null;
        }

        // ---------------- messages and life cycle ----------------
        static MethodInfo Message(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length);
            if (s_Messages.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(args));
            return s_Messages[key] = m;
        }
        internal static bool Send(Behaviour b, string name, params object[] args)
        {
            var m = Message(b.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (m == null) return false;
            try
            {
                var r = m.Invoke(b, args);
                if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        internal static void RefreshComponent(Component c) { if (c is Behaviour b) Refresh(b); }
        internal static void RefreshTree(GameObject g)
        {
            foreach (var go in g.Walk(true).ToList())
                foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Refresh(b);
        }
        static void Refresh(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (!b.m_Awoken && b.gameObject.activeInHierarchy)
            {
                b.m_Awoken = true; s_Behaviours.Add(b);
                Send(b, "Awake");
            }
            bool want = !b.m_Destroyed && b.m_Awoken && b.m_Enabled && b.gameObject.activeInHierarchy;
            if (want && !b.m_EnabledState) { b.m_EnabledState = true; Send(b, "OnEnable"); }
            else if (!want && b.m_EnabledState) { b.m_EnabledState = false; Send(b, "OnDisable"); }
            if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy) StopCoroutines(mb, c => true);
        }

        // ---------------- instantiate ----------------
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) { var copy = original.CloneAsset(); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            var root = CloneNode(go, null, map);
            root.name = go.name + "(Clone)";
            foreach (var kv in map.ToArray())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            var t = root.m_Transform;
            t.SetParentRaw(parent);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot ?? Quaternion.identity; }
            else if (parent == null || worldSpace)
            {
                t.position = go.m_Transform.position; t.rotation = go.m_Transform.rotation;
                if (parent != null) { var s = go.m_Transform.lossyScale; var ps = parent.lossyScale; t.m_LocalScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z); }
            }
            RefreshTree(root);
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var st = src.m_Transform;
            var go = new GameObject(src.name, st is RectTransform, parent) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            var t = go.m_Transform;
            map[src] = go; map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && t is RectTransform r) { r.m_SizeDelta = sr.m_SizeDelta; r.m_Pivot = sr.m_Pivot; r.m_AnchorMin = sr.m_AnchorMin; r.m_AnchorMax = sr.m_AnchorMax; }
            foreach (var c in src.m_Components.Skip(1))
            {
                if (c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go; go.m_Components.Add(nc); map[c] = nc;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
            }
            foreach (var ch in st.m_Children.ToArray()) CloneNode(ch.gameObject, t, map);
            return go;
        }

        static bool Serialized(FieldInfo f) => (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
        // Unity copies serialized fields; here every field is copied (value types, strings, references
        // to engine objects, remapped into the clone), except events, delegates and private
        // non-serialized reference fields, which keep the new component's own values.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Object Remap(Object o) => o != null && map.TryGetValue(o, out var m) ? m : o;
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(src); var ft = f.FieldType;
                    if (v is Delegate || v is Events.UnityEventBase) continue;
                    if (v == null) { if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, null); continue; }
                    if (v is Object o) f.SetValue(dst, Remap(o));
                    else if (ft.IsValueType || v is string) f.SetValue(dst, v);
                    else if (!Serialized(f)) continue;
                    else if (v is Array a)
                    {
                        var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) { var e = a.GetValue(i); na.SetValue(e is Object eo ? Remap(eo) : e, i); }
                        f.SetValue(dst, na);
                    }
                    else if (v is IList l && v.GetType().IsGenericType)
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) nl.Add(e is Object eo ? Remap(eo) : e);
                        f.SetValue(dst, nl);
                    }
                    else f.SetValue(dst, v);
                }
        }

        // ---------------- destroy ----------------
        internal static void DestroyLater(Object o, float t) => s_PendingDestroy.Add((o, Time.s_Time + t));
        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject g) DestroyObject(g);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is Behaviour b) Retire(b, true);
                c.m_Destroyed = true; c.gameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }
        static void Retire(Behaviour b, bool destroy)
        {
            if (b.m_EnabledState) { b.m_EnabledState = false; Send(b, "OnDisable"); }
            if (b is MonoBehaviour mb) StopCoroutines(mb, c => true);
            if (destroy && b.m_Awoken) { b.m_Awoken = false; Send(b, "OnDestroy"); }
        }
        static void DestroyObject(GameObject g)
        {
            var all = g.Walk(true).ToList();
            foreach (var go in all) foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) Retire(b, false);
            foreach (var go in all) foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b && b.m_Awoken) { b.m_Awoken = false; Send(b, "OnDestroy"); }
            var t = g.m_Transform;
            if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); t.m_Parent = null; } else RemoveRoot(g);
            foreach (var go in all) { go.m_Destroyed = true; s_All.Remove(go); foreach (var c in go.m_Components) c.m_Destroyed = true; }
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 16; guard++)
            {
                var due = s_PendingDestroy.Where(p => p.time <= Time.s_Time + 1e-9).ToList();
                if (due.Count == 0) return;
                s_PendingDestroy.RemoveAll(p => p.time <= Time.s_Time + 1e-9);
                foreach (var p in due) if (!p.obj.m_Destroyed) DestroyNow(p.obj);
            }
        }
        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null) return;
            if (g.m_Transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.m_DontDestroy = true;
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines) if (c.m_Owner == (object)owner && !c.m_Done && which(c)) c.m_Done = true;
        }
        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { c.m_Done = true; Debug.LogException(e); return; }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y; c.m_Frame = Time.s_Frame; c.m_Since = Time.s_Time; c.m_EndOfFrame = y is WaitForEndOfFrame;
                return;
            }
        }
        static bool Ready(Coroutine c)
        {
            if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; return false; }
            if (Time.s_Frame <= c.m_Frame) return false;
            switch (c.m_Wait)
            {
                case WaitForSeconds w: return Time.s_Time >= c.m_Since + w.m_Seconds - 1e-6;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.m_Done;
                default: return true;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_EndOfFrame != endOfFrame) continue;
                if (endOfFrame ? !(c.m_Owner != null && c.m_Owner.gameObject.activeInHierarchy) : !Ready(c)) { if (endOfFrame) c.m_Done = true; continue; }
                c.m_EndOfFrame = false;
                Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---------------- the frame ----------------
        internal static void Step()
        {
            // Each step advances time by the fixed EngineHost.FrameTime rather than by measured
            // wall-clock time as Unity does. This loop has no FixedUpdate or physics pass, which
            // Unity runs before Update.
            Time.Advance(EngineHost.FrameTime);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            var bs = s_Behaviours.ToArray();
            foreach (var b in bs) StartIfDue(b);
            foreach (var b in bs) { StartIfDue(b); if (b.m_EnabledState) Send(b, "Update"); }
            RunCoroutines(false);
            foreach (var b in bs) if (b.m_EnabledState && b.m_Started) Send(b, "LateUpdate");
            UI.Graphic.RebuildDirty();
            foreach (var cam in Camera.s_Cameras.OrderBy(c => c.depth).ToArray())
            {
                if (!cam.isActiveAndEnabled) continue;
                // Nothing is drawn here. Each active camera gets two screen-sized render textures,
                // made once and then kept, and OnRenderImage receives them as they are, whereas
                // Unity passes the rendered frame.
                cam.m_Source = cam.m_Source ?? new RenderTexture(Screen.width, Screen.height, 24) { name = cam.name + " source" };
                cam.m_Target = cam.m_Target ?? new RenderTexture(Screen.width, Screen.height, 24) { name = cam.name + " target" };
                foreach (var c in cam.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnabledState) Send(mb, "OnRenderImage", cam.m_Source, cam.m_Target);
            }
            RunCoroutines(true);
            ProcessDestroys();
            UpdateLoads();
        }
        static void StartIfDue(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_EnabledState || b.m_Started) return;
            b.m_Started = true; Send(b, "Start");
        }
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b is MonoBehaviour && !b.m_Destroyed && b.m_Awoken && b.gameObject.activeInHierarchy) Send(b, message, args);
        }

        // ---------------- scenes ----------------
        internal static string ScenePath(string name) => Path.Combine(EngineHost.AssetsRoot, "scene", name + ".layout");
        internal static AsyncOperation BeginLoad(string name, LoadSceneMode mode)
        {
            if (!File.Exists(ScenePath(name)))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: no layout at {ScenePath(name)}.");
                return null;
            }
            var op = new AsyncOperation { m_Scene = name, m_Mode = mode };
            s_Loads.Add(op);
            return op;
        }
        static void UpdateLoads()
        {
            if (s_Loads.Count == 0) return;
            var op = s_Loads[0];
            // Scene loads run one at a time and take a fixed number of steps whatever the layout's
            // size. Progress reads 0.1, 0.2 and so on up to 0.9 over nine steps, and the tenth
            // step activates the scene when allowed. In Unity, progress follows the real loading
            // work.
            if (op.m_Frames < 9) { op.m_Frames++; op.progress = Math.Min(0.9f, op.m_Frames / 10f); return; }
            if (!op.allowSceneActivation) return;
            s_Loads.RemoveAt(0);
            LoadScene(op.m_Scene, op.m_Mode);
            op.progress = 1f; op.isDone = true;
            op.Complete();
        }
        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var r in s_Roots.ToArray()) if (!r.gameObject.m_DontDestroy) DestroyNow(r.gameObject);
                s_ActiveScene = name;
            }
            var roots = LayoutLoader.Build(ScenePath(name), out var holder);
            foreach (var r in roots) r.m_Transform.m_Parent = null;
            holder.m_Transform.m_Children.Clear();
            DestroyNow(holder);
            foreach (var r in roots) AddRoot(r);
            foreach (var r in roots) RefreshTree(r);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner; internal IEnumerator m_Root; internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done, m_EndOfFrame; internal object m_Wait; internal int m_Frame; internal double m_Since;
        internal Coroutine() { }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_Until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.s_Real + waitTime;
                bool wait = Time.s_Real < m_Until - 1e-6;
                if (!wait) m_Until = -1;
                return wait;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene; internal LoadSceneMode m_Mode; internal int m_Frames;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Unity invokes a handler added after the operation is already done straight away; here
        /// completed fires only from Complete, so a subscriber added later is never called.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }

    /// <summary>Simulated time, advanced by EngineHost.Step (EngineHost.FrameTime a frame).</summary>
    public static class Time
    {
        /// <summary>
        /// s_Real grows by the frame time in Advance, so realtimeSinceStartup and
        /// WaitForSecondsRealtime follow simulated frames, not the wall clock that Unity reads.
        /// </summary>
        internal static double s_Time, s_Unscaled, s_Real;
        internal static float s_Delta, s_UnscaledDelta;
        internal static int s_Frame;
        internal static void Reset() { s_Time = s_Unscaled = s_Real = 0; s_Delta = s_UnscaledDelta = 0; s_Frame = 0; timeScale = 1f; }
        internal static void Advance(float dt)
        {
            s_Frame++; s_UnscaledDelta = dt; s_Delta = dt * timeScale;
            s_Time += s_Delta; s_Unscaled += dt; s_Real += dt;
        }
        public static float time => (float)s_Time;
        public static float deltaTime => s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime => s_UnscaledDelta;
        public static float realtimeSinceStartup => (float)s_Real;
        public static int frameCount => s_Frame;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        static void Write(string kind, object message, bool error)
        {
            var text = message == null ? "Null" : message.ToString();
            // Errors and exceptions are also appended to Runtime.s_Errors, and every message goes
            // to the process console rather than to Unity's log.
            if (error) { Runtime.s_Errors.Add(text); Console.Error.WriteLine($"[{kind}] {text}"); }
            else if (kind == "Log") Console.WriteLine(text);
            else Console.Error.WriteLine($"[{kind}] {text}");
        }
        public static void Log(object message) => Write("Log", message, false);
        /// <summary>
        /// The context argument is dropped in these overloads; in Unity it names the object that
        /// the message is linked to in the editor console.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("Warning", message, false);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write("Error", message, true);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write("Exception", exception, true);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static string streamingAssetsPath => EngineHost.AssetsRoot;
        public static NetworkReachability internetReachability => EngineHost.InternetReachability;
        /// <summary>Sends OnApplicationQuit to every active behaviour and marks EngineHost.QuitRequested.</summary>
        public static void Quit() { if (!EngineHost.QuitRequested) EngineHost.Quit(); }
    }

    public static class Screen
    {
        public static int width => EngineHost.ScreenWidth;
        public static int height => EngineHost.ScreenHeight;
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Touches are set by EngineHost (Tap, Drag, Pinch, Touches) for the frames it steps.</summary>
    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];
    }

    /// <summary>Kept in memory and written to PlayerPrefs.json under persistentDataPath on every change
    /// (values are stored with their type: a key set as a string is not read back as an int).</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_Data;
        static string s_Path;
        static string FilePath => Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Data
        {
            get
            {
                if (s_Data != null && s_Path == FilePath) return s_Data;
                s_Path = FilePath;
                s_Data = File.Exists(s_Path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_Path)) : new Dictionary<string, string>();
                return s_Data;
            }
        }
        static void Set(string key, string typed) { if (Data.TryGetValue(key, out var old) && old == typed) return; Data[key] = typed; Save(); }
        static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save()
        {
            var d = Data;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllText(s_Path, JsonSerializer.Serialize(d));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex => SceneManager.IndexOf(name);
        public bool isLoaded => !string.IsNullOrEmpty(name);
        /// <summary>
        /// Every root not marked DontDestroyOnLoad is returned, whichever scene loaded it, because
        /// the stub keeps a single list of roots; Unity returns only the roots of the scene the
        /// struct refers to.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Runtime.s_Roots.Select(t => t.gameObject).Where(g => !g.m_DontDestroy).ToArray();
    }

    /// <summary>Scenes are layout files AssetsRoot/scene/NAME.layout; build indices follow their sorted names.</summary>
    public static class SceneManager
    {
        static string[] BuildScenes()
        {
            var dir = Path.Combine(EngineHost.AssetsRoot, "scene");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.layout").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
        }
        internal static int IndexOf(string name) => Array.IndexOf(BuildScenes(), name);
        public static Scene GetActiveScene() => new Scene { name = Runtime.s_ActiveScene };
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Runtime.BeginLoad(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var s = BuildScenes();
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s.Length) { Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded."); return null; }
            return Runtime.BeginLoad(s[sceneBuildIndex], mode);
        }
    }
}
