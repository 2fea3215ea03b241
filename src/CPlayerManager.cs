/*
 * Creates, queues and tracks characters. Queued spawns are taken off one at a time by a repeating
 * timer and placed at a random spawn point; direct spawns are placed at once at a given transform.
 * Spawned characters are kept by ID in the alive set, which Update ticks. RemovePlayer moves a
 * character to the dead set, which is only emptied of objects when the whole manager is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CPlayerManager
{
    Dictionary<CPlayerData, int> SpawnPlayeDictionary = new Dictionary<CPlayerData, int>();    // 等待生成的角色字典
    Dictionary<uint, CPlayerBase> AliveDictionary = new Dictionary<uint, CPlayerBase>();      // 在线角色字典
    Dictionary<uint, CPlayerBase> DeathDictionary = new Dictionary<uint, CPlayerBase>();      // 离线角色字典
    /// <summary>
    /// The counter is static and shared by both SpawnPlayer overloads; the pre-increment makes the
    /// first ID 1.
    /// </summary>
    static uint PlayerID = 0;
    CPlayerTopUI PlayerTopUI;           // 玩家头顶UI界面，进度条
    CTimerCirculateCall SpawnPlayerTimer = null;    // 角色生成计时器

    #region  单例实现
    static CPlayerManager PlayerMgr;

    
    public static CPlayerManager GetInstance() {
        if (PlayerMgr == null) {
            PlayerMgr = new CPlayerManager();
        }
        return PlayerMgr;
    }

    #endregion

    uint GetPlayerID() {
        return ++PlayerID;
    }

    // 按ID获取玩家控制器
    public bool GetPlayer(uint PlayerID, out CPlayerBase OutPlayer) {
        OutPlayer = null;
        if (AliveDictionary.ContainsKey(PlayerID)) {
            OutPlayer = AliveDictionary[PlayerID];
            return true;
        }

        return false;
    }

    // 根据玩家类型获取玩家控制器
    bool GetPlayer(CPlayerData PlayerData, out CPlayerBase OutPlayer) {
        OutPlayer = null;
        if (PlayerData == null)
            return false;

        if (PlayerTopUI == null)
        {
            PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
        }
        switch (PlayerData.PlayerType) {
            case RoleType_Enum.FiremanType:
                OutPlayer = new CFireman(PlayerData);
                break;

            case RoleType_Enum.WorkerType:
                OutPlayer = new CWorker(PlayerData);
                break;

            default:
                break;
        }

        return true;
    }

    // 根据玩家类型获取玩家控制器
    public bool GetPlayer(RoleType_Enum Type, out List<CPlayerBase> PlayerList) {
        // Only alive characters are searched; when none match, an empty list comes back together
        // with false.
        PlayerList = AliveDictionary.Values.ToList().FindAll(Value =>
        {
            return Value.PlayerData.PlayerType == Type;
        });
        if (PlayerList.Count == 0)
            return false;

        return true;
    }

    // 生成Player，加入等待生成队列，由计时器逐个生成
    public uint SpawnPlayer(int RoleID, RoleType_Enum RoleType, int BuildingID = -1) {
        CPlayerData PlayerData = new CPlayerData(GetPlayerID(), RoleID, RoleType);

        if (SpawnPlayerTimer == null)
        {
            SpawnPlayerTimer = new CTimerCirculateCall(1, SpawnPlayerTimeCallBack);
            CTimerManager.Instance.RegisterTimer(SpawnPlayerTimer);
        }
        else if (SpawnPlayerTimer.bFlagDelete)
        {
            SpawnPlayerTimer.SetDeleteFlag(false);
            CTimerManager.Instance.RegisterTimer(SpawnPlayerTimer);
        }
        SpawnPlayeDictionary.Add(PlayerData, BuildingID);
        return PlayerData.PlayerID;
    }

    public uint SpawnPlayer(int RoleID, RoleType_Enum RoleType, Transform SpawnPointTransform)
    {
        CPlayerBase Player = null;
        CPlayerData PlayerData = new CPlayerData(GetPlayerID(), RoleID, RoleType);
        GetPlayer(PlayerData, out Player);

        if (Player != null)
        {
            Player.CreatePlayer(SpawnPointTransform);
            AliveDictionary.Add(PlayerData.PlayerID, Player);
        }

        return PlayerData.PlayerID;
    }

    /// <summary>
    /// One queued character is spawned per tick. When the queue holds one entry or fewer, the timer
    /// is flagged for deletion before that last spawn: with 3 queued, the ticks see counts 3, 2 and
    /// 1, and the flag is set on the third tick.
    /// </summary>
    void SpawnPlayerTimeCallBack(params object[] args) {
        int Count = SpawnPlayeDictionary.Count;
        if (Count <= 1)
        {
            SpawnPlayerTimer.SetDeleteFlag(true);
            if (Count == 0) {
                return;
            }  
        }
        CPlayerBase Player = null;
        var FirstData = SpawnPlayeDictionary.First();
        var PlayerData = FirstData.Key;
        GetPlayer(PlayerData, out Player);
        if (Player != null) {
            CBuildingPathManager Manager = CBuildingPathManager.GetInstrance();
            Player.CreatePlayer(Manager.GetRandSpawnPointTransform(false), FirstData.Value);
            AliveDictionary.Add(Player.PlayerData.PlayerID, Player);
        }

        // The entry is removed even when no character was built, so unknown role types do not
        // block the queue.
        SpawnPlayeDictionary.Remove(PlayerData);
    }


    // 移除玩家，不销毁 
    public bool RemovePlayer(uint PlayerID) {
        if (AliveDictionary.ContainsKey(PlayerID)) {       
            AliveDictionary[PlayerID].SetPlayerActiveState(false);
            DeathDictionary.Add(PlayerID, AliveDictionary[PlayerID]);
            AliveDictionary.Remove(PlayerID);
        }

        return true;
    }

    // 销毁玩家
    public bool DestoryPlayer(uint PlayerID) {
        if (AliveDictionary.ContainsKey(PlayerID)) {
            AliveDictionary[PlayerID].DestoryPlayer();
            AliveDictionary.Remove(PlayerID);
        }

        return true;
    }

    // 角色管理器心跳
    public void Update() {
        foreach (var item in AliveDictionary) {
            item.Value.ProcessTick(Time.deltaTime);

            // Head-top UI positions are refreshed only for moving characters.
            if (PlayerTopUI != null && item.Value.IsMovingState())
            {
                PlayerTopUI.RefreshPlayerTopUIPostion(item.Value);
            }
        }
    }

    /// <summary>
    /// Stops the spawn timer, destroys both alive and dead characters, and drops any spawns still
    /// queued.
    /// </summary>
    public void DestoryPalyerManager() {
        if(SpawnPlayerTimer != null) {
            SpawnPlayerTimer.SetDeleteFlag(true);
        }

        foreach (var item in AliveDictionary) {
            item.Value.DestoryPlayer();
        }

        foreach (var item in DeathDictionary) {
            item.Value.DestoryPlayer();
        }

        AliveDictionary.Clear();
        DeathDictionary.Clear();
        SpawnPlayeDictionary.Clear();
    }
}
