/*
 * Models one building: it loads the building's configuration and prefab, creates its furniture,
 * adds each furniture's properties into building-wide totals, spawns role characters tied to
 * furniture, keeps fixed-slot queues per furniture and saves furniture levels. LoadBuilding has to
 * run before the lookup and spawn methods, because they rely on CurBuildingData and
 * CurBuildingObject. LoadBuildingData can fill FurnitureDictionary beforehand, and CreateFurniture
 * then reuses those entries with their stored levels. A furniture ID packs an object ID and a slot
 * index as object*100+index, so 1203 is object 12, slot 3. Schedule calls spawn the characters for
 * the object IDs gathered in CurPlayerSet through the AddRoleData callback.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System.Linq;
using System;

/// <summary>
/// 建筑类
/// (classroom/dorm/...)
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CBuildingBase
{
    /// <summary>
    /// Set through the out parameter of LoadBuilding and null until then; CheckBuildingType treats
    /// null as a mismatch.
    /// </summary>
    private CBuildingData CurBuildingData;

    /// <summary>
    /// Instance of the building prefab; every furniture parent node is searched for under its
    /// transform.
    /// </summary>
    protected GameObject CurBuildingObject;

    /// <summary>
    /// 建筑属性
    /// </summary>
    public CBuildingData BuildingData {
        get
        {
            return CurBuildingData;
        }
    }

    /// <summary>
    /// 工作人员与家具ID对应集合
    /// </summary>
    protected Dictionary<UInt32, int> CurWorkerPlayerDictionary = new Dictionary<UInt32, int>();

    /// <summary>
    /// PlayerID缓存列表(as:产生动画人物用)
    /// </summary>
    protected HashSet<int> CurPlayerSet = new HashSet<int>();

    /// <summary>
    /// 家具集合
    /// </summary>
    protected Dictionary<int, CFurniture> FurnitureDictionary = new Dictionary<int, CFurniture>();

    /// <summary>
    /// 家具排队状态
    /// </summary>
    protected Dictionary<int, List<UInt32>> QueuingFurnitureDictionary = new Dictionary<int, List<UInt32>>();

    /// <summary>
    /// Running sum per property type over every CalculationProperty call; nothing here resets it,
    /// so adding the same furniture twice counts its values twice.
    /// </summary>
    private Dictionary<ArticlePropertyType_Enum, float> CurPropertyDictionary = new Dictionary<ArticlePropertyType_Enum, float>();

    /// <summary>
    /// 属性集合
    /// </summary>
    public Dictionary<ArticlePropertyType_Enum, float> PropertyDictionary
    {
        get
        {
            return CurPropertyDictionary;
        }
    }

    /// <summary>
    /// 获取建筑增加收益百分比
    /// </summary>
    /// <returns></returns>
    public virtual float GetBuildingIncomePercentage()
    {
        // The base building adds no income bonus, so the money multiplier starts at 1 plus the
        // player's gross earnings value.
        return 0;
    }

    /// <summary>
    /// 获取建筑升级费用减少百分比
    /// </summary>
    public virtual float GetBuildingUpgradeCostPercentage()
    {
        return 0;
    }

    /// <summary>
    /// 获取总收益
    /// </summary>
    /// <returns></returns>
    public virtual float GetBuildingGrossEarningsPercentage()
    {
        // Player-wide value read from the player controller, so every building sees the same gross
        // earnings bonus.
        return CPlayerController.GetInstance().PlayerData.PlayerPropetyDictionary[PropertyType_Enum.GrossEarningsType];
    }

    /// <summary>
    /// 计算建筑基础钱数
    /// </summary>
    /// <returns></returns>
    public virtual long CalculationBuildingTotalMoney()
    {
        // Base money comes from the summed MoneyType property and is 0 when no furniture supplied
        // it.
        float CurBuildingBaseMoney = 0;
        if (PropertyDictionary.ContainsKey(ArticlePropertyType_Enum.MoneyType))
        {
            CurBuildingBaseMoney = PropertyDictionary[ArticlePropertyType_Enum.MoneyType];
        }        
        // Example: money 200, income 0.1 and gross 0.5 give 200*1.6=320; the cast to long
        // truncates, so 333.7 becomes 333.
        return (long) (CurBuildingBaseMoney * (1 + GetBuildingIncomePercentage()+ GetBuildingGrossEarningsPercentage()));
    }

    protected virtual CFurniture GetFurnitureObject(int FurnitureID)
    {
        // Entries are created on demand, so an entry placed earlier by LoadBuildingData is reused
        // with its saved level.
        if (!FurnitureDictionary.ContainsKey(FurnitureID))
        {
            FurnitureDictionary.Add(FurnitureID, new CFurniture());
        }

        return FurnitureDictionary[FurnitureID];
    }

    /// <summary>
    /// 获取建筑物体
    /// </summary>
    /// <returns></returns>
    public GameObject GetBuindingObject()
    {
        if (CurBuildingObject == null)
        {
            return null;
        }
        return CurBuildingObject;
    }

    protected void CreateFurniture(int FurnitureID, bool DefaultState = true)
    {
        CFurniture CurFurniture = GetFurnitureObject(FurnitureID);
        // Default furniture is raised from level 0 to 1, but a saved higher level is kept;
        // unlockable furniture keeps level 0 and stays locked.
        if (CurFurniture.CurLevel == 0 && DefaultState)
        {
            CurFurniture.CurLevel = 1;
        }      
        CurFurniture.ID = FurnitureID;

        CurFurniture.RoleCountAction = AddRoleData;
        // Splits the packed ID: 1203 gives object 12 and slot index 3.
        int CurObjectID = FurnitureID / 100;
        int IndexObjectID = FurnitureID % 100;

        string CurParentRootPath = string.Format("ObjPointRoot/{0}", CurObjectID);
        // An object with a positive count in ObjectIDDictionary has one child node per slot,
        // numbered from 1, so 1203 resolves to "ObjPointRoot/12/4"; otherwise the path is
        // "ObjPointRoot/12".
        if (CurBuildingData.ObjectIDDictionary.ContainsKey(CurObjectID) && CurBuildingData.ObjectIDDictionary[CurObjectID] > 0)
        {
            CurParentRootPath = string.Format("ObjPointRoot/{0}/{1}", CurObjectID, IndexObjectID + 1);
        }

        CurFurniture.ParentRootTransform = CurBuildingObject.transform.Find(CurParentRootPath);
        // On a missing node the furniture is already in FurnitureDictionary with its level set,
        // but it adds no properties and nothing is saved.
        if (CurFurniture.ParentRootTransform == null)
        {
            DebugLog.LogError(string.Format("建筑id = {0}物品ID={1}父节点查找不到!!!(路径={2})", CurBuildingData.ID, FurnitureID / 100, CurParentRootPath));
            return;
        }

        //物品队列
        Transform CurQueueRootTransform = CurFurniture.ParentRootTransform.Find("QueuePoint");
        // A queue is built once per furniture with one slot per child of QueuePoint; 0 marks an
        // empty slot and index 0 is the front, so three children give [0,0,0].
        if (CurQueueRootTransform != null && !QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            QueuingFurnitureDictionary.Add(FurnitureID, new List<UInt32>());
            foreach (Transform ChildTransform in CurQueueRootTransform)
            {
                QueuingFurnitureDictionary[FurnitureID].Add(0);
            }
        }

        //创建物品(如果物品打开)
        CObjectData CurObjectData = null;
        CObjectDataMgr ObjectDataMgr = CGameDataMgr.Instance.ObjectDataMgr;
        CurFurniture.MaxLevel = ObjectDataMgr.GetObjectMaxLevel(CurObjectID);
        // The prefab is created only when a data row exists for this object at the furniture's
        // current level.
        if (ObjectDataMgr.GetObjectData(CurObjectID, CurFurniture.CurLevel, out CurObjectData))
        {
            CurFurniture.Create(CurObjectData.ObjectPrefab);
        }

        // The furniture first computes its own properties, and these are then added into the
        // building totals.
        CurFurniture.CalculationProperty();
        CalculationProperty(CurFurniture);

        // Saves after each furniture is created; SaveBuildingData returns without saving until the
        // guide state key exists.
        SaveBuildingData();
    }

    public void CalculationProperty(CFurniture Furniture)
    {
        // Keys missing from the totals start at 0 and are then increased, so values from several
        // pieces of furniture add up per property type.
        if (Furniture == null) { return; }
        foreach (KeyValuePair<ArticlePropertyType_Enum, float> KeyValue in Furniture.ArticlePropertyDictionary)
        {
            //初始化属性
            if (!CurPropertyDictionary.ContainsKey(KeyValue.Key))
            {
                CurPropertyDictionary.Add(KeyValue.Key, 0);
            }
            CurPropertyDictionary[KeyValue.Key] += KeyValue.Value;
        }
    }

    public bool LoadBuilding(int BuildingId, Transform BuildingRootTransfrom, bool FirstCreateState = false)
    {
        // Returns false when the ID has no configuration; the building object and furniture are
        // then never created.
        if (!CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(BuildingId, out CurBuildingData))
        {
            DebugLog.LogError(string.Format("建筑ID={0}数据配置错误!!!", BuildingId));
            return false;
        }

        // The building is parented under a child of the root whose name is the numeric building
        // ID.
        Transform BuildingParentTransfrom = BuildingRootTransfrom.Find(BuildingId.ToString());
        if (BuildingParentTransfrom == null)
        {
            DebugLog.LogError(string.Format("建筑ID={0}父节点查找不到!!!", BuildingId));
            return false;
        }

        //加载建筑物像
        AssetBundle BuildingBundle = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
        // The prefab named by BuildPrefab is loaded from the building asset bundle and
        // instantiated.
        CurBuildingObject = GameMain.instantiate(BuildingBundle.LoadAsset<UnityEngine.Object>(CurBuildingData.BuildPrefab)) as GameObject;
        CurBuildingObject.transform.SetParent(BuildingParentTransfrom.transform, false);

        //注册人物出入口点
        CBuildingPathManager.GetInstrance().RegisterBuildingPath(CurBuildingData.ID, CurBuildingObject.transform.Find("EnterTriggerPoint"));

        //默认拥有物品
        foreach (int DefaultObjectID in CurBuildingData.DefaultObjectIDList)
        {
            // Default objects are created with a level of at least 1.
            CreateFurniture(DefaultObjectID);
        }
        //可解锁物品
        foreach (int ObjectID in CurBuildingData.ObjectIDList)
        {
            // Unlockable objects keep their stored level, or 0 when none was loaded.
            CreateFurniture(ObjectID, false);
        }

        // CurPlayerSet is filled only through AddRoleData; on first creation with pending roles,
        // the schedule logic for this building type runs at once.
        if (FirstCreateState && CurPlayerSet.Count > 0)
        {
            CGameTimeManger.GameTimeManger.ExecuteGameScheduleLogicEvent(false, CurBuildingData.BuildingType);
        }

        return true;
    }
    /// <summary>
    /// 查找家具
    /// </summary>
    public bool GetFurniture(int ID, out CFurniture OutFurniture)
    {
        OutFurniture = null;
        if (FurnitureDictionary.ContainsKey(ID))
        {
            OutFurniture = FurnitureDictionary[ID];
            return true;
        }
        return false;
    }

    /// <summary>
    /// 查找角色工作家具
    /// </summary>
    /// <returns></returns>
    public bool GetWorkerWorkFurniture(UInt32 PlayerID, out CFurniture Furniture)
    {
        Furniture = null;
        if (CurWorkerPlayerDictionary.ContainsKey(PlayerID))
        {
            // Maps the worker to their furniture ID, then looks that furniture up.
            return GetFurniture(CurWorkerPlayerDictionary[PlayerID], out Furniture);
        }
        return false;
    }

    /// <summary>
    /// 查找工作家具角色
    /// </summary>
    public bool GetWorkerWorkFurniture(int FurnitureID, out uint PlayerID)
    {
        PlayerID = 0;
        // Linear scan that returns the first matching worker; with several workers on one
        // furniture, the one returned follows dictionary enumeration order.
        foreach (var KeyValue in CurWorkerPlayerDictionary)
        {
            if (KeyValue.Value == FurnitureID)
            {
                PlayerID = KeyValue.Key;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取建筑工作玩家ID列表
    /// </summary>
    /// <returns></returns>
    public virtual void GetBuildingPlayer(int ID, out List<UInt32> PlayerIDList)
    {
        // The base version ignores ID and returns a new list holding every registered worker.
        PlayerIDList = CurWorkerPlayerDictionary.Keys.ToList();
    }

    /// <summary>
    /// 建筑类型检查
    /// </summary>
    public bool CheckBuildingType(CDailyScheduleData DailyScheduleData)
    {
        if (CurBuildingData == null)
        {
            return false;
        }

        if (CurBuildingData.BuildingType != DailyScheduleData.BuildingType)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 将玩家加入家具的队列中
    /// </summary>
    public bool AddFurnitureQueuing(int FurnitureID, uint PlayerID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            // A newcomer takes the first empty slot whose next slot is also empty, or the last
            // slot if it is empty: [5,0,0] becomes [5,P,0], while [0,5,0] puts P at index 2.
            // Returns false when no slot qualifies or the furniture has no queue.
            for (int i = 0, count = QueuingFurnitureDictionary[FurnitureID].Count; i < count;i++)
            {
                 //当前位置为0
                if (QueuingFurnitureDictionary[FurnitureID][i] == 0)
                {
                    //最后一个位置
                    if (i + 1 == count)
                    {
                       QueuingFurnitureDictionary[FurnitureID][i] = PlayerID;
                       return true;
                    }
                    //当前位置的下一个位置为0
                    if (QueuingFurnitureDictionary[FurnitureID][i + 1] == 0)
                    {
                        QueuingFurnitureDictionary[FurnitureID][i] = PlayerID;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 通过ID查询索引(排队方式/前/后/无)
    /// </summary>
    public int GetFurnitureQueuingPlayerIDIndex(int FurnitureID, UInt32 PlayerID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            // Returns -1 when the player is not queued or the furniture has no queue.
            return QueuingFurnitureDictionary[FurnitureID].FindIndex(ID => ID == PlayerID);
        }        
        return -1;
    }

    /// <summary>
    /// 查询队列中空位数量
    /// </summary>
    /// <returns></returns>
    public int GetFurnitureQueuingPlayerIDCount(int FurnitureID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            // Counts the empty slots (0 entries); returns 0 when the furniture has no queue.
            return QueuingFurnitureDictionary[FurnitureID].FindAll(ID => ID == 0).Count;
        }
        return 0;
    }

    /// <summary>
    /// 是否向前移动
    /// </summary>
    public bool IsMoveForwardFurnitureQueuing(int FurnitureID, uint PlayerID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            var Index = GetFurnitureQueuingPlayerIDIndex(FurnitureID, PlayerID);
            // True only when the player is queued behind the front and the slot directly ahead is
            // empty.
            if (Index > 0 && QueuingFurnitureDictionary[FurnitureID][Index - 1] == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 前一个位置
    /// </summary>
    public bool MoveForwardFurnitureQueuing(int FurnitureID, uint PlayerID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            var Index = QueuingFurnitureDictionary[FurnitureID].FindIndex(ID => ID == PlayerID);
            // Moves the player one slot forward per call: [0,0,9] becomes [0,9,0], and a second
            // call gives [9,0,0].
            if (Index > 0 && QueuingFurnitureDictionary[FurnitureID][Index - 1] == 0)
            {
                QueuingFurnitureDictionary[FurnitureID][Index - 1] = PlayerID;
                QueuingFurnitureDictionary[FurnitureID][Index] = 0;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Remove指定玩家
    /// </summary>
    public bool RemoveFurniturePlayerQueuing(int FurnitureID, uint PlayerID)
    {
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID))
        {
            var Index = QueuingFurnitureDictionary[FurnitureID].FindIndex(ID => ID == PlayerID);
            if (Index >= 0)
            {
                // Frees the slot without compacting, so players behind it stay put until
                // MoveForwardFurnitureQueuing moves them.
                QueuingFurnitureDictionary[FurnitureID][Index] = 0;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Remove首位玩家
    /// </summary>
    public bool RemoveFurniturePlayerQueuing(int FurnitureID)
    {
        // Clears the front slot only if it is occupied; returns false for an empty front or a
        // queue with no slots.
        if (QueuingFurnitureDictionary.ContainsKey(FurnitureID) 
            && QueuingFurnitureDictionary[FurnitureID].Count > 0
            && QueuingFurnitureDictionary[FurnitureID][0] != 0)
        {
            QueuingFurnitureDictionary[FurnitureID][0] = 0;
            return true;
        }
        return false;
    }

    protected virtual void AddRoleData(int ID)
    {
        // Because this is a set, an object ID reported twice is spawned for once.
        CurPlayerSet.Add(ID);
    }

    /// <summary>
    ///产生玩家匹配当前任务
    /// </summary>
    /// <param name="OnTheHourState"></param>
    protected void SpawnPlayerCallback(bool OnTheHourState = true, RoleType_Enum RoleType = RoleType_Enum.WorkerType)
    {
        // With nothing pending, no characters are spawned.
        if (CurPlayerSet.Count == 0)
        {
            return;
        }

        uint CurPlayerID = 0;
        CFurniture Furntuire = null;
        Transform TargetRootTransform = null;

        //当前人物生成数量
        int CurSpawnPlayerNumber = 0;
        CObjectData CurObjectData = null;

        CBuildingPathManager BuildingPathManager = CBuildingPathManager.GetInstrance();
        CPlayerManager PlayerManager = CPlayerManager.GetInstance();
        CObjectDataMgr ObjectDatMgr = CGameDataMgr.Instance.ObjectDataMgr;
        
        foreach (int ObjectID in CurPlayerSet)
        {
            //查找ObjID(objID=物品ID+等级)
            if (!ObjectDatMgr.GetObjectData(ObjectID / 100, 1, out CurObjectData))
            {
                DebugLog.LogError(string.Format("ObjCsv表格数据ID ={0}查找不到!!!", ObjectID));
                continue;
            }

            //查找家具对象
            if (RoleType == RoleType_Enum.WorkerType && !GetFurniture(ObjectID, out Furntuire))
            {
                DebugLog.LogError(string.Format("当前建筑里面物件ID ={0}查找不到!!!", ObjectID));
                continue;
            }

            // Spawns RelatedRoleNumber characters for this object; for example, 2 gives two
            // spawns, each registered against ObjectID.
            CurSpawnPlayerNumber = CurObjectData.RelatedRoleNumber;
            while (CurSpawnPlayerNumber > 0)
            {
                // On the hour, spawning goes by building ID; otherwise it uses an explicit point,
                // which is a random spawn point for non-workers and the furniture's StaffSlot for
                // workers.
                if (OnTheHourState)
                {
                    CurPlayerID = PlayerManager.SpawnPlayer(CurObjectData.RelatedRoleId, RoleType, BuildingData.ID);
                }
                else
                {
                    TargetRootTransform = BuildingPathManager.GetRandSpawnPointTransform(true);
                    if (RoleType == RoleType_Enum.WorkerType)
                    {
                        TargetRootTransform = Furntuire.ParentRootTransform.Find("StaffSlot");
                    }
                    CurPlayerID = PlayerManager.SpawnPlayer(CurObjectData.RelatedRoleId, RoleType, TargetRootTransform);
                }

                --CurSpawnPlayerNumber;
                // The player is registered through Dictionary.Add, which throws if the same player
                // ID is added twice.
                AddBuildingPlayerData(CurPlayerID, ObjectID);
            }        
        }
        // Cleared so each pending set of objects spawns only once.
        CurPlayerSet.Clear();
    }


    /// <summary>
    /// 添加当前建筑工作(学生/家具ID)
    /// </summary>
    /// <param name="PlayerID"></param>
    /// <param name="FurnitureID"></param>
    protected virtual void AddBuildingPlayerData(uint PlayerID, int FurnitureID)
    {
        // Keyed by player, so a player works at one furniture while one furniture can hold several
        // players.
        CurWorkerPlayerDictionary.Add(PlayerID, FurnitureID);
    }

    /// <summary>
    /// NavMeshAgent刷新
    /// </summary>
    protected void RefershNavMeshAgent(bool WorkState = true)
    {
        CPlayerBase PlayerBase = null;
        CPlayerManager PlayerManager = CPlayerManager.GetInstance();
        // Switches the agent state for every registered worker; IDs that the player manager cannot
        // find are skipped.
        foreach (var Player in CurWorkerPlayerDictionary)
        {
            if (PlayerManager.GetPlayer(Player.Key, out PlayerBase))
            {
                PlayerBase.InvokeNavMeshAgent(BuildingData.ID, WorkState);
            }
        }
    }

    /// <summary>
    /// 执行任务
    /// </summary>
    public virtual bool ExecuteBuildingScheduledEvent(int CurTimeHour, int CurTimeMinute, CDailyScheduleData DailyScheduleData, bool FirstCreatState)
    {
        //检测时候为当前建筑
        if (!CheckBuildingType(DailyScheduleData))
        {
            return false;
        }

        //固定路径点
        ExecuteBuildingScheduledFixedPath(CurTimeHour, CurTimeMinute, DailyScheduleData, FirstCreatState);
        return true;
    }

    /// <summary>
    /// 执行时间计划事件-固定寻路点
    /// </summary>
    protected void ExecuteBuildingScheduledFixedPath(int CurTimeHour, int CurTimeMinute, CDailyScheduleData DailyScheduleData, bool FirstCreatState)
    {
        // OpenTime packs both hours: 820 gives opening hour 8 and closing hour 20.
        int CurOpenTimeHour = DailyScheduleData.OpenTime / 100;
        int CurCloseTimeHour = DailyScheduleData.OpenTime % 100;

        //开门时间事件
        if (CurTimeHour == CurOpenTimeHour && CurTimeMinute == 0)
        {
            SpawnPlayerCallback(true);
            //刷新NavMeshAgent
            RefershNavMeshAgent();
        }
        //关门时间事件
        else if (CurTimeHour == CurCloseTimeHour && CurTimeMinute == 0)
        {
            //刷新NavMeshAgent
            RefershNavMeshAgent(false);
        }
        //是否开门
        else if (CurTimeHour >= CurOpenTimeHour && CurTimeHour < CurCloseTimeHour)
        {                 
            // On first creation, characters spawn at explicit points instead of the on-the-hour
            // path.
            SpawnPlayerCallback(!FirstCreatState);
        }
    }

    /// <summary>
    /// 交互事件(如-干活类型/家具类型-是随机的，如果不随机需要自己定义阅读家具列表)
    /// </summary>
    public bool GetInteractiveFurniture(int ObjectType,  ref int InteractiveIndex, out int OutActionQueenType, out List<CFurniture> OutFurnitureList)
    {
        OutFurnitureList = null;
        OutActionQueenType = 0;
        int RandomMasterIndex = 0;
        CObjectData CurObjectData = null;
        List<KeyValuePair<int, int>> CurActionQeneuType = null;
        CObjectDataMgr ObjectDatMgr = CGameDataMgr.Instance.ObjectDataMgr;

        // Actiontype 0 picks an action entry at random; any other value walks ActionQueenList in
        // order using InteractiveIndex.
        if (BuildingData.Actiontype == 0)
        {
            // Random mode resets the caller's index to -1.
            InteractiveIndex = -1;
            //类型家具列表
            List<CFurniture> FurnitureList = new List<CFurniture>();
            //有效家具
            CurActionQeneuType = BuildingData.ActionQueenList.FindAll(Value =>
            {
                // This predicate also fills FurnitureList as a side effect; it keeps only unlocked
                // furniture (level above 0) of the entry's object whose type matches, and a
                // negative ObjectType matches any type. Entries sharing a key add the same
                // furniture more than once.
                return FurnitureDictionary.Values.ToList().FindAll((ObjectValue) =>
                {
                    int CurObjectID = ObjectValue.ID / 100;
                    if (ObjectValue.CurLevel == 0 || CurObjectID != Value.Key)
                    { 
                        return false;
                    }
                    if (!ObjectDatMgr.GetObjectData(CurObjectID, 1, out CurObjectData))
                    {
                        return false;
                    }

                    bool Result = CurObjectData.ObjectType == ObjectType || ObjectType < 0;
                    if (Result)
                    {
                        FurnitureList.Add(ObjectValue);
                    }

                    return Result;
                }

                ).Count > 0;
            });
          

            int MaxCount = CurActionQeneuType.Count;
            // When no entry has matching furniture, returns true with a null list and action type
            // 0.
            if (MaxCount == 0)
            {
                return true;
            }

            // The integer Random.Range excludes its upper bound, so the index lies in
            // 0..MaxCount-1.
            RandomMasterIndex = UnityEngine.Random.Range(0, MaxCount);
            KeyValuePair<int, int> CurActionData = CurActionQeneuType[RandomMasterIndex];

            OutActionQueenType = CurActionData.Value;
            // Narrows the collected furniture to the object of the chosen entry.
            OutFurnitureList = FurnitureList.FindAll(FurnitureValue => FurnitureValue.ID / 100 == CurActionData.Key);
        }
        else if (InteractiveIndex < BuildingData.ActionQueenList.Count)
        {
            //顺序
            var CurActionData = BuildingData.ActionQueenList[InteractiveIndex];         
            // Uses the same filter as random mode, applied to the entry at the current index.
            OutFurnitureList = FurnitureDictionary.Values.ToList().FindAll((ObjectValue) =>
            {

                if (ObjectValue.CurLevel == 0 || ObjectValue.ID / 100 != CurActionData.Key)
                {
                    return false;
                }
                if (!ObjectDatMgr.GetObjectData(ObjectValue.ID/100, 1, out CurObjectData))
                {
                    return false;
                }

                return CurObjectData.ObjectType == ObjectType || ObjectType < 0;
            });
     
            OutActionQueenType = CurActionData.Value;
            // The caller passes the advanced index back on the next call; once it reaches the list
            // length, the method returns false.
            InteractiveIndex = InteractiveIndex + 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 载入建筑数据(玩家家具)
    /// </summary>
    /// <param name="ID"></param>
    public void LoadBuildingData(int ID)
    {
        CObjectData OutObjectData = null;
        CObjectDataMgr ObjectDatMgr = CGameDataMgr.Instance.ObjectDataMgr;

        // Storage key has the form "playerID=buildingID".
        string ClassrmoomStateKey = string.Format("{0}={1}", CGameController.GetInstance().GetPlayerID(), ID);
        //LoadData
        if (StateStorage.HasKey(ClassrmoomStateKey))
        {            
            // Drops stored furniture whose object has no level-1 data row and clamps levels into
            // 0..MaxLevel. Dictionary.Add throws on an ID already present, so this needs an empty
            // FurnitureDictionary, for example before LoadBuilding.
            foreach (CFurniture Furniture in StateStorage.LoadData<List<CFurniture>>(ClassrmoomStateKey).FindAll(Value=> ObjectDatMgr.GetObjectData(Value.ID/100, 1, out OutObjectData)))
            {
                Furniture.MaxLevel = ObjectDatMgr.GetObjectMaxLevel(Furniture.ID / 100);
                Furniture.CurLevel = Mathf.Clamp(Furniture.CurLevel, 0, Furniture.MaxLevel);
                FurnitureDictionary.Add(Furniture.ID, Furniture);
            }
        }
        else
        {
            CPlayerController PlayerController = CPlayerController.GetInstance();
            // Without stored state, levels come from the player's map data, keyed by the building
            // ID cast to byte.
            if (PlayerController.PlayerData.CurMapData.CstDataMap.ContainsKey((Byte)ID))
            {
                CFurniture CurFurniture = null;
                // This local shadows the field, which is why the insert below goes through
                // this.FurnitureDictionary.
                var FurnitureDictionary = PlayerController.PlayerData.CurMapData.CstDataMap[(Byte)ID].WidgetDataMap;
                foreach (ushort ListKey in FurnitureDictionary.Keys.ToList().FindAll(Value => ObjectDatMgr.GetObjectData(Value / 100, 1, out OutObjectData)))
                {
                    CurFurniture = new CFurniture();
                    CurFurniture.ID = ListKey;
                    // Clamps the map level to the object's maximum, so level 7 with a maximum of 5
                    // becomes 5; MaxLevel itself is set later by CreateFurniture.
                    CurFurniture.CurLevel = Mathf.Clamp(FurnitureDictionary[ListKey], 0, ObjectDatMgr.GetObjectMaxLevel(ListKey/100));
                    this.FurnitureDictionary.Add(ListKey, CurFurniture);
                }
            }
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveBuildingData()
    {
        //是否完成新手教学
        if (!StateStorage.HasKey(string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID())))
        {
            // Nothing is saved before the guide state key exists for this player.
            return;
        }
        string ClassrmoomStateKey = string.Format("{0}={1}", CGameController.GetInstance().GetPlayerID(), BuildingData.ID);
        // Saves every furniture entry, including locked ones at level 0, under the same key that
        // LoadBuildingData reads.
        StateStorage.SaveData(ClassrmoomStateKey, FurnitureDictionary.Values.ToList());
    }

    /// <summary>
    /// 获取当前建筑家具(GameMain调用)
    /// </summary>
    public void GetBuildingFurnituer(ref ConstructData CurConstructData)
    {
        //当前已创建的建筑物件信息
        foreach (CFurniture CurFurniture in FurnitureDictionary.Values.ToList().FindAll(Value => Value.CurLevel > 0))
        {
            // Only unlocked furniture is reported; the ID is cast to ushort and the level to byte.
            CurConstructData.WidgetDataMap.Add((UInt16)CurFurniture.ID, (Byte)CurFurniture.CurLevel);
        }
    }

    /// <summary>
    /// 当前学生符合当前建筑
    /// </summary>
    public virtual bool CheckBuildingConform(uint PlayerID, CDailyScheduleData DailyScheduleData)
    {
        //checkSchool
        return CheckBuildingType(DailyScheduleData);
    }

    /// <summary>
    /// 玩家任务检测(包含已经解锁的/副本/公会/大学)
    /// </summary>
    public bool CheckGameTaskState(CTaskData CurTaskData, out int CurTaskNum)
    {
        // Counts furniture of the task's object at or above the required level; the method returns
        // true in every case.
        CurTaskNum = FurnitureDictionary.Values.ToList().FindAll(Value => Value.ID / 100 == CurTaskData.ObjectID && Value.CurLevel >= CurTaskData.ObjectParam).Count;
        return true;
    }

    /// <summary>
    /// 检测当前任务状态(包含：家具解锁/物件升级/任务完成状态)
    /// </summary>
    public bool CheckGameTaskState(CTaskData CurTaskData)
    {
        // True when at least one furniture of the task's object is still below the required level.
        return FurnitureDictionary.Values.ToList().FindAll(Value => Value.ID / 100 == CurTaskData.ObjectID && Value.CurLevel < CurTaskData.ObjectParam).Count > 0;
    }

    /// <summary>
    /// 销毁建筑(退出游戏调用)
    /// </summary>
    public virtual void DestoryBuilding()
    {
        // Clears furniture, pending roles and workers; the queues, property totals and building
        // object are left as they are.
        FurnitureDictionary.Clear();
        CurPlayerSet.Clear();
        CurWorkerPlayerDictionary.Clear();
    }
}
