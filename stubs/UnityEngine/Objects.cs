// Stand-in for Unity's engine API (object model): a plain stand-in, not an engine. Object with
// Unity's null semantics for destroyed objects, GameObject, components, behaviours and the
// Transform hierarchy, written from Unity's public API docs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public string componentMenu; public int componentOrder; public AddComponentMenu(string menuName) { componentMenu = menuName; } public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
        public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
    }

    public class Object
    {
        static int s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";
        int m_Id = ++s_NextId;
        public HideFlags hideFlags { get; set; }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string v) => m_Name = v ?? "";
        public int GetInstanceID() => m_Id;
        internal virtual Object CloneAsset() { var c = (Object)MemberwiseClone(); c.m_Id = ++s_NextId; return c; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => m_Id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Runtime.Instantiate(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Runtime.Instantiate(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Runtime.Instantiate(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Instantiate(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Runtime.Instantiate(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        /// <summary>Destroyed at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Runtime.DestroyLater(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Runtime.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored in this stub, so an asset is destroyed like
        /// any other object, while Unity refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target) => Runtime.DontDestroyOnLoad(target);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_IsRoot, m_DontDestroy;
        internal Transform m_Transform;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag
        /// has not been defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which logs an error when the value is
        /// outside the range 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            Init(name ?? "New Game Object", components.Contains(typeof(RectTransform)));
            Runtime.AddRoot(this);
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        // Built without entering a scene: the loader and Instantiate place it themselves.
        internal GameObject(string name, bool rect, Transform parent)
        {
            Init(name, rect);
            if (parent != null) m_Transform.SetParentRaw(parent);
        }
        void Init(string n, bool rect)
        {
            name = n;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Runtime.Track(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null ? m_IsRoot : m_Transform.m_Parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Every object reports the active scene here, unlike Unity, where scene is the scene the
        /// object actually belongs to, such as the separate scene for objects passed to
        /// DontDestroyOnLoad.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Runtime.RefreshTree(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            { Debug.LogError($"AddComponent: '{type}' is not a component type that can be added."); return null; }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWithRect();
                return type.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Runtime.RefreshComponent(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) => m_Components.Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.GetComponents(type)).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Walk(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        // This object and its descendants, depth first; inactive branches skipped unless asked for.
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var ch in m_Transform.m_Children.ToArray())
                foreach (var g in ch.gameObject.Walk(includeInactive)) yield return g;
        }

        /// <summary>An active object by name, or by path ("A/B/C"; a leading '/' anchors it at a root).</summary>
        public static GameObject Find(string name) => Runtime.Find(name);
    }

    public class MissingReferenceException : Exception { public MissingReferenceException(string m) : base(m) { } }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true, m_Awoken, m_EnabledState, m_Started;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Runtime.RefreshComponent(this); }
        }
        public bool isActiveAndEnabled => m_EnabledState;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.m_Root == routine);
        public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        /// <summary>
        /// An out-of-range index throws the list's ArgumentOutOfRangeException in this stub, while
        /// Unity throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

        /// <summary>Child by name or path ("a/b"); inactive children are found too; "" is this transform.</summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException(nameof(n));
            var t = this;
            if (n.Length == 0) return t;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children) if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) { Debug.LogError("A transform cannot be its own parent."); return; }
            if (p != null && p.IsChildOf(this)) { Debug.LogError("A transform cannot be parented under its own child."); return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Runtime.RefreshTree(gameObject);
        }
        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        internal void SetParentRaw(Transform p)
        {
            if (m_Parent == p && (p != null || gameObject.m_IsRoot)) return;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else Runtime.RemoveRoot(gameObject);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this); else Runtime.AddRoot(gameObject);
        }

        List<Transform> Siblings => m_Parent != null ? m_Parent.m_Children : Runtime.s_Roots;
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            var s = Siblings; s.Remove(this);
            s.Insert(Mathf.Clamp(index, 0, s.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : (m_Parent.rotation * m_LocalRotation).normalized;
            set => m_LocalRotation = m_Parent == null ? value.normalized : (Quaternion.Inverse(m_Parent.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        // AddComponent<RectTransform>() turns a plain Transform into a RectTransform, as Unity does.
        internal void ReplaceWithRect()
        {
            var go = gameObject;
            var rt = new RectTransform { m_GameObject = go, m_Parent = m_Parent, m_Children = m_Children, m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
            foreach (var c in m_Children) c.m_Parent = rt;
            go.m_Components[0] = rt; go.m_Transform = rt;
            m_Destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f), m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal RectTransform() { }
        /// <summary>The rect size (anchors are kept but do not stretch anything here).</summary>
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        /// <summary>
        /// anchoredPosition is just the local x and y in this stub, unlike Unity, where it is
        /// measured from the reference point the anchors mark inside the parent rect.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Rect rect => new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);
        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0); corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0); corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }
        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}
