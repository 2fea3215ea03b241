// The map's rules in the running game: queueing at furniture (CBuildingBase), revenue and cost sums
// (CGameMapManager.CalculationGameRevenue, the buildings' percentages) and task
// checks (CGameMapManager.CheckGameTaskState, CPlayerController.CheckTaskState, GetNewTaskID).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static JobDriver;

namespace Jobs;

public class MapRuleTests
{
    const int Counter = 30100;
    const string Build = "BuildingPop(Clone)/Bg/BuildingContent/ObjInfo/btn_build/Button_build";
    const string Confirm = "BuildConfirm(Clone)/ImageBG/";

    static Dictionary<PropertyType_Enum, float> Rates => GameRun.Player.PlayerPropetyDictionary;

    [Fact]
    public void Queue_HoldsOnlyTheCrew_FillsFromTheFront_NoOneCutsIn_AndMovesUp()
    {
        GameRun.Boot(GameRun.NewSaveFolder());
        CBuildingBase canteen = Building(3);
        int Place(uint id) => canteen.GetFurnitureQueuingPlayerIDIndex(Counter, id);
        // The counter's three places, as the crew uses them at meal time (8-10h): each taken place holds
        // one firefighter.
        int busiest = 0;
        WaitFor(() =>
        {
            CPlayerManager.GetInstance().GetPlayer(RoleType_Enum.FiremanType, out List<CPlayerBase> crew);
            int taken = 3 - canteen.GetFurnitureQueuingPlayerIDCount(Counter);
            Assert.Equal(taken, crew.Count(f => Place(f.PlayerData.PlayerID) >= 0));
            busiest = Math.Max(busiest, taken);
            return Clock == "10:00";
        }, 120);
        Assert.True(busiest >= 2);

        // Past meal time the queue empties; then four more (IDs no one has) come in turn.
        Assert.True(WaitFor(() => canteen.GetFurnitureQueuingPlayerIDCount(Counter) == 3, 60));
        const uint A = 9001, B = 9002, C = 9003, D = 9004;
        Assert.True(canteen.AddFurnitureQueuing(Counter, A));
        Assert.True(canteen.AddFurnitureQueuing(Counter, B));
        Assert.True(canteen.AddFurnitureQueuing(Counter, C));
        Assert.Equal(new[] { 0, 1, 2 }, new[] { A, B, C }.Select(Place));
        Assert.False(canteen.AddFurnitureQueuing(Counter, D));
        // The front leaves: B may move up, C not yet, and a newcomer does not take the free front place.
        Assert.True(canteen.RemoveFurniturePlayerQueuing(Counter));
        Assert.True(canteen.IsMoveForwardFurnitureQueuing(Counter, B));
        Assert.False(canteen.IsMoveForwardFurnitureQueuing(Counter, C));
        Assert.False(canteen.AddFurnitureQueuing(Counter, D));
        Assert.True(canteen.MoveForwardFurnitureQueuing(Counter, B));
        Assert.True(canteen.MoveForwardFurnitureQueuing(Counter, C));
        Assert.False(canteen.MoveForwardFurnitureQueuing(Counter, B));
        Assert.True(canteen.AddFurnitureQueuing(Counter, D));
        Assert.Equal(new[] { 0, 1, 2 }, new[] { B, C, D }.Select(Place));
        // One leaves from the middle.
        Assert.True(canteen.RemoveFurniturePlayerQueuing(Counter, C));
        Assert.False(canteen.RemoveFurniturePlayerQueuing(Counter, C));
        Assert.Equal(-1, Place(C));
        Assert.True(canteen.IsMoveForwardFurnitureQueuing(Counter, D));
        // A table has no queue.
        Assert.False(canteen.AddFurnitureQueuing(30200, A));
        Assert.Equal(0, canteen.GetFurnitureQueuingPlayerIDCount(30200));
        canteen.RemoveFurniturePlayerQueuing(Counter, B);
        canteen.RemoveFurniturePlayerQueuing(Counter, D);
        EngineHost.Wait(10);
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Revenue_SumsFurnitureMoneyWithTheRates()
    {
        PlayerSteps.NewPlayerPastGuide();
        CGameMapManager map = CGameMapManager.GetInstance();
        // Beds 2 x 10, the truck 30, the counter and a table 10 each.
        Assert.Equal(new long[] { 20, 30, 20 }, new[] { 1, 2, 3 }.Select(id => Building(id).CalculationBuildingTotalMoney()));
        Assert.Equal(70, map.CalculationGameRevenue());
        Rates[PropertyType_Enum.DormitoryIncomeType] = 0.5f;
        Rates[PropertyType_Enum.RestaurantIncomeType] = 0.25f;
        Rates[PropertyType_Enum.GrossEarningsType] = 0.1f;
        Assert.Equal(20 * 16 / 10 + 30 * 11 / 10 + 20 * 135 / 100, map.CalculationGameRevenue());
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Costs_AddTheMapRateAndTheBuildingsUpgradePercentage()
    {
        PlayerSteps.NewPlayerPastGuide();
        CGameMapManager.GetInstance().CurMapData.CostRate = 0.25f;
        Rates[PropertyType_Enum.DormitoryUpgradeType] = -0.2f;
        Rates[PropertyType_Enum.RestaurantUpgradeType] = 0.5f;
        // A building: 600 and the map's 25%.
        Assert.True(EngineHost.Tap("BuildingRoot/4/EffectLock"));
        EngineHost.Wait(0.5f);
        Assert.Equal("750", GameRun.Text(Confirm + "BtnBuild/Image/NeedMoney"));
        Assert.True(EngineHost.Click("BuildConfirm(Clone)/BG"));
        EngineHost.Wait(0.5f);
        // Furniture: also the building type's percentage, rounded up; that is what is paid.
        Assert.True(EngineHost.Tap(PlayerSteps.Dormitory));
        EngineHost.Wait(1);
        Assert.Equal("315", GameRun.Text(Build + "/NeedMoney"));
        long coins = Coins;
        Assert.True(EngineHost.Click(Build));
        Assert.Equal(coins - 315, Coins);
        Assert.True(EngineHost.Click("BuildingPop(Clone)/Bg_Close"));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Tap("BuildingRoot/3/Building_Canteen(Clone)"));
        EngineHost.Wait(1);
        Assert.Equal("Food Counter", GameRun.Text("BuildingPop(Clone)/Bg/BuildingContent/ObjInfo/ObjName"));
        Assert.Equal("875", GameRun.Text(Build + "/NeedMoney"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Tasks_CountUpgradesAndUnlocks_DropUnknownIDs_AndTheChainSurvivesARestart()
    {
        string folder = PlayerSteps.NewPlayerPastGuide();
        CPlayerController Controller() => CPlayerController.GetInstance();
        int Progress(int id)
        {
            CGameDataMgr.Instance.TaskDataMgr.GetTaskData(id, out CTaskData task);
            CGameMapManager.GetInstance().CheckGameTaskState(task, out int count);
            return count;
        }
        // Upgrade tasks count furniture at the level in buildings of the type (task 4: beds at 1 or more),
        // unlock tasks the buildings of the type (task 5: dormitories).
        Assert.Equal(new[] { 0, 0, 0, 2, 1, 0 }, Enumerable.Range(1, 6).Select(Progress));
        GameRun.Player.ChangePlayerCoin(10000);
        foreach (int locked in new[] { 5, 4 })
        {
            Assert.True(EngineHost.Tap($"BuildingRoot/{locked}/EffectLock"));
            EngineHost.Wait(0.5f);
            Assert.True(EngineHost.Click(Confirm + "BtnBuild"));
            EngineHost.Wait(0.5f);
        }
        Assert.Equal(new[] { 0, 1, 0, 4, 2, 0 }, Enumerable.Range(1, 6).Select(Progress));
        Assert.Equal(new Dictionary<ushort, int> { [1] = 0, [2] = 1, [3] = 0 }, Controller().GameTaskDataDictionary);

        // A claimed task gives way to the next ID, kept across a restart; IDs past the table drop out.
        GameRun.Player.GetNewTaskID(1);
        GameRun.Player.GetNewTaskID(3);
        Assert.Equal(new ushort[] { 2, 4, 5 }, GameRun.Player.TaskIdList);
        Relaunch(folder, TimeSpan.Zero);
        Assert.Equal(new ushort[] { 2, 4, 5 }, GameRun.Player.TaskIdList);
        GameRun.Player.GetNewTaskID(2);
        GameRun.Player.GetNewTaskID(4);
        Assert.Equal(new ushort[] { 5, 6, 7 }, GameRun.Player.TaskIdList);
        Controller().CheckTaskState();
        Assert.Equal(new ushort[] { 5, 6 }, Controller().GameTaskDataDictionary.Keys);
        // Task 5 (two dormitories) is done: the shortcut offers its 10 diamonds.
        Assert.Equal("+10", GameRun.Text(Hud + "Bottom/Left/Task_Shortcut/TaskReward/Text_Reward"));
        Assert.Empty(GameRun.Errors);
    }
}
