// The tutorial guide: each step of the guide table waits for its touch on its own target,
// which lies on top, and only the guide's end saves the guide state, the map and the player.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Jobs;

public class GuideJobTests
{
    [Fact]
    public void EachStepWaitsForATouchOnItsTarget_AndTheEndSavesGuideMapAndPlayer()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        uint id = GameRun.Player.PlayerID;
        string[] saves = { id + "GuideState", id + "=1", id + "Taks1", id + "PlayerCoin" };
        const string mask = PlayerSteps.GuideMask;

        // Dialog step: the table's line, until it is clicked.
        EngineHost.Wait(10);
        Assert.Equal("Welcome chief! Tap to go on.", GameRun.Text(mask + "/TextDialog/Text"));
        Assert.Null(EngineHost.Find(mask + "/Finger/Up"));
        Assert.True(EngineHost.Tap(mask));

        // Building step: the camera centres the dormitory, the finger points, the tap opens its panel.
        EngineHost.Wait(10);
        Assert.Null(EngineHost.Find(mask + "/TextDialog"));
        Assert.NotNull(EngineHost.Find(mask + "/Finger/Up"));
        Assert.Equal(GameRun.Node("BuildingRoot/1").transform.position.x, GameMain.MainCamera.position.x, 3);
        Assert.Null(EngineHost.Find("BuildingPop(Clone)"));
        Assert.True(EngineHost.Tap(PlayerSteps.Dormitory));
        Assert.NotNull(EngineHost.Find("BuildingPop(Clone)"));

        // The panel's close, over the HUD: the touch closes the panel.
        EngineHost.Wait(10);
        Assert.True(EngineHost.Tap("BuildingPop(Clone)/Bg_Close"));
        EngineHost.Wait(1);
        Assert.Null(EngineHost.Find("BuildingPop(Clone)"));

        // UI step: the task button; nothing is saved before it.
        EngineHost.Wait(10);
        Assert.NotNull(EngineHost.Find(mask));
        Assert.All(saves, key => Assert.False(StateStorage.HasKey(key), key));
        Assert.True(EngineHost.Tap(PlayerSteps.TaskButton));
        EngineHost.Wait(1);
        Assert.NotNull(EngineHost.Find("TaskPop(Clone)"));
        Assert.Null(EngineHost.Find(mask));
        Assert.All(saves, key => Assert.True(StateStorage.HasKey(key), key));
        Assert.Equal(GameRun.Player.TaskIdList, StateStorage.LoadData<List<ushort>>(id + "Taks1"));
        Assert.Equal(GameRun.Player.PlayerCoin, StateStorage.LoadData<long>(id + "PlayerCoin"));
        Assert.Empty(GameRun.Errors);
    }
}
