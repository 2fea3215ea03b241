// Helpers for the job tests of settings, guide, camera, save, SDK, scene loading, UI parts and
// sounds: the guide played through, the first task done and claimed, and the sound source.
using UnityEngine;
using Xunit;

static class PlayerSteps
{
    public const string GuideMask = "Canvas_AlwaysUI/Guide(Clone)";
    public const string Dormitory = "BuildingRoot/1/Building_Dormitory(Clone)";
    public const string TaskButton = "MainUI(Clone)/Right/Btn_Task";
    public const string SettingButton = "MainUI(Clone)/Top/Right/Setting/Button";
    public const string AdButton = "Double_Income(Clone)/View/Button";
    public const string AdCount = "Double_Income(Clone)/View/BGmID/Bgbottom/AdvRateBg /Text_TimeLast";

    /// <summary>A new player booted and through the guide; returns the save folder.</summary>
    public static string NewPlayerPastGuide()
    {
        string folder = GameRun.NewSaveFolder();
        GameRun.Boot(folder);
        Assert.True(EngineHost.Tap(GuideMask));
        EngineHost.Wait(1.5f);
        FinishGuideFromBuildingStep();
        return folder;
    }

    /// <summary>The guide's building, panel close and UI steps by touches, then the task panel closed.</summary>
    public static void FinishGuideFromBuildingStep()
    {
        Assert.True(EngineHost.Tap(Dormitory));
        EngineHost.Wait(1.5f);
        Assert.True(EngineHost.Tap("BuildingPop(Clone)/Bg_Close"));
        EngineHost.Wait(1.5f);
        Assert.True(EngineHost.Tap(TaskButton));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("TaskPop(Clone)/TaskBG"));
        EngineHost.Wait(1);
        Assert.Null(EngineHost.Find(GuideMask));
    }

    /// <summary>Upgrades the dormitory's first bed in the building panel (task 1) and claims the task
    /// from the HUD shortcut.</summary>
    public static void UpgradeBedAndClaim()
    {
        Assert.True(EngineHost.Tap(Dormitory));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("BuildingPop(Clone)/Bg/BuildingContent/BuildLayout/Viewport/Content/Obj1"));
        Assert.True(EngineHost.Click("BuildingPop(Clone)/Bg/BuildingContent/ObjInfo/btn_build/Button_build"));
        Assert.True(EngineHost.Click("BuildingPop(Clone)/Bg_Close"));
        EngineHost.Wait(1);
        Assert.True(EngineHost.Click("MainUI(Clone)/Bottom/Left/Task_Shortcut"));
    }

    /// <summary>Opens the double income panel from the HUD, ready for its ad button.</summary>
    public static void OpenDoubleIncome()
    {
        Assert.True(EngineHost.Click("MainUI(Clone)/Bottom/Right/Btn_people"));
        EngineHost.Wait(0.5f);
    }

    /// <summary>The AudioManager's source for sounds (its second AudioSource; the first is music).</summary>
    public static AudioSource Sounds => AudioManager.Instance.GetComponents<AudioSource>()[1];
}
