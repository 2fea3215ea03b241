/*
 * The game's controller, one shared instance. It logs the player in to the game's server, switches
 * to the player's map and sets the map up once its scene is loaded, and on leaving saves the game
 * and sends the server the map record. It answers the local player's ID, which keys every
 * per-player save.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using USocket.Messages;
using XLua;

[Hotfix]
public class CGameController
{
    /// <summary>
    /// Created on the first GetInstance call and then reused.
    /// </summary>
    private static CGameController GameController = null;

    /// <summary>
    /// 游戏服务器
    /// </summary>
    private ServerStub Server = null;

    private CGameController()
    {
    }

    public static CGameController GetInstance()
    {
        if (GameController == null)
        {
            GameController = new CGameController();
        }

        return GameController;
    }

    /// <summary>
    /// 本地玩家ID, as the server's player message gave it; 0 before login.
    /// </summary>
    public uint GetPlayerID()
    {
        return CPlayerController.GetInstance().PlayerData.PlayerID;
    }

    /// <summary>
    /// 登录: reads the server's player message, then its map record.
    /// </summary>
    public void Login()
    {
        Server = new ServerStub(Application.persistentDataPath);
        CLocalPlayerData PlayerData = CPlayerController.GetInstance().PlayerData;
        PlayerData.ReadPlayerData(Server.Login());
        PlayerData.ReadMapData(Server.GetMap());
    }

    /// <summary>
    /// 进入玩家当前地图
    /// </summary>
    public void SwitchGameMap()
    {
        CGameSceneManger.GetInstance().SwitchScene(CPlayerController.GetInstance().PlayerData.PlayerCurMapID, (eGameState, MapID) =>
        {
            LoadSceneFinishCallBack(eGameState);
        });
    }

    /// <summary>
    /// 场景加载完成回调, called by CGameSceneManger once the new scene is active: builds the map,
    /// starts the clock and shows the game's screens.
    /// </summary>
    public void LoadSceneFinishCallBack(GameState_Enum eGameState)
    {
        CPlayerController PlayerController = CPlayerController.GetInstance();
        CLocalPlayerData PlayerData = PlayerController.PlayerData;
        CGameMapManager GameMapManager = CGameMapManager.GetInstance();
        GameMapManager.LoadMapData(PlayerData.PlayerCurMapID);
        GameMapManager.LoadGameMap(PlayerData.PlayerCurMapID);
        CGameSceneManger.GetInstance().ActivationGameScene();

        CGameTimeManger.GameTimeManger.LoadGameTime();
        CGameTimeManger.GameTimeManger.InitGameTime((ulong)PlayerData.OfflineTime);

        // 新玩家领取任务
        if (PlayerData.TaskIdList.Count == 0)
        {
            while (PlayerData.TaskIdList.Count < 3)
            {
                PlayerData.GetNewTaskID();
            }
        }
        PlayerController.CheckTaskState();

        CGameUIManager GameUIManager = CGameUIManager.GetInstance();
        CMainUI MainUI = GameUIManager.GetGameUIObject(GameUIEnum.MainUI) as CMainUI;
        MainUI.ShowUI();
        GameUIManager.GetGameUIObject(GameUIEnum.PlayerTopUI).ShowUI();

        // 离线收益
        if (PlayerData.OfflineTime > 0)
        {
            COfflineRevenue OfflineRevenue = GameUIManager.GetGameUIObject(GameUIEnum.OffLineRevenueUI) as COfflineRevenue;
            OfflineRevenue.PlayMoneyAction = MainUI.PlayMoneyEffect;
            OfflineRevenue.ShowUI();
        }

        // 新手引导
        if (!StateStorage.HasKey(string.Format("{0}GuideState", GetPlayerID())))
        {
            GameUIManager.GetGameUIObject(GameUIEnum.GuideUI).ShowUI();
        }
    }

    /// <summary>
    /// 保存游戏并登出: the local saves, then the map record in the form ReadMapData reads; nothing
    /// before the map is set up, so the server keeps its record.
    /// </summary>
    public void SaveGame()
    {
        if (Server == null || CGameMapManager.GetInstance().CurMapData == null)
        {
            return;
        }
        CLocalPlayerData PlayerData = CPlayerController.GetInstance().PlayerData;
        CGameTimeManger.GameTimeManger.SaveGameTime();
        CGameMapManager.GetInstance().SaveMapData();
        PlayerData.SavePlayerData();

        List<ConstructData> ConstructDataList = null;
        CGameMapManager.GetInstance().GetAllBuildingFurnituer(out ConstructDataList);
        UMessage MapRecord = new UMessage();
        MapRecord.WriteByte(PlayerData.PlayerCurMapID);
        MapRecord.WriteByte((byte)PlayerData.TaskIdList.Count);
        foreach (ushort TaskID in PlayerData.TaskIdList)
        {
            MapRecord.WriteuShort(TaskID);
        }
        MapRecord.WriteByte((byte)ConstructDataList.Count);
        foreach (ConstructData CurConstructData in ConstructDataList)
        {
            MapRecord.WriteByte(CurConstructData.nCstId);
            MapRecord.WriteByte((byte)CurConstructData.WidgetDataMap.Count);
            foreach (var Widget in CurConstructData.WidgetDataMap)
            {
                MapRecord.WriteuShort(Widget.Key);
                MapRecord.WriteByte(Widget.Value);
            }
        }
        Server.SaveMap(MapRecord);
        Server.Logout();
    }
}
