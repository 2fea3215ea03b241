// Builds UI nodes for the UI part tests: a root canvas over the screen (its centre at
// 540,960) with an event system, and rect nodes placed in it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

static class UiNodes
{
    public static Transform Canvas()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        var root = new GameObject("Canvas", typeof(RectTransform));
        root.AddComponent<Canvas>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        return root.transform;
    }

    public static GameObject Node(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        var rt = (RectTransform)go.transform;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(width, height);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    /// <summary>A finger on the object: down for one frame, held still for `hold` frames, then up.</summary>
    public static void Touch(GameObject go, int hold)
    {
        Vector2 p = EngineHost.ScreenPointOf(go);
        EngineHost.Touches(new UnityEngine.Touch { position = p, phase = TouchPhase.Began });
        EngineHost.Step();
        EngineHost.Touches(new UnityEngine.Touch { position = p, phase = TouchPhase.Stationary });
        EngineHost.Step(hold);
        EngineHost.Touches(new UnityEngine.Touch { position = p, phase = TouchPhase.Ended });
        EngineHost.Step();
        EngineHost.Touches();
    }
}
