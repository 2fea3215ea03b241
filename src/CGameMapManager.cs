/*
 * Keeps the current map's building objects in one singleton dictionary keyed by building ID. A
 * building that is in the dictionary counts as built, and the dictionary is what gets saved.
 * LoadMapData fills the dictionary from the per-player save under "{PlayerID}**{MapID}", from the
 * player's CstDataMap, or from the map defaults. LoadGameMap then spawns the floor and the
 * visuals, so LoadMapData must run first for restored locked buildings to appear built. The clock
 * pushes schedule entries through ExecuteMapScheduledLogicEvent, revenue and task checks sum over
 * the same dictionary, and DestoryGame empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using XLua;
using DG.Tweening;

[Hotfix]
public class CGameMapManager
{
    /// <summary>
    /// Created once when the class is first used; the private constructor keeps other code from
    /// making a second map manager.
    /// </summary>
    private static readonly CGameMapManager GameMapManager = new CGameMapManager();
    private CGameMapManager()
    {
    }

    /// <summary>
    /// 储存当前建筑对象集合
    /// </summary>
    Dictionary<int, CBuildingBase> BuildingDictionary = new Dictionary<int, CBuildingBase>();
    /// <summary>
    /// 当前游戏地图收益通知
    /// </summary>
    UnityAction<Int64> CurGameRevenueUpdateAction;
    /// <summary>
    /// A plain assignment replaces the previous listener; CalculationGameRevenue calls it with each
    /// new daily total.
    /// </summary>
    public UnityAction<Int64> GameRevenueUpdateAction 
    {
        get
        {
            return CurGameRevenueUpdateAction;
        }
        set
        {
            CurGameRevenueUpdateAction = value;
        }
    }

    /// <summary>
    /// 当前地图数据
    /// </summary>
    CMapData curMapData;
    /// <summary>
    /// 当前地图数据
    /// </summary>
    public CMapData CurMapData
    {
        get
        {
            return curMapData;
        }
    }

    /// <summary>
    /// 建筑物体件预设实例化后的父节点
    /// </summary>
    GameObject BuildingObjectRoot;
    /// <summary>
    /// 烟雾特效实例对象
    /// </summary>
    GameObject CurSmokeObject;

    /// <summary>
    /// 得到当前地图的管理单例
    /// </summary>
    /// <returns></returns>
    public static CGameMapManager GetInstance()
    {
        return GameMapManager;
    }

    /// <summary>
    /// 通过建筑ID得到建筑对象
    /// </summary>
    /// <param name="BuildingID"></param>
    /// <returns></returns>
    private CBuildingBase GetBuildingObject(int BuildingID)
    {
        // Returns the cached object for a known ID. Otherwise it reads the building config,
        // creates the subclass matching its BuildingType and registers it. An ID missing from the
        // config logs an error and returns null without registering, so callers must check for
        // null.
        CBuildingBase CurBuildingBase = null;
        if (BuildingDictionary.ContainsKey(BuildingID))
        {
            CurBuildingBase = BuildingDictionary[BuildingID];
        }
        else
        {
            CBuildingData CurOutBuildingData = null;
            if (!CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(BuildingID, out CurOutBuildingData))
            {
                DebugLog.LogError(string.Format("建筑表ID = {0}查找失败!!!", BuildingID));
                return CurBuildingBase;
            }

            // Bedrooms, classrooms, restaurants and garages get their own subclasses; every other
            // type uses CBuildingBase itself.
            switch ((BuildingType_Enum)CurOutBuildingData.BuildingType)
            {
                case BuildingType_Enum.BedRoomType:
                    CurBuildingBase = new CBedroom();
                    break;
                case BuildingType_Enum.ClassroomType:
                    CurBuildingBase = new CClassroom();
                    break;
                case BuildingType_Enum.RestaurantType:
                    CurBuildingBase = new CRestaurant();
                    break;
                case BuildingType_Enum.GarageType:
                    CurBuildingBase = new CGarage();
                    break;
                default:
                    CurBuildingBase = new CBuildingBase();
                    break;
            }
            // Registering here is what makes the ID part of the saved building list and of every
            // schedule, revenue, task and furniture loop.
            BuildingDictionary.Add(BuildingID, CurBuildingBase);
        }
        return CurBuildingBase;
    }

    /// <summary>
    /// 加载未解锁建筑预设物
    /// </summary>
    /// <param name="BuildingId"></param>
    /// <returns></returns>
    bool LoadLockBuildingIocn(int BuildingId)
    {
        // Building nodes under BuildingRoot are found by their ID as the child name, e.g. ID 12
        // finds child "12"; the lock icon lives in its EffectLock child.
        var CurBuildingTransfrom = BuildingObjectRoot.transform.Find(BuildingId.ToString());
        if (CurBuildingTransfrom == null) 
        {
            DebugLog.LogError(string.Format("建筑ID={0}父节点查找不到!!!", BuildingId));
            return false;
        }

        // The icon is only spawned while EffectLock is still empty, so calling this again for the
        // same building does not stack duplicate icons.
        if (CurBuildingTransfrom.transform.Find("EffectLock").childCount == 0)
        {
            CBuildingData CurBuildingData = null;
            if (CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(BuildingId, out CurBuildingData))
            {
                GameObject LockEffectObj = GameMain.instantiate(AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle).LoadAsset<UnityEngine.Object>(CurBuildingData.LockPrefab)) as GameObject;
                // Naming the instance after its prefab keeps it recognisable under EffectLock.
                LockEffectObj.gameObject.name = CurBuildingData.LockPrefab;
                LockEffectObj.transform.SetParent(CurBuildingTransfrom.Find("EffectLock"), false);
            }
        }
        return true;
    }

    /// <summary>
    /// 加载游戏建筑物体
    /// </summary>
    /// <param name="BuildingID"></param>
    public void LoadGameBuilding(int BuildingID, bool FirstCreateState = false)
    {
        // Removes the whole EffectLock node, not just its icon, so after an unlock
        // GetUnlockBuildingPostion reports false for this building.
        Transform LockEffectObj = BuildingObjectRoot.transform.Find(string.Format("{0}/EffectLock", BuildingID));
        if (LockEffectObj)
        {
            GameObject.Destroy(LockEffectObj.gameObject);
        }

        CBuildingBase CurBuildingBase = GetBuildingObject(BuildingID);
        if (CurBuildingBase == null)
        {
            DebugLog.LogError(string.Format("创建建筑 = {0}失败!!!", BuildingID));
            return;
        }
        // Needs BuildingObjectRoot and curMapData from LoadGameMap. The ID list is stored right
        // after loading, so an unlock is written even though SaveMapData waits for the guide key.
        CurBuildingBase.LoadBuilding(BuildingID, BuildingObjectRoot.transform, FirstCreateState);
        StateStorage.SaveData<List<int>>(string.Format("{0}**{1}", CGameController.GetInstance().GetPlayerID(), curMapData.ID), BuildingDictionary.Keys.ToList());
        CurBuildingBase.SaveBuildingData();
    }

    /// <summary>
    /// 加载游戏地图
    /// </summary>
    /// <returns></returns>
    public bool LoadGameMap(int MapID)
    {
        // An unknown map ID stops here before any object is created.
        if (!CGameDataMgr.Instance.MapDataMgr.GetMapData(MapID, out curMapData))
        {
            return false;
        }

        if (BuildingObjectRoot == null)
        {
            // The root is searched by name only once and then reused for later loads.
            BuildingObjectRoot = GameObject.Find("BuildingRoot");
        }
        CBuildingPathManager.GetInstrance().RegisterSpawnPontTransformList();
        AssetBundle BuildingAssetbundle = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
        GameObject CurFloorObject = GameMain.instantiate(BuildingAssetbundle.LoadAsset(CurMapData.FloorPrefab))
                                                       as GameObject;
        CurFloorObject.transform.SetParent(BuildingObjectRoot.transform, false);
        foreach (int CurBuildingID in CurMapData.DefaultBuildIDList)
        {
            LoadGameBuilding(CurBuildingID);
        }
        // A locked building already in the dictionary was restored by LoadMapData, so it is built;
        // otherwise only its lock icon is shown. Example: lock list {5, 6} with only 5 restored
        // builds 5 and puts an icon on 6.
        foreach (int CurBuildingID in CurMapData.LockBuildIDList)
        {
            if (BuildingDictionary.ContainsKey(CurBuildingID))
            {
                LoadGameBuilding(CurBuildingID);
            }
            else
            {
                LoadLockBuildingIocn(CurBuildingID);
            }
        }

        // A single smoke effect is created and kept hidden until PlayerMapSmokeEffect moves and
        // plays it.
        if (CurSmokeObject == null)
        {
            CurSmokeObject = GameMain.instantiate(BuildingAssetbundle.LoadAsset("Effect_smoke"))
                                                           as GameObject;
            CurSmokeObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// 得到建筑中的家具数据
    /// </summary>
    /// <param name="BuildingID"></param>
    /// <param name="FurnitureID"></param>
    /// <param name="OutFurniture"></param>
    /// <returns></returns>
    public bool GetFurniture(int BuildingID, int FurnitureID, out CFurniture OutFurniture)
    {
        // The return value reports only whether the building is registered; OutFurniture is
        // whatever the building's own lookup yields and can still be null.
        OutFurniture = null;
        if (!BuildingDictionary.ContainsKey(BuildingID))
        {
            return false;
        }
        BuildingDictionary[BuildingID].GetFurniture(FurnitureID, out OutFurniture);
        return true;
    }

    /// <summary>
    /// 根据建筑ID得到建筑数据
    /// </summary>
    /// <param name="BuildingID"></param>
    /// <param name="Building"></param>
    /// <returns></returns>
    public bool GetBuilding(int BuildingID, out CBuildingBase Building)
    {
        Building = null;
        if (BuildingDictionary.ContainsKey(BuildingID))
        {
            Building = BuildingDictionary[BuildingID];
            return true;
        }

        return false;
    }

    /// <summary>
    /// 根据建筑类型得到当前建筑
    /// </summary>
    /// <param name="Type"></param>
    /// <param name="OutBuildingList"></param>
    /// <returns></returns>
    public bool GetBuilding(BuildingType_Enum Type, out List<CBuildingBase> OutBuildingList)
    {
        // Matches on the building config's type code, so every registered building of that type is
        // returned, and the result is true exactly when the list is non-empty.
        OutBuildingList = BuildingDictionary.Values.ToList().FindAll((Value) =>
        {
            return Value.BuildingData.BuildingType == (int)Type;
        });
        return OutBuildingList.Count != 0;
    }

    /// <summary>
    /// 根据建筑得到指定未解锁建筑的解锁坐标
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public bool GetUnlockBuildingPostion(int Id, out Vector3 Postion)
    {
        Postion = Vector3.zero;
        if (BuildingObjectRoot == null)
            return false;


        // The position is taken from the EffectLock node, which exists only while the building is
        // still locked.
        var CurBuildingTransfrom = BuildingObjectRoot.transform.Find(string.Format("{0}/EffectLock", Id));
        if (CurBuildingTransfrom == null) 
            return false;

        Postion = CurBuildingTransfrom.position;    
        return true;
    }

    /// <summary>
    /// 检查当前游戏的任务状态
    /// </summary>
    /// <param name="CurTaskData"></param>
    /// <param name="CurTaskNum"></param>
    /// <returns></returns>
    public bool CheckGameTaskState(CTaskData CurTaskData, out int CurTaskNum)
    {
        CurTaskNum = 0;

        if (CurTaskData == null)
        {
            return false;
        }

        // Only buildings whose config type equals the task's BuildType take part.
        List<CBuildingBase> CurBuildingBaseList = BuildingDictionary.Values.ToList().FindAll((Value) =>
        {
            return Value.BuildingData.BuildingType == CurTaskData.BuildType;
        });

        // ObjectUpgrade adds up each matching building's own progress. UnlockBuildings counts
        // matching buildings, so two registered classrooms give 2 for a classroom task. Any other
        // task type leaves the count at 0 and returns false.
        switch (CurTaskData.Type)
        {
            case TaskType_Enum.ObjectUpgrade:
                {
                    int Value = 0;
                    foreach (var CurBuilding in CurBuildingBaseList)
                    {
                        CurBuilding.CheckGameTaskState(CurTaskData, out Value);
                        CurTaskNum += Value;
                    }

                }
                break;
            case TaskType_Enum.UnlockBuildings:
                CurTaskNum += CurBuildingBaseList.Count;
                break;
        }
        return CurTaskNum != 0;
    }

    /// <summary>
    /// 根据概率来获得场上的建筑事件
    /// </summary>
    /// <param name="PlayerID"></param>
    /// <param name="ActionBuilding"></param>
    /// <returns></returns>
    public bool GetDailyScheduleBuilding(UInt32 PlayerID, out CBuildingBase ActionBuilding, out CDailyScheduleData DailyScheduleData)
    {
        ActionBuilding = null;
        DailyScheduleData = null;
        // The time manager rebuilds this list on each hour change from the schedules whose hour
        // ranges contain the current hour.
        List<CDailyScheduleData> CurTimeDailyScheduleList = CGameTimeManger.GameTimeManger.ExecuteDailyScheduleDataList;
        if (CurTimeDailyScheduleList != null) 
        {
            int DailyScheduleListCount = CurTimeDailyScheduleList.Count;
            List<CBuildingBase> CurConformBuildingBaseList = null;
            if (DailyScheduleListCount > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so every index from 0 to
                // Count-1 can be picked.
                CDailyScheduleData CurDailyScheduleData = CurTimeDailyScheduleList[UnityEngine.Random.Range(0, DailyScheduleListCount)];
                DailyScheduleData = CurDailyScheduleData;
                // Each building decides for itself whether it fits this player and this schedule
                // entry.
                CurConformBuildingBaseList = BuildingDictionary.Values.ToList().FindAll((Value) =>
                {
                    return Value.CheckBuildingConform(PlayerID, CurDailyScheduleData);
                });

                int ConformBuildingCount = CurConformBuildingBaseList.Count;
                // When no building qualifies, DailyScheduleData is still set but ActionBuilding
                // stays null, so callers must check both outputs.
                if (ConformBuildingCount > 0)
                {
                    ActionBuilding = CurConformBuildingBaseList[UnityEngine.Random.Range(0, ConformBuildingCount)];
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 计算当前游戏地图的总收益(以天为单位)
    /// </summary>
    /// <returns></returns>
    public Int64 CalculationGameRevenue()
    {
        Int64 TotalMoney = 0;
        // Sums each building's daily money; e.g. two buildings yielding 300 and 500 give 800,
        // which is also pushed to the revenue listener.
        foreach (var CurBuildingBase in BuildingDictionary)
        {
            TotalMoney += CurBuildingBase.Value.CalculationBuildingTotalMoney();
        }

        if (GameRevenueUpdateAction != null)
        {
            GameRevenueUpdateAction.Invoke(TotalMoney);
        }
        return TotalMoney;
    }

    /// <summary>
    /// 执行当前游戏时间计划线逻辑事件
    /// </summary>
    /// <param name="CurTimeHour"></param>
    public void ExecuteMapScheduledLogicEvent(int CurTimeHour, int CurTimeMinute, CDailyScheduleData DailyScheduleData, bool FirstCreatState)
    {
        // Every registered building gets every call. The time manager calls this once per schedule
        // entry, so one hour change costs entries times buildings calls.
        foreach (var CurBuildingBase in BuildingDictionary)
        {
            CurBuildingBase.Value.ExecuteBuildingScheduledEvent(CurTimeHour, CurTimeMinute, DailyScheduleData, FirstCreatState);
        }
    }

    /// <summary>
    /// 根据地图ID一键加载地图数据
    /// </summary>
    /// <param name="MapID"></param>
    public void LoadMapData(int MapID)
    {
        CMapData CurOutMapData = null;
        List<int> CurLoadBuilidData = new List<int>();
        // Same key format as LoadGameBuilding and SaveMapData, so a save is found only by the same
        // player and map pair.
        string CurMapIndex = string.Format("{0}**{1}", CGameController.GetInstance().GetPlayerID(), MapID);
        // With no local save, the IDs come from the player's CstDataMap keys when there are any,
        // otherwise from the map's default buildings.
        if (!StateStorage.HasKey(CurMapIndex))
        {
            CPlayerController CurPlayerDataManger = CPlayerController.GetInstance();
            CurPlayerDataManger.PlayerData.ClearListenerPlayerDataAction();  
            // Only this branch checks the map ID; with a local save the stored list is used as it
            // is.
            if (!CGameDataMgr.Instance.MapDataMgr.GetMapData(MapID, out CurOutMapData))
            {
                return;
            }
            if (CurPlayerDataManger.PlayerData.CurMapData.CstDataMap.Count > 0)
            {
                foreach (byte Key in CurPlayerDataManger.PlayerData.CurMapData.CstDataMap.Keys.ToList())
                {
                    CurLoadBuilidData.Add(Key);
                }
            }
            else
            {
                CurLoadBuilidData.AddRange(CurOutMapData.DefaultBuildIDList);
            }
        }
        else
        {
            CurLoadBuilidData = StateStorage.LoadData<List<int>>(CurMapIndex);
        }

        CBuildingData CurOutBuidData = null;
        CBuildingDataMgr BuidingDataMgr = CGameDataMgr.Instance.BuildingDataMgr;
        // Dropping IDs missing from the building config guarantees that GetBuildingObject below
        // never returns null for a new ID; CurOutBuidData only serves as an out target.
        CurLoadBuilidData = CurLoadBuilidData.FindAll((Value) =>
        {
            return BuidingDataMgr.GetBuidingData(Value, out CurOutBuidData);
        });
        foreach (int CurBuildingID in CurLoadBuilidData)
        {
            // Only data is loaded here; the visuals are created later by LoadGameMap.
            GetBuildingObject(CurBuildingID).LoadBuildingData(CurBuildingID);
        }
    }

    /// <summary>
    /// 保存地图数据
    /// </summary>
    public void SaveMapData()
    {
        string GuideStateIndex = string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID());
        // Nothing is saved until the player's GuideState key exists.
        if (!StateStorage.HasKey(GuideStateIndex))
            return;

        // Uses curMapData, so LoadGameMap must have succeeded first.
        string CurMapIndex = string.Format("{0}**{1}", CGameController.GetInstance().GetPlayerID(), curMapData.ID);
        StateStorage.SaveData<List<int>>(CurMapIndex, BuildingDictionary.Keys.ToList());
        foreach (var CurBuilding in BuildingDictionary)
        {
            CurBuilding.Value.SaveBuildingData();
        }
    }

    /// <summary>
    /// 得到所有当前地图建筑物的家具数据
    /// </summary>
    /// <param name="ConstructDataList"></param>
    public void GetAllBuildingFurnituer(out List<ConstructData> ConstructDataList)
    {
        ConstructDataList = new List<ConstructData>();
        foreach (var CurBuilding in BuildingDictionary)
        {
            // One entry per registered building; the building fills its furniture first, and then
            // the dictionary key is written into the byte field nCstId.
            ConstructData CurConstructData = new ConstructData();
            CurBuilding.Value.GetBuildingFurnituer(ref CurConstructData);
            CurConstructData.nCstId = (byte)CurBuilding.Key;
            ConstructDataList.Add(CurConstructData);
        }
    }

    /// <summary>
    /// 地图的帧更新
    /// </summary>
    public void ProcessTick()
    {
    }

    /// <summary>
    /// 创建角色场景特效
    /// </summary>
    /// <param name="ParentTransform"></param>
    public void PlayerMapSmokeEffect(Transform ParentTransform)
    {
        if (CurSmokeObject == null)
        {
            return;
        }
        // Falls back to the parent itself when it has no EffectPoint child.
        Transform CurEffctPostion = ParentTransform.Find("EffectPoint");
        if (CurEffctPostion == null)
        {
            CurEffctPostion = ParentTransform;
        }
        // There is only one smoke instance, so playing it here moves it away from wherever it was
        // last shown.
        CurSmokeObject.transform.SetParent(CurEffctPostion, false);
        UnityEngine.ParticleSystem[] particleEmitter = CurSmokeObject.GetComponentsInChildren<UnityEngine.ParticleSystem>();
        CurSmokeObject.SetActive(true);
        foreach (UnityEngine.ParticleSystem CurParticleEmitter in particleEmitter)
        {
            CurParticleEmitter.Play();
        }
    }

    /// <summary>
    /// 摧毁当前游戏地图管理对象
    /// </summary>
    public void DestoryGame()
    {
        // Emptying the dictionary makes the next LoadMapData build fresh building objects.
        // Forgetting the smoke makes the next LoadGameMap create a new one. BuildingObjectRoot and
        // curMapData are kept.
        BuildingDictionary.Clear();
        CurSmokeObject = null;
    }
}
