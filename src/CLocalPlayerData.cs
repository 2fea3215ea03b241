/*
 * Holds the local player's profile, currencies, task list and current map layout. These are filled
 * from server messages, then overridden from or saved to StateStorage. ReadPlayerData must run
 * before ReadMapData and the task or currency methods, because every local storage key is built
 * from PlayerID and, for tasks, from PlayerCurMapID. Coin and diamond changes go through
 * ChangePlayerCoin and ChangePlayerDiamond, which notify the registered listeners and save to
 * StateStorage only when a "{id}GuideState" key exists. ConstructData and MapData are plain
 * containers that ReadMapData fills with construct ids and widget levels.
 */
using System.Collections.Generic;
using USocket.Messages;
using UnityEngine;
using XLua;
using System.Linq;

/// <summary>
/// ֵ
/// </summary>
[Hotfix]
public class CLocalPlayerData
{
    private uint nPlayerID;
    public uint PlayerID
    {
        get
        {
            return nPlayerID;
        }

        set
        {
            nPlayerID = value;
        }

    }
     private string sPlayerName;
    public string PlayerName
    {
        get
        {
            return sPlayerName;
        }

        set
        {
            sPlayerName = value;
        }

    }
    private int nPlayerIconId;
    public int PlayerIconId
    {
        get
        {
            return nPlayerIconId;
        }

        set
        {
            nPlayerIconId = value;
        }

    }
    private string sPlayerIconUrl;
    public string PlayerIconUrl
    {
        get
        {
            return sPlayerIconUrl;
        }

        set
        {
            sPlayerIconUrl = value;
        }

    }
    private byte nPlayerSexSign;
    public byte PlayerSexSign
    {
        get
        {
            return nPlayerSexSign;
        }

        set
        {
            nPlayerSexSign = value;
        }

    }
    //Ҹ
    private int nPlayerCoinMagnification = 1;
    
    /// <summary>
    /// Read-only from outside; written only by ReadPlayerData and ChangePlayerCoin, and only the
    /// latter notifies PlayerCoinAction.
    /// </summary>
    private long nPlayerCoin;
    public long PlayerCoin
    {
        get
        {
            return nPlayerCoin;
        }
    }
    /// <summary>
    /// Written only by ReadPlayerData and ChangePlayerDiamond, and only the latter notifies
    /// PlayerDiamondAction.
    /// </summary>
    private uint nPlayerDiamond;
    public uint PlayerDiamond
    {
        get
        {
            return nPlayerDiamond;
        }
    }
    /// <summary>
    /// Bit set of active income buffs; IsHaveIncomeBuff tests one bit per buff id.
    /// </summary>
    private uint nIncomeBuffFlagValue;
    public uint PlayerIncomeBuffValue
    {
        get
        {
            return nIncomeBuffFlagValue;
        }
        set
        {
            nIncomeBuffFlagValue = value;
        }
    }
    private byte nCurMapId;
    public byte PlayerCurMapID
    {
        get
        {
            return nCurMapId;
        }
        set
        {
            nCurMapId = value;
        }

    }

    private byte nWeekSign;

    private byte nWeekAdd;

    private byte nAddUpWard;

    /// <summary>
    /// The constructor fills this with a zero entry for each listed PropertyType_Enum value, so
    /// lookups of those keys succeed before any value is set. The getter hands out this same
    /// dictionary, so callers edit it in place.
    /// </summary>
    private Dictionary<PropertyType_Enum, float> playerPropetyDictionary;
    public Dictionary<PropertyType_Enum, float> PlayerPropetyDictionary
    {
        get
        {
            return playerPropetyDictionary;
        }
    }

    private long nOfflineTime;

    public long OfflineTime{
        get{
            return nOfflineTime;
        }

        set{
            nOfflineTime = value;
        }
    }

    /// <summary>
    /// Multiplier that ChangePlayerCoin applies to gains only; it starts at 1.
    /// </summary>
    public int PlayerCoinMagnification{
        get{
            return nPlayerCoinMagnification;
        }
        set{
            nPlayerCoinMagnification = value;
        }
    }

    /// <summary>
    /// Filled by ReadMapData; its task ids also seed TaskIdList when nothing is stored locally.
    /// </summary>
    public MapData CurMapData = new MapData();

    /// <summary>
    /// Next task id that GetNewTaskID hands out; 0 means not yet initialised, so the map's
    /// TaskStartID is fetched on first use.
    /// </summary>
    private ushort nCurMaxTaskID;
    private List<ushort> CurTaskIdList = new List<ushort>();
    public List<ushort> TaskIdList{
        set{
            CurTaskIdList = value;
        }
        get{
            return CurTaskIdList;
        }
    }

    /// <summary>
    /// Multicast callback fired with the coin total after each successful ChangePlayerCoin and
    /// whenever a listener is added.
    /// </summary>
    UnityEngine.Events.UnityAction<long> PlayerCoinAction;



    UnityEngine.Events.UnityAction<long> PlayerDiamondAction;

    public CLocalPlayerData()
    {
        nCurMaxTaskID = 0;
        playerPropetyDictionary = new Dictionary<PropertyType_Enum, float>(){
            { PropertyType_Enum.RestaurantIncomeType, 0},
            { PropertyType_Enum.DormitoryIncomeType, 0},
            { PropertyType_Enum.GarageIncomeType, 0},
            { PropertyType_Enum.RestaurantUpgradeType, 0},
            { PropertyType_Enum.DormitoryUpgradeType, 0},
            { PropertyType_Enum.GarageUpgradeType, 0},
            { PropertyType_Enum.GrossEarningsType, 0},
            { PropertyType_Enum.OfflineRevenueType, 0},
            { PropertyType_Enum.OfflineTimeType,0},
            { PropertyType_Enum.EventProceedsType,0},
        };
    }

    /// <summary>
    /// Fields are read in a fixed order (name, id, sex, coin, diamond, buff flags, map id, offline
    /// time) that must match the message layout; any reorder shifts every later read.
    /// </summary>
    public void ReadPlayerData(UMessage playerData)
    {
        PlayerName = playerData.ReadString();
        PlayerID = playerData.ReadUInt();
        PlayerSexSign = playerData.ReadByte();
        nPlayerCoin = playerData.ReadLong();
        nPlayerDiamond = playerData.ReadUInt();
        PlayerIncomeBuffValue = playerData.ReadUInt();
        PlayerCurMapID = playerData.ReadByte();
        OfflineTime = playerData.ReadLong();

        //ؼݵݴģ⵽ݿ
        string sPlayerCoinKey = string.Format("{0}PlayerCoin",PlayerID);
        // Values saved locally under "{PlayerID}PlayerCoin" and "{PlayerID}PlayerDiamond" replace
        // the server's figures when present, so PlayerID has to be read first.
        if(StateStorage.HasKey(sPlayerCoinKey))
        {
            nPlayerCoin = StateStorage.LoadData<long>(sPlayerCoinKey);
        }

        string sPlayerDiamondKey = string.Format("{0}PlayerDiamond",PlayerID);
        if(StateStorage.HasKey(sPlayerDiamondKey))
        {
            nPlayerDiamond = StateStorage.LoadData<uint>(sPlayerDiamondKey);
        }

        // A stored task list for this player and map replaces the current one, and the next id
        // becomes one past its largest: a stored list [4, 9] gives nCurMaxTaskID 10.
        // Enumerable.Max needs at least one element.
        string sLocalTaskKey = string.Format("{0}Taks{1}",PlayerID,PlayerCurMapID);
        if(StateStorage.HasKey(sLocalTaskKey))
        {
            CurTaskIdList = StateStorage.LoadData<List<ushort>>(sLocalTaskKey);
            nCurMaxTaskID = (ushort)(CurTaskIdList.Max()+1);
        }
    }

    /// <summary>
    /// Reads a map block: map id, a byte count of ushort task ids, then a byte count of constructs,
    /// each with its byte id and a byte count of (ushort widget id, byte level) pairs.
    /// </summary>
    public void ReadMapData(UMessage MapDatamsg)
    {
        byte MapId = MapDatamsg.ReadByte();

        // Map id 0 ends the read before anything else is consumed, leaving CurMapData untouched.
        if(MapId == 0)
        {
            return;
        }

        CurMapData.nMapID = MapId;
        byte CurTaskCount = MapDatamsg.ReadByte();
        for(int i = 0; i < CurTaskCount; i++)
        {
            ushort tTaskId = MapDatamsg.ReaduShort();
            // Appends to the existing list, so a second call adds to it rather than replacing it.
            CurMapData.vCurTaskId.Add(tTaskId);
        }

        string sLocalTaskKey = string.Format("{0}Taks{1}",PlayerID,PlayerCurMapID);
        // Server tasks seed the task list only when no local copy exists for this player and map,
        // so a saved list wins over the server one.
        if(!StateStorage.HasKey(sLocalTaskKey) && CurMapData.vCurTaskId.Count > 0)
        {
            CurTaskIdList.AddRange(CurMapData.vCurTaskId);
            nCurMaxTaskID = (ushort)(CurTaskIdList.Max()+1);
        }

        // The same byte variable is reused here as the construct count.
        CurTaskCount = MapDatamsg.ReadByte();
        for(int i = 0; i < CurTaskCount; i++)
        {
            ConstructData tConstructData = new ConstructData();
            tConstructData.nCstId = MapDatamsg.ReadByte();
            byte WidgetDataCount = MapDatamsg.ReadByte();
            for(int j = 0; j < WidgetDataCount; j++)
            {
                ushort tWidgetId = MapDatamsg.ReaduShort();
                // A repeated widget id overwrites the earlier level, and a repeated construct id
                // below replaces the whole earlier entry.
                tConstructData.WidgetDataMap[tWidgetId] = MapDatamsg.ReadByte();
            }
            CurMapData.CstDataMap[tConstructData.nCstId] = tConstructData;
        }
    }

    /// <summary>
    /// Adds a signed amount to the coins. If the raw amount would take the total below zero, it
    /// returns false and changes nothing. Gains are multiplied by PlayerCoinMagnification and
    /// spends are not: with 100 coins and magnification 2, +50 gives 200, -100 gives 0 and -150
    /// returns false.
    /// </summary>
    public bool ChangePlayerCoin(long PlayerCoinValue){

        int PlayerCoinBuffFlag = 1;
        if(PlayerCoinValue > 0)
        {
            PlayerCoinBuffFlag = PlayerCoinMagnification;
        }

        if(nPlayerCoin + PlayerCoinValue < 0)
        {
            return false;
        }


        nPlayerCoin = nPlayerCoin + PlayerCoinValue * PlayerCoinBuffFlag;
        if(null != PlayerCoinAction){
            PlayerCoinAction(PlayerCoin);
        }

        // Saves only once a "{id}GuideState" key exists; the id in that key comes from
        // CGameController, while the coin key uses this object's PlayerID.
        string Key = string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID());
        if (StateStorage.HasKey(Key))
        {
            //ؼݵݴģ⵽ݿ
            string sPlayerCoinKey = string.Format("{0}PlayerCoin",PlayerID);
            StateStorage.SaveData<long>(sPlayerCoinKey,nPlayerCoin);
        }

        return true;
    }

    /// <summary>
    /// The amount is unsigned, so diamonds can only grow here; 0 returns at once without notifying
    /// or saving.
    /// </summary>
    public void ChangePlayerDiamond(uint PlayerDiamondValue){

        if(PlayerDiamondValue == 0){
            return;
        }

        nPlayerDiamond = nPlayerDiamond + PlayerDiamondValue;
        if(null != PlayerDiamondAction){
            PlayerDiamondAction(PlayerDiamond);
        }

        string Key = string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID());
        if (StateStorage.HasKey(Key))
        {
            //ؼݵݴģ⵽ݿ
            string sPlayerDiamondKey = string.Format("{0}PlayerDiamond",PlayerID);
            StateStorage.SaveData<uint>(sPlayerDiamondKey,nPlayerDiamond);
        }
    }

    /// <summary>
    /// Tests bit buffId of the buff flags: with flags 10 (binary 1010), ids 1 and 3 return true and
    /// ids 0 and 2 return false.
    /// </summary>
    public bool IsHaveIncomeBuff(byte buffId){
        return ((PlayerIncomeBuffValue & (1<< buffId)) > 0);
    }

    /// <summary>
    /// The whole delegate runs right after subscribing, so the new listener gets the current total
    /// at once and every earlier listener is called again too.
    /// </summary>
    public void AddListenerPlayerCoinAction(UnityEngine.Events.UnityAction<long> CoinAction){
        PlayerCoinAction += CoinAction;
        PlayerCoinAction(PlayerCoin);
    }

    /// <summary>
    /// Works like the coin version; diamonds are widened to long for the shared callback type.
    /// </summary>
    public void AddListenerPlayerDiamondAction(UnityEngine.Events.UnityAction<long> DiamondAction){

        PlayerDiamondAction += DiamondAction;
        PlayerDiamondAction(PlayerDiamond);
    }

    /// <summary>
    /// Drops every subscriber of both callbacks at once.
    /// </summary>
    public void ClearListenerPlayerDataAction(){
        PlayerCoinAction = null;
        PlayerDiamondAction = null;
    }

    /// <summary>
    /// Keeps up to three active task ids. It removes TaskID when non-zero, then, if fewer than
    /// three remain, appends the next id and advances the counter. For example, with list [5, 6, 7]
    /// and next id 8, GetNewTaskID(6) gives [5, 7, 8] and next id 9. At most one id is added per
    /// call.
    /// </summary>
    public void GetNewTaskID(ushort TaskID = 0)
    {
        if(nCurMaxTaskID == 0)
        {
            CMapData mapData = null;
            // If the map table has no entry, the method logs and returns before touching the list.
            if (!CGameDataMgr.Instance.MapDataMgr.GetMapData(nCurMapId, out mapData))
            {
                Debug.LogError(string.Format("当前地图{0}任务初始化失败", nCurMapId));
                return;
            }
            nCurMaxTaskID = (ushort)(mapData.TaskStartID);
        }


        //Ƴϵ
        if(TaskID != 0)
        {
            TaskIdList.Remove(TaskID);
        }

        //ʣ񲻵3
        if(TaskIdList.Count < 3)
        {
            TaskIdList.Add(nCurMaxTaskID++);
        }

        // As with the currencies, the list is saved only once the GuideState key exists.
        string Key = string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID());
        if (StateStorage.HasKey(Key))
        {
            //֧ߴݵݿϣģ
            string sLocalTaskKey = string.Format("{0}Taks{1}", PlayerID, PlayerCurMapID);
            StateStorage.SaveData<List<ushort>>(sLocalTaskKey, TaskIdList);
        }
    }

    /// <summary>
    /// Writes the task list, diamonds and coins under the same keys that ReadPlayerData reads back,
    /// all gated on the one GuideState key.
    /// </summary>
    public void SavePlayerData(){
        string Key = string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID());
        if (StateStorage.HasKey(Key))
        {
            //֧ߴݵݿϣģ
            string sLocalTaskKey = string.Format("{0}Taks{1}",PlayerID,PlayerCurMapID);
            StateStorage.SaveData<List<ushort>>(sLocalTaskKey,TaskIdList);
        }

        if (StateStorage.HasKey(Key))
        {
            //֧ߴݵݿϣģ
            string sPlayerDiamondKey = string.Format("{0}PlayerDiamond",PlayerID);
            StateStorage.SaveData<uint>(sPlayerDiamondKey,nPlayerDiamond);
        }
        if (StateStorage.HasKey(Key))
        {
            //֧ߴݵݿϣģ
            string sPlayerCoinKey = string.Format("{0}PlayerCoin",PlayerID);
            StateStorage.SaveData<long>(sPlayerCoinKey,nPlayerCoin);
        }
    }
}

/// <summary>
/// One construct's id and its widget levels, keyed by widget id.
/// </summary>
[Hotfix]
public class ConstructData
{
    public byte nCstId;
    /// <summary>
    /// Ƶid.
    /// </summary>
    public Dictionary<ushort, byte> WidgetDataMap;

    public ConstructData()
    {
        nCstId = 0;
        WidgetDataMap = new Dictionary<ushort, byte>();
    }

    /// <summary>
    /// A missing widget reads as level 0.
    /// </summary>
    public byte GetWidgetLv(ushort wdtId)
    {
        byte lv;
        if (WidgetDataMap.TryGetValue(wdtId, out lv))
        {
            return lv;
        }

        return 0;
    }

    /// <returns>ɹfalseʧ</returns>
    public bool UpdateWidgetLv(ushort wdtId, byte lv)
    {
        // Id 0 and level 0 are rejected and leave the map unchanged; otherwise the level is set or
        // overwritten and true is returned.
        if (lv == 0 || wdtId == 0)
        {
            return false;
        }

        WidgetDataMap[wdtId] = lv;

        return true;
    }
}

/// <summary>
/// ݽṹ
/// </summary>
[Hotfix]
public class MapData
{
    public byte nMapID;
    public List<ushort> vCurTaskId;
    public Dictionary<byte, ConstructData> CstDataMap;

    public MapData()
    {
        nMapID = 0;
        vCurTaskId = new List<ushort>();
        CstDataMap = new Dictionary<byte, ConstructData>();
    }

    /// <summary>
    /// True only when the id is 0 and there are no tasks and no constructs, as after construction.
    /// </summary>
    public bool IsEmpty()
    {
        return nMapID == 0 && vCurTaskId.Count == 0 && CstDataMap.Count == 0;
    }

    /// <summary>
    /// Returns null for an unknown construct id.
    /// </summary>
    public ConstructData GetConstructData(byte cstId)
    {
        ConstructData constructData;
        if (this.CstDataMap.TryGetValue(cstId, out constructData))
        {
            return constructData;
        }

        return null;
    }

    /// <summary>
    /// Replaces any existing entry for cstId with a new construct that has no widgets; id 0 is
    /// refused.
    /// </summary>
    public bool BuildConstruct(byte cstId)
    {
        if (cstId == 0)
        {
            return false;
        }

        ConstructData CurConstructData = new ConstructData();
        CurConstructData.nCstId = cstId;
        CstDataMap[cstId] = CurConstructData;
        return true;
    }

    /// <summary>
    /// Keys by the object's own nCstId and overwrites any entry; unlike the byte overload, it does
    /// not refuse id 0.
    /// </summary>
    public bool BuildConstruct(ConstructData CurConstructData)
    {
        if(CurConstructData == null)
        {
            return false;
        }

        CstDataMap[CurConstructData.nCstId] = CurConstructData;
        return true;
    }

}
