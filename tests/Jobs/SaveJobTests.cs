// Save and restore: what the player earned and built survives a quit and a new start,
// and the time away is the server's offline seconds, added to the game clock.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Jobs;

public class SaveJobTests
{
    // Every building on the map with each piece of furniture and its level.
    static string[] MapRecord()
    {
        CGameMapManager.GetInstance().GetAllBuildingFurnituer(out List<ConstructData> buildings);
        return buildings.SelectMany(b => b.WidgetDataMap.Select(w => $"{b.nCstId}/{w.Key}:{w.Value}")).OrderBy(s => s).ToArray();
    }

    static int Minutes(string hhmm) => (int)TimeSpan.Parse(hhmm).TotalMinutes;

    [Fact]
    public void CoinsDiamondsTasksBuildingsTimeAndDoubleIncome_SurviveARestart()
    {
        string folder = PlayerSteps.NewPlayerPastGuide();
        CLocalPlayerData player = GameRun.Player;
        PlayerSteps.UpgradeBedAndClaim();
        // Build the training room (task 2) and claim its diamonds.
        Assert.True(EngineHost.Tap("BuildingRoot/4/EffectLock"));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("BuildConfirm(Clone)/ImageBG/BtnBuild"));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("MainUI(Clone)/Bottom/Left/Task_Shortcut"));
        PlayerSteps.OpenDoubleIncome();
        Assert.True(EngineHost.Click(PlayerSteps.AdButton));

        long coins = player.PlayerCoin;
        Assert.Equal(5u, player.PlayerDiamond);
        List<ushort> tasks = player.TaskIdList.ToList();
        Assert.Equal(new ushort[] { 3, 4, 5 }, tasks);
        string[] map = MapRecord();
        Assert.Contains(map, f => f.StartsWith("1/") && f.EndsWith(":2"));
        Assert.Contains(map, f => f.StartsWith("4/"));
        int clock = Minutes(GameRun.Text("MainUI(Clone)/Top/Left/Image/Text"));

        JobDriver.Relaunch(folder, TimeSpan.FromSeconds(90));
        player = GameRun.Player;
        Assert.InRange(player.OfflineTime, 90, 92);
        Assert.NotNull(EngineHost.Find("PromptUI/OffLineMoney(Clone)"));
        Assert.Null(EngineHost.Find(PlayerSteps.GuideMask));
        Assert.Equal((coins, 5u), (player.PlayerCoin, player.PlayerDiamond));
        Assert.Equal(tasks, player.TaskIdList);
        Assert.Equal(map, MapRecord());
        Assert.NotNull(EngineHost.Find("BuildingRoot/4/Building_Training(Clone)"));
        Assert.Null(EngineHost.Find("BuildingRoot/4/EffectLock/BuildLock"));
        Assert.NotNull(EngineHost.Find("BuildingRoot/5/EffectLock/BuildLock"));
        // The clock: where it stood, plus a game minute each 10 s away (9), plus the boot's few seconds.
        Assert.InRange(Minutes(GameRun.Text("MainUI(Clone)/Top/Left/Image/Text")) - clock, 9, 10);

        // Double income: the time left of the ad's half hour, and the ad count.
        Assert.Equal(2, player.PlayerCoinMagnification);
        Assert.InRange(TimeSpan.Parse(GameRun.Text("MainUI(Clone)/Bottom/Right/Image/Text")).TotalSeconds, 1780, 1800);
        Assert.True(EngineHost.Click("OffLineMoney(Clone)/Button_continue"));
        PlayerSteps.OpenDoubleIncome();
        Assert.Equal("1/5", GameRun.Text(PlayerSteps.AdCount));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void AServerMapRecordWithNoTasks_StartsWithTheMapsFirstTasks()
    {
        string folder = GameRun.NewSaveFolder();
        var server = new GameServer.ServerStub(folder);
        server.Login();
        // Map 1, no tasks, no buildings.
        var record = new USocket.Messages.UMessage();
        record.WriteByte(1);
        record.WriteByte(0);
        record.WriteByte(0);
        server.SaveMap(record);

        GameRun.Boot(folder);
        Assert.Equal(new ushort[] { 1, 2, 3 }, GameRun.Player.TaskIdList);
        Assert.NotNull(EngineHost.Find(PlayerSteps.Dormitory));
        Assert.Empty(GameRun.Errors);
    }
}
