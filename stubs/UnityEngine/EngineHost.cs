// Stand-in for Unity's engine API (the host's side): a plain stand-in, not an engine. This class is
// not Unity's: it is what the host example and the tests call to play the engine's part (boot a
// scene, step frames, deliver clicks, taps, drags and pinches).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>The folder of the asset bundles and scenes; Application.streamingAssetsPath.</summary>
        public static string AssetsRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "assets");
        /// <summary>Application.persistentDataPath (PlayerPrefs.json lives there).</summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
        /// <summary>Simulated seconds per frame (unscaled).</summary>
        public static float FrameTime { get; set; } = 1f / 30f;
        public static int ScreenWidth { get; set; } = 1080;
        public static int ScreenHeight { get; set; } = 1920;
        public static NetworkReachability InternetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Set by Quit (and Application.Quit).</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>Messages of Debug.LogError, Debug.LogException and failed asserts since the last Reset
        /// (exceptions thrown by behaviours and coroutines are logged there, as Unity logs them).</summary>
        public static IReadOnlyList<string> Errors => Runtime.s_Errors;
        /// <summary>Every scene root (DontDestroyOnLoad ones included) but those hidden with
        /// HideFlags.HideInHierarchy (such as library runners), in order.</summary>
        public static IEnumerable<GameObject> Roots => Runtime.s_Roots.Select(t => t.gameObject).Where(g => (g.hideFlags & HideFlags.HideInHierarchy) == 0).ToArray();

        /// <summary>Forgets every object, scene, coroutine, touch, loaded bundle and record; time starts at 0;
        /// PlayerPrefs are read again from the file on next use. Settings above are kept.</summary>
        public static void Reset() { Runtime.Reset(); QuitRequested = false; }

        /// <summary>Adds an assembly whose components layouts may name.</summary>
        public static void RegisterAssembly(Assembly assembly) { if (!LayoutLoader.s_Assemblies.Contains(assembly)) LayoutLoader.s_Assemblies.Add(assembly); }

        /// <summary>Loads AssetsRoot/scene/NAME.layout as the active scene: Awake and OnEnable now, Start on the first frame.</summary>
        public static void LoadBootScene(string name)
        {
            if (!File.Exists(Runtime.ScenePath(name))) throw new FileNotFoundException("No scene layout", Runtime.ScenePath(name));
            Runtime.LoadScene(name, LoadSceneMode.Single);
        }

        /// <summary>Frames: time advances, then Start, Update, coroutines, LateUpdate, the canvas update,
        /// OnRenderImage of camera behaviours, end-of-frame coroutines, destroys, scene loading.</summary>
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Runtime.Step(); }

        /// <summary>Steps frames until that many (unscaled) seconds have passed.</summary>
        public static void Wait(float seconds)
        {
            var end = Time.s_Real + seconds;
            while (Time.s_Real < end - 1e-6) Runtime.Step();
        }

        /// <summary>An active object by name or path, as GameObject.Find; null if none.</summary>
        public static GameObject Find(string path) => GameObject.Find(path);

        /// <summary>"A/B/C" of an object, from its root.</summary>
        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (var t = go.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
            names.Reverse();
            return string.Join("/", names);
        }

        /// <summary>The screen point over an object: a UI node's rect centre, else the main camera's
        /// projection of its BoxCollider's centre (or of its position).</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            if (go.transform is RectTransform rt && go.GetComponentInParent<Canvas>() != null)
            {
                var c = new Vector3[4]; rt.GetWorldCorners(c);
                return (c[0] + c[2]) * 0.5f;
            }
            var col = go.GetComponent<BoxCollider>();
            var p = col != null ? col.bounds.center : go.transform.position;
            var cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(p) : Vector2.zero;
        }

        /// <summary>Pointer down, up and click on that object (handlers found up its hierarchy, as Unity
        /// does), with enter/exit for Selectable states; then one frame. False if it is not found or
        /// inactive, a CanvasGroup above it blocks raycasts, its Selectable is not interactable, or
        /// nothing up its hierarchy handles a pointer press or click.</summary>
        public static bool Click(string path)
        {
            var go = Find(path);
            if (go == null || !BlocksNothing(go)) return false;
            var handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) ?? ExecuteEvents.GetEventHandler<IPointerDownHandler>(go);
            if (handler == null) return false;
            foreach (var s in go.GetComponents<Selectable>().Concat(handler.GetComponents<Selectable>())) if (!s.IsInteractable()) return false;
            var es = EventSystem.current;
            var d = new PointerEventData(es) { position = ScreenPointOf(go), button = PointerEventData.InputButton.Left };
            d.pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = d.position };
            EventSystem.Press(es, d, go);
            EventSystem.Release(d, go);
            Step();
            return true;
        }
        static bool BlocksNothing(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        /// <summary>A one-finger touch on the screen point over the object (see ScreenPointOf): Began for
        /// one frame, Ended the next, then no touch. False if the object is not found.</summary>
        public static bool Tap(string path)
        {
            var go = Find(path);
            if (go == null) return false;
            var p = ScreenPointOf(go);
            Touches(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began }); Runtime.Step();
            Touches(new Touch { fingerId = 0, position = p, phase = TouchPhase.Ended }); Runtime.Step();
            Touches();
            return true;
        }

        /// <summary>A one-finger touch from the screen centre moving by (dx, dy) pixels over `frames`
        /// frames: Began, Moved (with deltaPosition) each frame, Ended; then no touch.</summary>
        public static void Drag(float dx, float dy, int frames = 10)
        {
            var p = new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
            var step = new Vector2(dx, dy) / Math.Max(1, frames);
            Touches(new Touch { position = p, phase = TouchPhase.Began }); Runtime.Step();
            for (int i = 0; i < frames; i++)
            {
                p += step;
                Touches(new Touch { position = p, deltaPosition = step, phase = TouchPhase.Moved }); Runtime.Step();
            }
            Touches(new Touch { position = p, phase = TouchPhase.Ended }); Runtime.Step();
            Touches();
        }

        /// <summary>Two touches 300 pixels apart about the screen centre moving apart (positive delta)
        /// or together (negative) by delta pixels in all over `frames` frames; then no touch.</summary>
        public static void Pinch(float delta, int frames = 10)
        {
            var c = new Vector2(ScreenWidth / 2f, ScreenHeight / 2f);
            float half = 150f, step = delta / 2f / Math.Max(1, frames);
            Touch T(int id, float x, float dx, TouchPhase ph) => new Touch { fingerId = id, position = new Vector2(x, c.y), deltaPosition = new Vector2(dx, 0f), phase = ph };
            Touches(T(0, c.x - half, 0f, TouchPhase.Began), T(1, c.x + half, 0f, TouchPhase.Began)); Runtime.Step();
            for (int i = 0; i < frames; i++)
            {
                half += step;
                Touches(T(0, c.x - half, -step, TouchPhase.Moved), T(1, c.x + half, step, TouchPhase.Moved)); Runtime.Step();
            }
            Touches(T(0, c.x - half, 0f, TouchPhase.Ended), T(1, c.x + half, 0f, TouchPhase.Ended)); Runtime.Step();
            Touches();
        }

        /// <summary>Sets Input's touches for the frames stepped from now on (none: no touch).</summary>
        public static void Touches(params Touch[] touches) => Input.s_Touches = touches ?? new Touch[0];

        /// <summary>OnApplicationPause(paused) on every active behaviour.</summary>
        public static void Pause(bool paused) => Runtime.Broadcast("OnApplicationPause", paused);

        /// <summary>OnApplicationQuit on every active behaviour; QuitRequested becomes true.</summary>
        public static void Quit() { QuitRequested = true; Runtime.Broadcast("OnApplicationQuit"); }
    }
}
