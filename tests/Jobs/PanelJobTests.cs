// The panels' jobs, played by a player past the guide: the building panel, the build confirm,
// tasks, double income, random events and offline revenue.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static JobDriver;

namespace Jobs;

public class PanelJobTests
{
    const string Pop = "BuildingPop(Clone)/Bg/BuildingContent/";
    const string Build = Pop + "ObjInfo/btn_build/Button_build";
    const string Confirm = "BuildConfirm(Clone)/ImageBG/";
    const string Tasks = "TaskPop(Clone)/View/TaskView/Viewport/Content/";
    const string Shortcut = Hud + "Bottom/Left/Task_Shortcut";

    static bool Shown(string path) => EngineHost.Find(path) != null;

    [Fact]
    public void BuildingPanel_ListsFurniture_Upgrades_AndShortOfCoinsOpensACoinEvent()
    {
        PlayerSteps.NewPlayerPastGuide();
        Assert.True(EngineHost.Tap(PlayerSteps.Dormitory));
        EngineHost.Wait(1);
        Assert.Equal("Dormitory", GameRun.Text(Pop + "BuildInfo/Text_Name"));
        // Two beds built, a third bed and a locker to build; the first bed selected.
        string[] rows = Enumerable.Range(1, 6).Where(i => Shown(Pop + "BuildLayout/Viewport/Content/Obj" + i)).Select(i => "Obj" + i).ToArray();
        Assert.Equal(new[] { "Obj1", "Obj2", "Obj3", "Obj4" }, rows);
        Assert.Equal("Bed", GameRun.Text(Pop + "ObjInfo/ObjName"));
        Assert.Equal("升级", GameRun.Text(Build + "/Text"));
        Assert.Equal("300", GameRun.Text(Build + "/NeedMoney"));

        long coins = Coins;
        Assert.True(EngineHost.Click(Build));
        Assert.Equal(coins - 300, Coins);
        Assert.Equal("2", GameRun.Text(Pop + "BuildLayout/Viewport/Content/Obj1/Image_up/Text_Lev"));
        Assert.Equal("2.00K", GameRun.Text(Build + "/NeedMoney"));
        Building(1).GetFurniture(10100, out CFurniture bed);
        Assert.Equal(2, bed.CurLevel);
        // The bed's Lv1 (+10) is not counted twice: 70 + 15, as a relaunch computes it.
        Assert.Equal("85 /h", GameRun.Text(Hud + "Top/Left/Statistics/Text_Statistics"));

        // The locker costs 3000: nothing is built and the coin event offers an ad.
        Assert.True(EngineHost.Click(Pop + "BuildLayout/Viewport/Content/Obj4"));
        Assert.Equal("Locker", GameRun.Text(Pop + "ObjInfo/ObjName"));
        Assert.Equal("建造", GameRun.Text(Build + "/Text"));
        Assert.Equal("3.00K", GameRun.Text(Build + "/NeedMoney"));
        coins = Coins;
        EngineHost.Click(Build);
        Assert.Equal(coins, Coins);
        Building(1).GetFurniture(10200, out CFurniture locker);
        Assert.Equal(0, locker.CurLevel);
        Assert.Contains(GameRun.Text("EventPop(Clone)/View/Title/TitleName"), new[] { "Coin Gift", "Sponsor Gift" });
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void BuildConfirm_ShowsCostAndText_UnlocksWhenAffordable()
    {
        PlayerSteps.NewPlayerPastGuide();
        Assert.True(EngineHost.Tap("BuildingRoot/4/EffectLock"));
        EngineHost.Wait(0.5f);
        Assert.Equal("Training Room", GameRun.Text(Confirm + "Text_Title"));
        Assert.Equal("Firefighters train here to stay fit", GameRun.Text(Confirm + "Text_Info"));
        Assert.Equal("600", GameRun.Text(Confirm + "BtnBuild/Image/NeedMoney"));
        long coins = Coins;
        Assert.True(EngineHost.Click(Confirm + "BtnBuild"));
        Assert.Equal(coins - 600, Coins);
        EngineHost.Wait(0.5f);
        Assert.False(Shown("BuildConfirm(Clone)"));
        GameRun.Node("BuildingRoot/4/Building_Training(Clone)");
        Assert.False(Shown("BuildingRoot/4/EffectLock"));
        Assert.NotNull(Building(4));

        // Dormitory B costs 5000: its build button does nothing.
        Assert.True(EngineHost.Tap("BuildingRoot/5/EffectLock"));
        EngineHost.Wait(0.5f);
        Assert.Equal("5.00K", GameRun.Text(Confirm + "BtnBuild/Image/NeedMoney"));
        coins = Coins;
        EngineHost.Click(Confirm + "BtnBuild");
        Assert.Equal(coins, Coins);
        EngineHost.Wait(0.5f);
        Assert.True(Shown("BuildConfirm(Clone)"));
        Assert.Null(Building(5));
        GameRun.Node("BuildingRoot/5/EffectLock/BuildLock");
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void Tasks_PanelGo_Claim_AndTheShortcut()
    {
        PlayerSteps.NewPlayerPastGuide();
        Assert.True(EngineHost.Click(PlayerSteps.TaskButton));
        EngineHost.Wait(1);
        Assert.Equal(new[] { "Upgrade a bed to level 2", "Unlock the training room", "Upgrade the fire truck to level 2" },
            new[] { 1, 2, 3 }.Select(i => GameRun.Text(Tasks + "Task" + i + "/Text_Target")));
        Assert.Equal("0/1", GameRun.Text(Tasks + "Task1/Image_FinishRateBG/Text_FinsihNum"));
        Assert.False(Shown(Tasks + "Task1/Button_Reward"));

        // Go on the upgrade task: the dormitory's panel with a bed below level 2 (the unbuilt one) to
        // build, then to upgrade.
        Assert.True(EngineHost.Click(Tasks + "Task1/Button_Go"));
        EngineHost.Wait(1);
        Assert.False(Shown("TaskPop(Clone)"));
        Assert.Equal("Bed", GameRun.Text(Pop + "ObjInfo/ObjName"));
        Assert.Equal("建造", GameRun.Text(Build + "/Text"));
        Assert.True(EngineHost.Click(Build));
        Assert.Equal("Bed Lv2 0/1", GameRun.Text(Shortcut + "/TaskTarget"));
        Assert.True(EngineHost.Click(Build));
        Assert.True(EngineHost.Click("BuildingPop(Clone)/Bg_Close"));
        EngineHost.Wait(1);
        // The shortcut offers the reward; claiming it pays 200 and brings task 4.
        Assert.Equal("+200", GameRun.Text(Shortcut + "/TaskReward/Text_Reward"));
        long coins = Coins;
        Assert.True(EngineHost.Click(Shortcut));
        Assert.Equal(coins + 200, Coins);
        Assert.Equal(new ushort[] { 2, 3, 4 }, GameRun.Player.TaskIdList);
        // Task 4 (three beds) is done already: the shortcut offers its 400.
        Assert.Equal("+400", GameRun.Text(Shortcut + "/TaskReward/Text_Reward"));

        // Go on the unlock task: the camera moves to the lock and its confirm opens.
        Vector3 camera = GameMain.MainCamera.position;
        Assert.True(EngineHost.Click(PlayerSteps.TaskButton));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click(Tasks + "Task1/Button_Go"));
        EngineHost.Wait(1);
        Assert.NotEqual(camera, GameMain.MainCamera.position);
        Assert.Equal("Training Room", GameRun.Text(Confirm + "Text_Title"));
        Assert.True(EngineHost.Click(Confirm + "BtnBuild"));
        EngineHost.Wait(0.5f);
        // Claimed in the panel: 5 diamonds, task 5 comes.
        Assert.True(EngineHost.Click(PlayerSteps.TaskButton));
        EngineHost.Wait(1);
        Assert.Equal("1/1", GameRun.Text(Tasks + "Task1/Image_FinishRateBG/Text_FinsihNum"));
        Assert.True(EngineHost.Click(Tasks + "Task1/Button_Reward"));
        Assert.Equal(5u, GameRun.Player.PlayerDiamond);
        Assert.Equal(new ushort[] { 3, 4, 5 }, GameRun.Player.TaskIdList);
        Assert.Equal("Unlock the second dormitory", GameRun.Text(Tasks + "Task3/Text_Target"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void DoubleIncome_AdsAddTime_EveryFifthPaysDiamonds_TheHudCountsDown()
    {
        PlayerSteps.NewPlayerPastGuide();
        Assert.True(EngineHost.Click(Hud + "Bottom/Right/Btn_people"));
        EngineHost.Wait(0.5f);
        const string View = "Double_Income(Clone)/View/";
        Assert.Equal("0/5", GameRun.Text(View + "BGmID/Bgbottom/AdvRateBg /Text_TimeLast"));

        Assert.True(EngineHost.Click(View + "Button"));
        Assert.Equal("1/5", GameRun.Text(View + "BGmID/Bgbottom/AdvRateBg /Text_TimeLast"));
        Assert.Equal("00:30:00", GameRun.Text(View + "BGmID/BGtop/TimeRateBg/Text_TimeLast"));
        Assert.Equal("00:30:00", GameRun.Text(Hud + "Bottom/Right/Image/Text"));
        Assert.Equal("140 /h", GameRun.Text(Hud + "Top/Left/Statistics/Text_Statistics"));
        for (int ad = 2; ad <= 5; ad++)
        {
            EngineHost.Wait(0.1f);
            Assert.True(EngineHost.Click(View + "Button"));
        }
        // The fifth ad pays 10 diamonds and starts the count again; the time stops at 120 minutes.
        Assert.Equal(10u, GameRun.Player.PlayerDiamond);
        Assert.Equal("0/5", GameRun.Text(View + "BGmID/Bgbottom/AdvRateBg /Text_TimeLast"));
        Assert.Equal("02:00:00", GameRun.Text(Hud + "Bottom/Right/Image/Text"));
        EngineHost.Wait(5);
        Assert.Equal("01:59:55", GameRun.Text(Hud + "Bottom/Right/Image/Text"));
        Assert.Equal("01:59:55", GameRun.Text(View + "BGmID/BGtop/TimeRateBg/Text_TimeLast"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void RandomEvent_ButtonSlidesIn_AdPays_NoCloses_TimerRestarts()
    {
        PlayerSteps.NewPlayerPastGuide();
        const string Button = Hud + "EventRight/EventBtn";
        Transform button = GameRun.Node(Button).transform;
        float hidden = button.localPosition.x;
        Assert.NotEqual(0, hidden);
        // Two minutes after the start it slides in; its panel offers the event's reward for an ad.
        Assert.True(WaitFor(() => button.localPosition.x == 0, 120));
        EngineHost.Step();
        Assert.True(EngineHost.Click(Button + "/Button"));
        EngineHost.Wait(1);
        // A random-type event: the kitten pays 3 hours of income, the tour 5 diamonds.
        string title = GameRun.Text("EventPop(Clone)/View/Title/TitleName");
        Assert.Contains(title, new[] { "Kitten Rescue", "Station Tour" });
        // Slid in, the panel is ready for a guide step.
        Assert.True(CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.EventUI).GameUIAnimationState);
        bool kitten = title == "Kitten Rescue";
        Assert.Equal(kitten ? "210" : "5", GameRun.Text("EventPop(Clone)/View/Money/Text_Money"));
        long coins = Coins;
        uint diamonds = GameRun.Player.PlayerDiamond;
        Assert.True(EngineHost.Click("EventPop(Clone)/View/Button_Adv"));
        Assert.Equal(kitten ? (210L, diamonds) : (0L, diamonds + 5), (Coins - coins, GameRun.Player.PlayerDiamond));
        EngineHost.Wait(1);
        Assert.False(Shown("EventPop(Clone)"));
        Assert.Equal(hidden, button.localPosition.x);

        // The timer starts again: the next event, closed with No.
        Assert.True(WaitFor(() => button.localPosition.x == 0, 121));
        EngineHost.Step();
        Assert.True(EngineHost.Click(Button + "/Button"));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("EventPop(Clone)/View/Button_No"));
        EngineHost.Wait(1);
        Assert.False(Shown("EventPop(Clone)"));
        Assert.Empty(GameRun.Errors);
    }

    [Fact]
    public void OfflineRevenue_HoursAwayCapped_ContinuePays_TheAdPaysDouble()
    {
        string folder = PlayerSteps.NewPlayerPastGuide();
        foreach (var (away, hours, fill, revenue, ad) in new[] { (35, "3 h 5 min", 0.5f, 210, false), (120, "6 h 0 min", 1f, 420, true) })
        {
            // Ten minutes away count an hour, and 6 hours at most pay 70 each.
            Relaunch(folder, TimeSpan.FromMinutes(away));
            Assert.Equal("Away for " + hours, GameRun.Text("OffLineMoney(Clone)/Time/Text"));
            Assert.Equal(fill, GameRun.Node("OffLineMoney(Clone)/Time/Image/TimeRate").GetComponent<Image>().fillAmount);
            Assert.Equal(revenue.ToString(), GameRun.Text("OffLineMoney(Clone)/BG_Money/Money/Text"));
            long coins = Coins;
            Assert.True(EngineHost.Click(ad ? "OffLineMoney(Clone)/BG_Money/Btn_GetAdv" : "OffLineMoney(Clone)/Button_continue"));
            Assert.False(Shown("OffLineMoney(Clone)"));
            // Continue pays the revenue; the ad pays it double.
            Assert.Equal(coins + (ad ? 2 : 1) * revenue, Coins);
        }
        Assert.Empty(GameRun.Errors);
    }
}
