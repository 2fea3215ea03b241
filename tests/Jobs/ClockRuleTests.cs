// The game clock in the running game (CGameTimeManger): the start clock made of the saved time and
// the offline seconds, the schedule selection on each hour change, and the day's wrap at midnight.
using System;
using UnityEngine;
using Xunit;
using static JobDriver;

namespace Jobs;

public class ClockRuleTests
{
    static readonly TimeSpan NotAway = TimeSpan.FromSeconds(-5);

    [Fact]
    public void SavedClockPlusOfflineMinutes_HourlySchedule_AndMidnightWrapsTheDayAndTheLight()
    {
        string folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);
        // Saved at 19:55, not away.
        Relaunch(folder, NotAway, 1955);
        Assert.Equal(0, GameRun.Player.OfflineTime);
        Assert.Equal("19:55", Clock);
        // 19h: Meal (17-20) and Truck Check (8-20); the start pass counts as the first one.
        Assert.Equal(new[] { 3, 4 }, Schedule);
        Assert.True(CGameTimeManger.GameTimeManger.FirstScheduleLogicEvent);
        Assert.True(WaitFor(() => Clock == "20:00", 60));
        // 20h: only Rest (20-24), from a normal pass.
        Assert.Equal(new[] { 1 }, Schedule);
        Assert.False(CGameTimeManger.GameTimeManger.FirstScheduleLogicEvent);

        // Saved at 23:30, away 14650 s: a game minute each 10 s, 24 h 25 min on, wrapped to the day.
        Relaunch(folder, TimeSpan.FromSeconds(14650), 2330);
        Assert.InRange(GameRun.Player.OfflineTime, 14650, 14651);
        Assert.Equal("23:55", Clock);
        Assert.True(WaitFor(() => Clock == "00:00", 60));
        // 0h: Rest (0-8); an hour 24 would select nothing.
        Assert.Equal(new[] { 1 }, Schedule);
        // The light's hour starts again from 0 (the curve is 0.2 at 0h and 1 at 12h).
        Assert.True(WaitFor(() => Clock == "00:10", 110));
        Assert.Equal(0.2f + 0.8f * (10f / 60f) / 12f, GameRun.Node("Light").GetComponent<Light>().intensity, 3);
        Assert.Empty(GameRun.Errors);
    }
}
