// Helpers for the map and panel job tests and their rule tests: waiting for what the player would
// see, the HUD's numbers, and a relaunch after time away (optionally with the saved game clock set).
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;

static class JobDriver
{
    public const string Hud = "Canvas_AlwaysUI/UI/MainUI(Clone)/";
    public const string TopUI = "Canvas_AlwaysUI/UI/PlayerTopUI(Clone)";

    public static long Coins => GameRun.Player.PlayerCoin;

    /// <summary>The HUD clock, "HH:MM".</summary>
    public static string Clock => GameRun.Text(Hud + "Top/Left/Image/Text");

    /// <summary>Steps frames until the condition holds (true) or that many seconds passed (false).</summary>
    public static bool WaitFor(Func<bool> condition, float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (!condition())
        {
            if (Time.realtimeSinceStartup >= end)
                return false;
            EngineHost.Step();
        }
        return true;
    }

    /// <summary>The active children of the head-top layer with that name.</summary>
    public static Transform[] TopIcons(string name) =>
        GameRun.Node(TopUI).transform.Cast<Transform>().Where(t => t.name == name && t.gameObject.activeSelf).ToArray();

    /// <summary>The schedule entries the clock selected for this hour, by ID.</summary>
    public static int[] Schedule => CGameTimeManger.GameTimeManger.ExecuteDailyScheduleDataList.Select(d => d.EventID).OrderBy(i => i).ToArray();

    public static CBuildingBase Building(int id)
    {
        CGameMapManager.GetInstance().GetBuilding(id, out CBuildingBase building);
        return building;
    }

    /// <summary>The app quits (the game saves), the saved game clock is set to hhmm when given, the
    /// player stays away that long (the server's logout time moved back), and the game boots again.</summary>
    public static void Relaunch(string folder, TimeSpan away, int hhmm = -1)
    {
        EngineHost.Quit();
        if (hhmm >= 0)
            StateStorage.SaveData("_GameTime_", hhmm);
        string path = Path.Combine(folder, GameServer.ServerStub.AccountFileName);
        JsonNode account = JsonNode.Parse(File.ReadAllText(path));
        account["LastLogoutUtc"] = ((DateTime)account["LastLogoutUtc"]).Subtract(away);
        File.WriteAllText(path, account.ToJsonString());
        GameRun.Boot(folder);
    }
}
