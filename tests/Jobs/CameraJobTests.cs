// The camera: after the guide a drag pans the main camera within the map's CamBox and a
// pinch zooms it within GameConstant's limits; during the guide both are ignored.
using UnityEngine;
using Xunit;

namespace Jobs;

public class CameraJobTests
{
    [Fact]
    public void DragPansWithinTheMapBox_AndPinchZoomsWithinLimits_OnceTheGuideIsDone()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        Transform cam = GameMain.MainCamera;
        Camera lens = cam.GetComponent<Camera>();
        Assert.Equal((new Vector3(0, 45, -45), 10f), (cam.position, lens.orthographicSize));

        // The guide's building step: a drag and a pinch through its spotlight move nothing.
        Assert.True(EngineHost.Click(PlayerSteps.GuideMask));
        EngineHost.Wait(1.5f);
        Vector3 focused = cam.position;
        EngineHost.Drag(-60, 60);
        EngineHost.Pinch(300);
        Assert.Equal((focused, 10f), (cam.position, lens.orthographicSize));
        PlayerSteps.FinishGuideFromBuildingStep();

        // The view follows the finger: left and up moves the camera right and back.
        Vector3 start = cam.position;
        EngineHost.Drag(-30, 30);
        Assert.True(cam.position.x > start.x && cam.position.z < start.z, cam.position.ToString());
        Bounds box = GameRun.Node("BuildingRoot/CamBox").GetComponent<BoxCollider>().bounds;
        EngineHost.Drag(3000, 3000);
        Assert.Equal(new Vector3(box.min.x, 45, box.min.z), cam.position);
        EngineHost.Drag(-3000, -3000);
        Assert.Equal(new Vector3(box.max.x, 45, box.max.z), cam.position);

        // Fingers apart zoom in, together zoom out, each to its limit.
        GameConstant limits = GameConstant.GetInstance;
        EngineHost.Pinch(300);
        Assert.InRange(lens.orthographicSize, limits.FovMinValue + 0.1f, 9.9f);
        EngineHost.Pinch(300, 60);
        Assert.Equal(limits.FovMinValue, lens.orthographicSize);
        EngineHost.Pinch(-300, 100);
        Assert.Equal(limits.FovMaxValue, lens.orthographicSize);
        Assert.Empty(GameRun.Errors);
    }
}
