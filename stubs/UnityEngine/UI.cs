// Stand-in for Unity's engine API (UI, events, event system): a plain stand-in, not an engine.
// Every canvas is treated as a screen-space overlay: a root canvas covers the screen (its centre
// at (width/2, height/2), its size the screen size), so a UI node's world position is in screen
// pixels. The EventSystem raycasts graphics by their rects and turns Input touches into pointer
// events (down, up, click, enter, exit, drag) as Unity's touch input does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's UI: a graphic marks itself dirty, and Graphic.RebuildDirty turns it into a
    /// vertex list after its mesh modifiers run. Selection, pointer and toggle-group state live on
    /// EventSystem, PointerEventData and ToggleGroup. Selectable reacts to the pointer events that
    /// the EventSystem sends by writing a tint to the CanvasRenderer, which this stub only stores.
    /// Raycasts here always pass a null camera.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; for (var t = transform.parent; t != null; t = t.parent) { var p = t.GetComponent<Canvas>(); if (p != null) c = p; } return c; } }
        void Awake() => Place();
        void OnEnable() => Place();
        void Place()
        {
            if (!isRootCanvas || renderMode == RenderMode.WorldSpace || !(transform is RectTransform rt)) return;
            rt.rotation = Quaternion.identity; rt.localScale = Vector3.one;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    /// <summary>Holds the tint that Selectable transitions and cross-fades set.</summary>
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        /// <summary>
        /// Only stored in this stub, unlike Unity's CanvasRenderer, which stops drawing the
        /// element's geometry while cull is set.
        /// </summary>
        public bool cull { get; set; }
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public float GetAlpha() => m_Color.a;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos) => cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = ScreenPointToRay(cam, screenPoint);
            var n = rect.rotation * Vector3.back;
            float den = Vector3.Dot(ray.direction, n);
            if (Math.Abs(den) < 1e-8f) return false;
            float d = Vector3.Dot(rect.position - ray.origin, n) / den;
            worldPoint = ray.GetPoint(d);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var w)) return false;
            localPoint = rect.InverseTransformPoint(w);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var p) && rect.rect.Contains(p);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>Runtime listeners only; Invoke calls the listeners present when it starts.</summary>
    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_Calls = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
        protected void Remove(Delegate d) => m_Calls.RemoveAll(c => c.Equals(d));
        protected Delegate[] Calls => m_Calls.ToArray();
        public void RemoveAllListeners() => m_Calls.Clear();
        public int GetPersistentEventCount() => 0;
    }
    [Serializable] public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction c in Calls) c(); }
    }
    [Serializable] public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> c in Calls) c(a); }
    }
    [Serializable] public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) { foreach (UnityAction<T0, T1> c in Calls) c(a, b); }
    }
    [Serializable] public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c2) { foreach (UnityAction<T0, T1, T2> c in Calls) c(a, b, c2); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual void Reset() => m_Used = false;
        public virtual void Use() => m_Used = true;
        public virtual bool used => m_Used;
    }
    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 moveVector { get; set; }
        public MoveDirection moveDir { get; set; }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        GameObject m_PointerPress;
        public GameObject pointerEnter { get; set; }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerPress { get => m_PointerPress; set { if (m_PointerPress == value) return; lastPress = m_PointerPress; m_PointerPress = value; } }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public List<GameObject> hovered = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public bool dragging { get; set; }
        public InputButton button { get; set; }
        /// <summary>
        /// Both cameras are always null in this stub. Unity returns the event camera of the
        /// raycaster module of the current or press raycast, which is null only for overlay
        /// canvases.
        /// </summary>
        public Camera enterEventCamera => null;
        public Camera pressEventCamera => null;
        public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public BaseRaycaster module;
        public float distance, index;
        public int depth, sortingLayer, sortingOrder;
        public Vector3 worldPosition, worldNormal;
        public Vector2 screenPosition;
        /// <summary>
        /// Only the game object is checked here. Unity also requires a non-null module.
        /// </summary>
        public bool isValid => gameObject != null;
        public void Clear() => this = default;
        public override string ToString() => $"Name: {gameObject}, depth: {depth}";
    }

    public abstract class BaseRaycaster : UIBehaviour { }
    public abstract class BaseInputModule : UIBehaviour { }
    /// <summary>Touch input is processed by the EventSystem itself; this component only marks the set-up.</summary>
    public class StandaloneInputModule : BaseInputModule { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static T ValidateEventData<T>(BaseEventData data) where T : class =>
            data as T ?? throw new ArgumentException($"Invalid type: {data?.GetType()} passed to event expecting {typeof(T)}");
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, d) => h.OnInitializePotentialDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go == null || !go.activeInHierarchy ? Enumerable.Empty<T>() :
            go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>();
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var hs = Handlers<T>(target).ToList();
            foreach (var h in hs)
                try { functor(h, eventData); } catch (Exception e) { Debug.LogException(e); }
            return hs.Count > 0;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Any();
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            return null;
        }
    }

    public class EventSystem : UIBehaviour
    {
        internal static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        public static EventSystem current
        {
            get => s_Systems.Count > 0 ? s_Systems[0] : null;
            set { if (value == null) { s_Systems.Clear(); return; } s_Systems.Remove(value); s_Systems.Insert(0, value); }
        }
        readonly Dictionary<int, PointerEventData> m_Pointers = new Dictionary<int, PointerEventData>();
        GameObject m_Selected;
        bool m_SelectionGuard;
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject => m_Selected;
        public int pixelDragThreshold { get; set; } = 10;
        public bool sendNavigationEvents { get; set; } = true;
        public bool alreadySelecting => m_SelectionGuard;

        protected override void OnEnable() { base.OnEnable(); if (!s_Systems.Contains(this)) s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); m_Pointers.Clear(); base.OnDisable(); }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            m_SelectionGuard = true;
            if (selected != m_Selected)
            {
                ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
                m_Selected = selected;
                ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
            }
            m_SelectionGuard = false;
        }

        /// <summary>Active, enabled graphics with raycastTarget under the point, topmost (drawn last) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic g, int order, int index, BaseRaycaster module)>();
            int index = 0;
            foreach (var root in Runtime.s_Roots.ToArray())
                foreach (var go in root.gameObject.Walk(false))
                    foreach (var g in go.GetComponents<Graphic>())
                    {
                        index++;
                        if (!g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null) continue;
                        var canvas = g.GetComponentInParent<Canvas>();
                        if (canvas == null || !canvas.isActiveAndEnabled) continue;
                        var ray = canvas.GetComponent<BaseRaycaster>();
                        if (ray != null && !ray.isActiveAndEnabled) continue;
                        if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position) || !g.Raycast(eventData.position, null)) continue;
                        hits.Add((g, canvas.rootCanvas.sortingOrder, index, ray));
                    }
            int i = 0;
            foreach (var h in hits.OrderByDescending(h => h.order).ThenByDescending(h => h.index))
                raycastResults.Add(new RaycastResult
                {
                    gameObject = h.g.gameObject, module = h.module, index = i++, depth = h.index, sortingOrder = h.order,
                    screenPosition = eventData.position, worldPosition = new Vector3(eventData.position.x, eventData.position.y, h.g.transform.position.z),
                });
        }


        // Unity's touch input: each touch is a pointer with its finger id.
        protected virtual void Update()
        {
            if (current != this) return;
            // Only touches are read. Unlike Unity's StandaloneInputModule, no mouse pointer,
            // scroll, move, submit or cancel events are sent, and sendNavigationEvents is never
            // consulted.
            foreach (var t in Input.s_Touches)
            {
                bool pressed = t.phase == TouchPhase.Began, released = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                if (pressed || !m_Pointers.TryGetValue(t.fingerId, out var d))
                {
                    m_Pointers[t.fingerId] = d = new PointerEventData(this) { pointerId = t.fingerId, position = t.position };
                }
                d.delta = t.position - d.position;
                d.position = t.position;
                d.button = PointerEventData.InputButton.Left;
                var results = new List<RaycastResult>();
                RaycastAll(d, results);
                d.pointerCurrentRaycast = results.Count > 0 ? results[0] : default;
                var over = d.pointerCurrentRaycast.gameObject;
                if (pressed) Press(this, d, over);
                if (released) { Release(d, over); m_Pointers.Remove(t.fingerId); }
                else { EnterExit(d, over); Drag(d); }
            }
        }

        internal static void Press(EventSystem es, PointerEventData d, GameObject over)
        {
            d.eligibleForClick = true; d.delta = Vector2.zero; d.dragging = false; d.useDragThreshold = true;
            d.pressPosition = d.position; d.pointerPressRaycast = d.pointerCurrentRaycast;
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(over) != es.m_Selected) es.SetSelectedGameObject(null, d);
            if (d.pointerEnter != over) EnterExit(d, over);
            var pressed = ExecuteEvents.ExecuteHierarchy(over, d, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            float now = Time.unscaledTime;
            d.clickCount = pressed == d.lastPress && now - d.clickTime < 0.3f ? d.clickCount + 1 : 1;
            d.clickTime = now;
            d.pointerPress = pressed; d.rawPointerPress = over;
            d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            if (d.pointerDrag != null) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
        }
        internal static void Release(PointerEventData d, GameObject over)
        {
            ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (d.pointerPress != null && d.pointerPress == clickHandler && d.eligibleForClick) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
            else if (d.pointerDrag != null && d.dragging) ExecuteEvents.ExecuteHierarchy(over, d, ExecuteEvents.dropHandler);
            d.eligibleForClick = false; d.pointerPress = null; d.rawPointerPress = null;
            if (d.pointerDrag != null && d.dragging) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
            d.dragging = false; d.pointerDrag = null;
            ExecuteEvents.ExecuteHierarchy(d.pointerEnter, d, ExecuteEvents.pointerExitHandler);
            d.pointerEnter = null; d.hovered.Clear();
        }
        void Drag(PointerEventData d)
        {
            if (!d.IsPointerMoving() || d.pointerDrag == null) return;
            if (!d.dragging && (!d.useDragThreshold || (d.pressPosition - d.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler);
                d.dragging = true;
            }
            if (!d.dragging) return;
            if (d.pointerPress != d.pointerDrag)
            {
                ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
                d.eligibleForClick = false; d.pointerPress = null; d.rawPointerPress = null;
            }
            ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
        }
        internal static void EnterExit(PointerEventData d, GameObject newEnter)
        {
            if (newEnter == null || d.pointerEnter == null)
            {
                foreach (var h in d.hovered.ToArray()) ExecuteEvents.Execute(h, d, ExecuteEvents.pointerExitHandler);
                d.hovered.Clear();
                if (newEnter == null) { d.pointerEnter = null; return; }
            }
            if (d.pointerEnter == newEnter) return;
            Transform common = null;
            for (var a = d.pointerEnter != null ? d.pointerEnter.transform : null; a != null && common == null; a = a.parent)
                if (newEnter.transform.IsChildOf(a)) common = a;
            for (var t = d.pointerEnter != null ? d.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            { ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerExitHandler); d.hovered.Remove(t.gameObject); }
            d.pointerEnter = newEnter;
            for (var t = newEnter.transform; t != null && t != common; t = t.parent)
            { ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerEnterHandler); d.hovered.Add(t.gameObject); }
        }
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier { void ModifyMesh(VertexHelper verts); }

    public struct UIVertex
    {
        public Vector3 position, normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0, uv1, uv2, uv3;
    }

    /// <summary>A real list of vertices and triangle indices.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();
        public int currentVertCount => m_Verts.Count;
        public int currentIndexCount => m_Indices.Count;
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => m_Verts[i] = vertex;
        public void AddVert(UIVertex v) => m_Verts.Add(v);
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0) =>
            AddVert(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) });
        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent) =>
            AddVert(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int s = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++) m_Indices.Add(s + i);
        }
        /// <summary>The triangle list: one vertex per index.</summary>
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(m_Indices.Select(i => m_Verts[i])); }
        public void Dispose() => Clear();
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        internal static readonly HashSet<Graphic> s_Dirty = new HashSet<Graphic>();
        static Material s_DefaultMaterial;
        [SerializeField] protected Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        readonly List<UIVertex> m_Mesh = new List<UIVertex>();

        public static Material defaultGraphicMaterial => s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" });
        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set { m_Material = value; SetMaterialDirty(); } }
        public virtual Material materialForRendering => material;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>The vertices of the last rebuild (the frame's canvas update, after mesh modifiers).</summary>
        public IReadOnlyList<UIVertex> MeshVertices => m_Mesh;

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        public virtual void SetVerticesDirty() { if (IsActive()) s_Dirty.Add(this); }
        /// <summary>
        /// Empty in this stub, as is SetLayoutDirty below, so material and layout changes queue no
        /// rebuild. Unity queues the graphic for a material or layout rebuild.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetLayoutDirty() { }
        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable() { s_Dirty.Remove(this); base.OnDisable(); }

        public Rect GetPixelAdjustedRect() => rectTransform != null ? rectTransform.rect : default;
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect(); Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2); vh.AddTriangle(2, 3, 0);
        }
        internal void Rebuild()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var m in GetComponents<IMeshModifier>())
                if (!(m is Behaviour b) || b.isActiveAndEnabled) m.ModifyMesh(vh);
            m_Mesh.Clear();
            for (int i = 0; i < vh.currentVertCount; i++) { var v = new UIVertex(); vh.PopulateUIVertex(ref v, i); m_Mesh.Add(v); }
        }
        internal static void RebuildDirty()
        {
            var dirty = s_Dirty.ToArray(); s_Dirty.Clear();
            foreach (var g in dirty)
                if (g != null && g.isActiveAndEnabled)
                    try { g.Rebuild(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Sets the canvas renderer's tint at once (no fade).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            if (!useAlpha) targetColor.a = canvasRenderer.GetAlpha();
            canvasRenderer.SetColor(targetColor);
        }
        /// <summary>
        /// Sets the alpha at once and ignores duration and ignoreTimeScale, unlike Unity, which
        /// fades the alpha over the duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);

        /// <summary>Unity's filter walk: ICanvasRaycastFilter components (CanvasGroup among them) up the hierarchy.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var c in t.gameObject.GetComponents<Component>())
                {
                    if (c is Canvas cv && cv.overrideSorting) stop = true;
                    if (!(c is ICanvasRaycastFilter filter) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                    if (c is CanvasGroup group)
                    {
                        if (ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stop) break;
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Type type { get => m_Type; set { m_Type = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get => m_FillMethod; set { m_FillMethod = value; SetVerticesDirty(); } }
        /// <summary>Clamped to 0..1.</summary>
        public float fillAmount { get => m_FillAmount; set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        // A horizontal or vertical fill shortens the quad from its left or bottom edge.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            base.OnPopulateMesh(vh);
            // Sliced, tiled and radial fills keep the full quad here, and no sprite UVs are used.
            // Unity's Image builds those meshes from the sprite.
            if (m_Type != Type.Filled || m_FillMethod > FillMethod.Vertical) return;
            var r = GetPixelAdjustedRect();
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                var v = new UIVertex(); vh.PopulateUIVertex(ref v, i);
                if (m_FillMethod == FillMethod.Horizontal) v.position.x = Mathf.Min(v.position.x, r.xMin + r.width * m_FillAmount);
                else v.position.y = Mathf.Min(v.position.y, r.yMin + r.height * m_FillAmount);
                vh.SetUIVertex(v, i);
            }
        }
    }

    /// <summary>
    /// There is no OnPopulateMesh override, so a Text builds the same single rectangle as any
    /// Graphic, whereas Unity builds one quad per glyph from the font.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get => m_Text; set { var v = value ?? ""; if (m_Text == v) return; m_Text = v; SetVerticesDirty(); } }
        public int fontSize { get => m_FontSize; set { m_FontSize = value; SetVerticesDirty(); } }
    }

    /// <summary>
    /// Empty here: hits come from EventSystem.RaycastAll walking every graphic. In Unity, each
    /// GraphicRaycaster raycasts the graphics of its own canvas.
    /// </summary>
    public class GraphicRaycaster : BaseRaycaster { }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255), pressedColor = new Color32(200, 200, 200, 255),
            selectedColor = new Color32(245, 245, 245, 255), disabledColor = new Color32(200, 200, 200, 128), colorMultiplier = 1f, fadeDuration = 0.1f,
        };
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }
        protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Selected = 3, Disabled = 4 }
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] Graphic m_TargetGraphic;
        [SerializeField] bool m_Interactable = true;
        bool isPointerInside, isPointerDown, hasSelection;

        public Transition transition { get => m_Transition; set { m_Transition = value; OnSetProperty(); } }
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; OnSetProperty(); } }
        public Graphic targetGraphic { get => m_TargetGraphic; set { m_TargetGraphic = value; OnSetProperty(); } }
        public Image image { get => m_TargetGraphic as Image; set => targetGraphic = value; }
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }
        /// <summary>Its own flag and every CanvasGroup above it (up to one with ignoreParentGroups).</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }
        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed : hasSelection ? SelectionState.Selected
            : isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        protected override void Awake() { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); }
        protected override void OnEnable() { base.OnEnable(); isPointerDown = false; DoStateTransition(currentSelectionState, true); }
        protected override void OnDisable() { InstantClearState(); base.OnDisable(); }
        void OnSetProperty() { if (isActiveAndEnabled) DoStateTransition(currentSelectionState, false); }
        protected virtual void InstantClearState()
        {
            isPointerInside = isPointerDown = hasSelection = false;
            if (m_Transition == Transition.ColorTint) StartColorTween(Color.white, true);
        }
        void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive() || !IsInteractable()) return;
            DoStateTransition(currentSelectionState, false);
        }
        /// <summary>Applies the colour block's colour for the state to the target graphic's tint.</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // Only ColorTint acts. SpriteSwap and Animation do nothing here, while Unity swaps the
            // sprite or sets the animator trigger.
            if (!gameObject.activeInHierarchy || m_Transition != Transition.ColorTint) return;
            Color tint;
            switch (state)
            {
                case SelectionState.Highlighted: tint = m_Colors.highlightedColor; break;
                case SelectionState.Pressed: tint = m_Colors.pressedColor; break;
                case SelectionState.Selected: tint = m_Colors.selectedColor; break;
                case SelectionState.Disabled: tint = m_Colors.disabledColor; break;
                default: tint = m_Colors.normalColor; break;
            }
            StartColorTween(tint * m_Colors.colorMultiplier, instant);
        }
        void StartColorTween(Color target, bool instant)
        {
            if (m_TargetGraphic == null) return;
            m_TargetGraphic.CrossFadeColor(target, instant ? 0f : m_Colors.fadeDuration, true, true);
        }
        /// <summary>
        /// Empty here. Unity moves the selection to the neighbouring Selectable chosen by its
        /// navigation settings.
        /// </summary>
        public virtual void OnMove(AxisEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; EvaluateAndTransitionToSelectionState(); }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; EvaluateAndTransitionToSelectionState(); }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; EvaluateAndTransitionToSelectionState(); }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; EvaluateAndTransitionToSelectionState(); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ToggleTransition { None = 0, Fade = 1 }
        [Serializable] public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public ToggleGroup group { get => m_Group; set { SetToggleGroup(value, true); PlayEffect(true); } }
        /// <summary>Setting a new value fires onValueChanged (a group may keep it on).</summary>
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        protected override void OnEnable() { base.OnEnable(); SetToggleGroup(m_Group, false); PlayEffect(true); }
        protected override void OnDisable() { SetToggleGroup(null, false); base.OnDisable(); }
        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            if (setMemberValue) m_Group = newGroup;
            if (newGroup != null && IsActive()) newGroup.RegisterToggle(this);
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }
        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            PlayEffect(toggleTransition == ToggleTransition.None);
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
        void PlayEffect(bool instant) { if (graphic != null) graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true); }
        void InternalToggle() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) InternalToggle(); }
        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }
        protected override void Start() { EnsureValidState(); base.Start(); }
        protected override void OnEnable() { EnsureValidState(); base.OnEnable(); }
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            if (toggle == null || !m_Toggles.Contains(toggle)) throw new ArgumentException($"Toggle {toggle} is not part of ToggleGroup {this}");
            foreach (var t in m_Toggles.ToArray())
                if (t != toggle) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public void UnregisterToggle(Toggle toggle) => m_Toggles.Remove(toggle);
        public void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        public void EnsureValidState()
        {
            if (!m_AllowSwitchOff && !AnyTogglesOn() && m_Toggles.Count != 0) { m_Toggles[0].isOn = true; NotifyToggleOn(m_Toggles[0]); }
            var on = ActiveToggles().ToList();
            foreach (var t in on.Skip(1)) t.isOn = false;
        }
        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        [NonSerialized] Graphic m_Graphic;
        protected Graphic graphic => m_Graphic != null ? m_Graphic : (m_Graphic = GetComponent<Graphic>());
        protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
