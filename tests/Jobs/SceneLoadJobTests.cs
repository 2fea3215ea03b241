// Scene loading: the loading bar on the prompt layer fills over the frames the map scene
// loads, and goes once the map is active and built; a quit while it is up leaves a save that starts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Jobs;

public class SceneLoadJobTests
{
    [Fact]
    public void TheBarFillsWhileTheMapLoads_AndGoesWhenTheMapIsActive()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        EngineHost.LoadBootScene("Boot");
        var fills = new List<float>();
        while (EngineHost.Find("BuildingRoot") == null && fills.Count < 300)
        {
            EngineHost.Step();
            fills.Add(GameRun.Node("PromptUI/Loading(Clone)/ImageBG/Img_ProcessBar").GetComponent<Image>().fillAmount);
        }
        Assert.NotNull(EngineHost.Find("BuildingRoot"));
        Assert.True(fills.Zip(fills.Skip(1), (a, b) => a <= b).All(up => up), string.Join(" ", fills));
        Assert.True(fills[0] < 0.5f && fills.Distinct().Count() > 5, string.Join(" ", fills));
        Assert.Equal(1f, fills.Last());

        EngineHost.Step(2);
        Assert.Null(GameMain.PromptUIPointTransform.Find("Loading(Clone)"));
        Assert.NotNull(EngineHost.Find(PlayerSteps.Dormitory));
        Assert.NotNull(EngineHost.Find("MainUI(Clone)"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void AQuitWhileTheBarIsUp_TheNextStartReachesTheMap()
    {
        string folder = GameRun.NewSaveFolder();
        GameRun.Reset(folder);
        EngineHost.LoadBootScene("Boot");
        EngineHost.Wait(0.2f);
        Assert.NotNull(EngineHost.Find("PromptUI/Loading(Clone)"));
        EngineHost.Quit();

        GameRun.Boot(folder);
        Assert.NotNull(EngineHost.Find(PlayerSteps.Dormitory));
        Assert.NotNull(EngineHost.Find("MainUI(Clone)"));
        Assert.Empty(GameRun.Errors);
    }
}
