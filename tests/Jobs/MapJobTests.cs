// The map's jobs, each from the boot scene as the host starts it: start, game clock, daily
// schedule, talk bubbles and the fire truck call-out.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static JobDriver;

namespace Jobs;

public class MapJobTests
{
    [Fact]
    public void Start_LogsIn_BuildsTheMap_AndShowsTheHud()
    {
        string folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);

        // Login made the server's account; the tables gave map 1; the loading bar went with the switch.
        Assert.True(File.Exists(Path.Combine(folder, GameServer.ServerStub.AccountFileName)));
        Assert.NotEqual(0u, GameRun.Player.PlayerID);
        Assert.Equal("Map_1", SceneManager.GetActiveScene().name);
        Assert.Null(EngineHost.Find("Loading(Clone)"));
        // Default buildings stand; locked ones carry only their lock icon.
        GameRun.Node("BuildingRoot/1/Building_Dormitory(Clone)");
        GameRun.Node("BuildingRoot/2/Building_Garage(Clone)");
        GameRun.Node("BuildingRoot/3/Building_Canteen(Clone)");
        foreach (int locked in new[] { 4, 5 })
        {
            GameRun.Node($"BuildingRoot/{locked}/EffectLock/BuildLock");
            Assert.Equal(1, GameRun.Node($"BuildingRoot/{locked}").transform.childCount);
        }
        // The HUD: clock from 08:00, starting coins and diamonds, hourly income (beds 2x10, truck 30,
        // counter and table 10 each) and the first task in the shortcut.
        Assert.Equal("08:00", Clock);
        Assert.Equal("1.00K", GameRun.Text(Hud + "Top/Left/Money/Text_Money"));
        Assert.Equal("0", GameRun.Text(Hud + "Top/Left/Diamond/Text_Diamond"));
        Assert.Equal("70 /h", GameRun.Text(Hud + "Top/Left/Statistics/Text_Statistics"));
        Assert.Equal("Bed Lv2 0/1", GameRun.Text(Hud + "Bottom/Left/Task_Shortcut/TaskTarget"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Clock_AMinuteTenSeconds_PaysTheHourlyIncome_AndMovesTheLight()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        string start = Clock;
        EngineHost.Wait(100);
        int Minutes(string hhmm) => int.Parse(hhmm[..2]) * 60 + int.Parse(hhmm[3..]);
        Assert.InRange(Minutes(Clock) - Minutes(start), 9, 11);

        // The frame 09:00 comes pays the hour's 70.
        long before = 0;
        Assert.True(WaitFor(() =>
        {
            if (Clock == "09:00")
                return true;
            before = Coins;
            return false;
        }, 600));
        Assert.Equal(70, Coins - before);
        Assert.Equal("+ 70", GameRun.Text(Hud + "IncomePrompt/MoneyPerHours(Clone)/Image/Text"));
        // The light's curve runs 0.2 at midnight to 1 at noon.
        Assert.Equal(0.8f, GameRun.Node("Light").GetComponent<Light>().intensity, 3);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Schedule_SpawnsTheCrew_WhoQueueUseFurnitureAndEarn()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        // Two firefighters a bed (two beds), four for the truck; the counter's cook.
        Assert.True(WaitFor(() => CPlayerManager.GetInstance().GetPlayer(RoleType_Enum.FiremanType, out var f) && f.Count == 8, 10));
        Assert.True(CPlayerManager.GetInstance().GetPlayer(RoleType_Enum.WorkerType, out var staff));
        Assert.Single(staff);

        // Until 08:50: queueing at the counter, countdown bars, and money pop-ups that add up to the coins earned.
        CBuildingBase canteen = Building(3);
        bool queued = false, bar = false;
        var pops = new HashSet<Transform>();
        long earned = 0, before = Coins;
        WaitFor(() =>
        {
            queued |= canteen.GetFurnitureQueuingPlayerIDCount(30100) < 3;
            bar |= TopIcons("TimeIndicator(Clone)").Length > 0;
            foreach (Transform pop in TopIcons("Attribute_money(Clone)").Where(pops.Add))
                earned += long.Parse(pop.Find("MoneyIcon/Text").GetComponent<Text>().text.Substring(2));
            return Clock == "08:50";
        }, 600);
        Assert.True(queued);
        Assert.True(bar);
        Assert.NotEmpty(pops);
        Assert.Equal(Coins - before, earned);
        // The cook works at the counter's staff slot.
        canteen.GetFurniture(30100, out CFurniture counter);
        Assert.True(Vector3.Distance(staff[0].GetPlayerPostion(), counter.ParentRootTransform.Find("StaffSlot").position) < 0.01f);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void TalkBubble_OverAFirefighter_EachInterval()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        bool Talking() => TopIcons("Talk_head(Clone)").Length > 0;
        Assert.False(WaitFor(Talking, 25));
        Assert.True(WaitFor(Talking, 5));
        float shown = Time.realtimeSinceStartup;
        string[] tips = Enumerable.Range(3000, 5).Select(id => CGameDataMgr.Instance.TipsDataMgr.GetTipsData((uint)id).TipsText).ToArray();
        Assert.Contains(GameRun.Text(TopUI + "/Talk_head(Clone)/Text"), tips);
        // It stands over one of the firefighters, as the canvas sees them (a frame behind a walker).
        Vector3 bubble = TopIcons("Talk_head(Clone)")[0].localPosition;
        Canvas canvas = GameRun.Node("Canvas_AlwaysUI").GetComponent<Canvas>();
        CPlayerManager.GetInstance().GetPlayer(RoleType_Enum.FiremanType, out var crew);
        Assert.Contains(crew, f => Vector3.Distance(bubble,
            GameFunction.WorldToLocalPointInRectangle(f.GetPlayerPostion(), Camera.main, canvas, GameMain.UICamera.GetComponent<Camera>())) < 20);

        Assert.True(WaitFor(() => !Talking(), 3.5f));
        Assert.InRange(Time.realtimeSinceStartup - shown, 2.9f, 3.2f);
        Assert.True(WaitFor(Talking, 30));
        Assert.InRange(Time.realtimeSinceStartup - shown, 29.9f, 30.1f);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void FireTruck_FourBoard_DrivesARouteAndBack_AndIsPaid()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        Building(2).GetFurniture(40100, out CFurniture truck);
        Transform bay = truck.ParentRootTransform;
        // The countdown starts at 0: the first game minute with the crew at the truck calls it out.
        Assert.True(WaitFor(() => !truck.FurnitureObject.activeSelf, 150));
        Assert.Matches("^08:0", Clock);
        // The crew sits in the truck's four slots while a second truck drives the route.
        Assert.All(bay.Find("NpcSlot").Cast<Transform>(), slot => Assert.Equal(1, slot.childCount));
        Transform driving = bay.Cast<Transform>().Single(t => t.name == "Obj_FireTruck(Clone)" && t.gameObject != truck.FurnitureObject);

        float farthest = 0;
        long last = Coins;
        Assert.True(WaitFor(() =>
        {
            if (truck.FurnitureObject.activeSelf)
                return true;
            farthest = Mathf.Max(farthest, Vector3.Distance(driving.position, bay.position));
            last = Coins;
            return false;
        }, 60));
        Assert.True(farthest > 11, "the truck drove " + farthest);
        // Back in the bay: the garage's income (the truck's 30) with its pop-up; the crew goes back to the schedule.
        Assert.Equal(30, Coins - last);
        Assert.Contains(TopIcons("Attribute_money(Clone)"), pop => pop.Find("MoneyIcon/Text").GetComponent<Text>().text == "+ 30");
        EngineHost.Step();
        Assert.True(driving == null);
        Assert.True(WaitFor(() => bay.Find("NpcSlot").Cast<Transform>().All(slot => slot.childCount == 0), 5));
        Assert.Empty(GameRun.Errors);
    }
}
