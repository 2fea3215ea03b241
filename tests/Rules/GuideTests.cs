// CircleGuide and RectGuide: the hole's centre and size on the mask material from the target,
// the extra scale shrunk back over scaleTime, and clicks through the hole.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives CircleGuide and RectGuide on a full-screen mask built by Mask, then reads the hole back
/// from the mask's material: _Center for its centre, _Slider for the circle's radius, and _SliderX
/// and _SliderY for the rectangle's extents. Each test calls Guide with a target and, optionally,
/// an extra scale and a scale time. It then steps the engine to watch that extra scale run out. For
/// the rectangle it also raycasts through the event system to see which node takes a click. Both
/// tests end by checking that GameRun logged no errors.
/// </summary>
public class GuideTests
{
    // A canvas with a target 60 x 80 at local (100, 50) under a full-screen mask; the UI camera
    // maps world to screen one to one, the main camera 192 pixels a unit about the centre.
    static (Canvas canvas, RectTransform target, T guide, Material material) Mask<T>() where T : GuideBase
    {
        Transform root = UiNodes.Canvas();
        var ui = new GameObject("UICamera").AddComponent<Camera>();
        ui.transform.position = new Vector3(540, 960, -10);
        ui.orthographicSize = 960;
        GameMain.UICamera = ui.transform;
        var main = new GameObject("MainCamera").AddComponent<Camera>();
        main.transform.position = new Vector3(0, 0, -10);
        GameMain.MainCamera = main.transform;
        GameObject target = UiNodes.Node("Target", root, 100, 50, 60, 80, typeof(Image));
        // The mask is added after the target, so it sits above it and takes raycasts first, which
        // is why Top names Mask until RaycastEnable is cleared.
        GameObject mask = UiNodes.Node("Mask", root, 0, 0, 1080, 1920, typeof(Image), typeof(T));
        var material = new Material(Shader.Find("UI/Guide"));
        mask.GetComponent<Image>().material = material;
        return (root.GetComponent<Canvas>(), (RectTransform)target.transform, mask.GetComponent<T>(), material);
    }

    [Fact]
    public void Circle_RadiusReachesTheCorners_AndShrinksFromTheExtraScale()
    {
        var (canvas, target, guide, material) = Mask<CircleGuide>();
        guide.Guide(canvas, target);
        Assert.Equal(new Vector4(100, 50, 0, 0), material.GetVector("_Center"));
        // The radius is half the target's diagonal, reaching its corners: half of 60 x 80 is 30 x
        // 40, and sqrt(30² + 40²) = 50.
        Assert.Equal(50f, material.GetFloat("_Slider"), 3);

        // An extra scale of 1 doubles the radius to 100 at once; over a scale time of 1 it falls
        // back, reaching the midpoint 75 after 15 steps and the base 50 after 35.
        guide.Guide(canvas, target, TranslateType.Direct, 1, 1, 1);
        Assert.Equal(100f, material.GetFloat("_Slider"), 3);
        EngineHost.Step(15);
        Assert.Equal(75f, material.GetFloat("_Slider"), 1);
        EngineHost.Step(20);
        Assert.Equal(50f, material.GetFloat("_Slider"), 3);

        // A scale under 1 is not applied.
        guide.Guide(canvas, target, TranslateType.Direct, 1, 0.5f, 1);
        Assert.Equal(50f, material.GetFloat("_Slider"), 3);

        // A 3D target: the collider's screen point, the target's size.
        var box = new GameObject("Building").AddComponent<BoxCollider>();
        box.transform.position = new Vector3(1, 0.5f, 0);
        // With a collider passed, the centre comes from the collider's screen point: (1, 0.5) at
        // 192 pixels a unit gives (192, 96), while the radius still comes from the target's 60 x
        // 80 and the zero scale adds nothing.
        guide.Guide(canvas, target, TranslateType.Direct, 1, 0, 0, box);
        Vector4 center = material.GetVector("_Center");
        Assert.Equal((192f, 96f), ((float)System.Math.Round(center.x, 2), (float)System.Math.Round(center.y, 2)));
        Assert.Equal(50f, material.GetFloat("_Slider"), 3);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Rect_ExtentsShrinkFromTheExtraScale_AndClicksPassThroughTheHole()
    {
        var (canvas, target, guide, material) = Mask<RectGuide>();
        // Extents are the target's size times 1 plus the extra scale, 60 x 80 from a scale of 1
        // here, shrinking over a scale time of 2: 30 steps are halfway at 45 x 60 and 70 steps end
        // at the base 30 x 40.
        guide.Guide(canvas, target, TranslateType.Direct, 1, 1, 2);
        Assert.Equal((60f, 80f), (material.GetFloat("_SliderX"), material.GetFloat("_SliderY")));
        EngineHost.Step(30);
        Assert.Equal(45f, material.GetFloat("_SliderX"), 1);
        Assert.Equal(60f, material.GetFloat("_SliderY"), 1);
        EngineHost.Step(40);
        Assert.Equal(30f, material.GetFloat("_SliderX"), 3);
        Assert.Equal(40f, material.GetFloat("_SliderY"), 3);
        Assert.Equal(new Vector3(100, 50, 0), guide.Center);

        var hits = new List<RaycastResult>();
        string Top(float x, float y)
        {
            EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }, hits);
            return hits.Count > 0 ? hits[0].gameObject.name : null;
        }
        // With the canvas centre at (540, 960), screen (640, 1010) is local (100, 50), the
        // target's centre; the mask still takes it while its raycasts are on.
        Assert.Equal("Mask", Top(640, 1010));
        guide.RaycastEnable = false;
        Assert.Equal("Target", Top(640, 1010));
        // (612, 1045) is local (72, 85), inside the target's span x 70..130, y 10..90, so it
        // passes the hole; (675, 1010) is local x 135, just right of it, so the mask takes it.
        Assert.Equal("Target", Top(612, 1045));
        Assert.Equal("Mask", Top(675, 1010));
        Assert.Equal("Mask", Top(300, 300));
        Assert.Empty(GameRun.Errors);
    }
}
