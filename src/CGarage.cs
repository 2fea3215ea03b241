/*
 * Garage building that tracks firemen by furniture and sends out fire trucks. Truck furniture
 * (ObjectType 119) registers an empty crew list. On the time manager's attendance event, the
 * garage picks a truck with no crew and gathers four firemen not already out, across all garages.
 * A coroutine then calls the crew to the truck, drives a spawned truck along a random path and
 * back, pays income and releases the crew. AttendancePlayerIDList and FireTruckDictionary are the
 * shared state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using SWS;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CGarage : CBuildingBase
{
    CPlayerTopUI PlayerTopUI = null;
    // 当前任职人员列表
    Dictionary<int, HashSet<uint>> CurPlayerFiremanDictioary = new Dictionary<int, HashSet<uint>>();
    /// <summary>
    /// IDs of firemen currently on a dispatch; they are left out of new crews.
    /// </summary>
    List<uint> AttendancePlayerIDList = new List<uint>();
    // 消防车配员列表
    Dictionary<int, List<uint>> FireTruckDictionary = new Dictionary<int, List<uint>>();

    // 构造函数
    public CGarage()
    {
        PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
        // 事件绑定
        CGameTimeManger.GameTimeManger.FireTruckAttendanceAction = OnFireTruckAttendanceEvent;
    }

    // 获取家具
    protected override CFurniture GetFurnitureObject(int FurnitureID)
    {
        CObjectData ObjectData = null;
        CFurniture Furniture = base.GetFurnitureObject(FurnitureID);
        if (CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(FurnitureID / 100, 1, out ObjectData))
        {
            // 消防车
            if (ObjectData.ObjectType == 119)
            {
                Furniture.FireTruckAction = RegisteredAttendanceEvent;
            }
        }
        return Furniture;
    }

    // 增加角色数据
    protected override void AddRoleData(int ID)
    {
        base.AddRoleData(ID);
        SpawnPlayerCallback(true, RoleType_Enum.FiremanType);
    }

    // 检测建筑配有日程表类型
    public override bool CheckBuildingConform(uint PlayerID, CDailyScheduleData DailyScheduleData)
    {
        return CheckBuildingType(DailyScheduleData);
    }

    // 增加建筑玩家
    protected override void AddBuildingPlayerData(uint PlayerID, int FurnitureID)
    {
        if (!CurPlayerFiremanDictioary.ContainsKey(FurnitureID))
        {
            CurPlayerFiremanDictioary.Add(FurnitureID, new HashSet<uint>());
        }
        CurPlayerFiremanDictioary[FurnitureID].Add(PlayerID);
    }

    // 获取建筑玩家人数
    public override void GetBuildingPlayer(int ID, out List<uint> PlayerIDList)
    {
        PlayerIDList = new List<uint>();
        // A negative ID returns every assigned fireman in the garage; an unknown ID returns an
        // empty list.
        if (ID < 0)
        {
            // 传回所有配置人员
            foreach (var Value in CurPlayerFiremanDictioary)
            {
                PlayerIDList.AddRange(Value.Value);
            }
        }
        else if (CurPlayerFiremanDictioary.ContainsKey(ID))
        {
            PlayerIDList.AddRange(CurPlayerFiremanDictioary[ID]);
        }
    }

    // 注册消防车出勤事件
    void RegisteredAttendanceEvent(CFurniture Furniture)
    {
        if (Furniture == null)
        {
            return;
        }
        splineMove spMove = Furniture.FurnitureObject.GetComponent<splineMove>();
        if (spMove == null)
        {
            DebugLog.LogError("消防车上没有挂载 splineMove 脚本");
            return;
        }
        // Turns looping off so the path is driven once each way.
        spMove.loopType = splineMove.LoopType.none;
        if (!FireTruckDictionary.ContainsKey(Furniture.ID))
        {
            FireTruckDictionary.Add(Furniture.ID, new List<uint>());
        }
    }

    // 消防车出勤事件
    private void OnFireTruckAttendanceEvent()
    {
        DebugLog.LogWarning("消防车出勤事件!!!");
        // 检查可用的消防车投递器
        int CurFurnitureID = 0;
        foreach (var Value in FireTruckDictionary)
        {
            if (Value.Value.Count == 0)
            {
                CurFurnitureID = Value.Key;
                break;
            }
        }
        if (CurFurnitureID == 0 || (FireTruckDictionary.Values.ToList()).Find((List<uint> Value) => { return Value.Count == 0; }) == null)
        {
            return;
        }
        List<CBuildingBase> BuildingList = null;
        // 获取所有车库
        CGameMapManager.GetInstance().GetBuilding(BuildingType_Enum.GarageType, out BuildingList);
        if (BuildingList.Count == 0)
        {
            return;
        }
        // 分配消防员
        List<uint> CurPlayerIDList = null;
        bool bFullState = false;
        // First looks for a garage whose list for this truck has at least 4 firemen, none of them
        // already out, and then takes the first 4. The lambda leaves that garage's list in
        // CurPlayerIDList. Otherwise it fills the crew from every garage's staff, skipping anyone
        // already out, until the count reaches 4.
        if(BuildingList.Find((CBuildingBase Value) => { Value.GetBuildingPlayer(CurFurnitureID, out CurPlayerIDList); return CurPlayerIDList.Count >= 4 && AttendancePlayerIDList.FindIndex((uint ID)=> { return CurPlayerIDList.Contains(ID); }) == -1; }) == null)
        {
            foreach(var Building in BuildingList)
            {
                Building.GetBuildingPlayer(-1, out CurPlayerIDList);
                foreach(var PlayerID in CurPlayerIDList)
                {
                    if (!AttendancePlayerIDList.Contains(PlayerID)) 
                    {
                        FireTruckDictionary[CurFurnitureID].Add(PlayerID);
                        if(FireTruckDictionary[CurFurnitureID].Count == 4)
                        {
                            bFullState = true;
                            break;
                        }
                    }
                }
                if (bFullState)
                {
                    break;
                }
            }
        }
        else
        {
            FireTruckDictionary[CurFurnitureID].AddRange(CurPlayerIDList.GetRange(0, 4));
        }
        // 警求人数小于4个不予出勤
        if (FireTruckDictionary[CurFurnitureID].Count < 4 || FireTruckDictionary[CurFurnitureID].FindAll((uint Value) => { CPlayerBase Player = null; return CPlayerManager.GetInstance().GetPlayer(Value, out Player); }).Count < FireTruckDictionary[CurFurnitureID].Count)
        {
            FireTruckDictionary[CurFurnitureID].Clear();
            return;
        }
        // The crew is marked as out before the coroutine starts, so another event cannot pick
        // them.
        AttendancePlayerIDList.AddRange(FireTruckDictionary[CurFurnitureID]);
        GameMain.Instance.StartCoroutine(ExecuteFireTruckAttendanceBehaviourLogic(CurFurnitureID));
    }

    /// <summary>
    /// 执行出勤消防车行为逻辑
    /// </summary>
    /// <returns></returns>
    private IEnumerator ExecuteFireTruckAttendanceBehaviourLogic(int FireTruckID)
    {
        CFurniture CurFurniture = null;
        if (GetFurniture(FireTruckID, out CurFurniture))
        {
            CObjectData CurFireTruckData = null;
            Transform CurWaypointTransform = CurFurniture.ParentRootTransform.Find("Waypoint");
            if (CurWaypointTransform != null && CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(CurFurniture.ID / 100, CurFurniture.CurLevel, out CurFireTruckData))
            {
                // 路线是随机的
                int Count = CurWaypointTransform.childCount;
                // One child of Waypoint is chosen at random as the route.
                if (Count > 0)
                {
                    PathManager CurPathMgr = CurWaypointTransform.GetChild(UnityEngine.Random.Range(0, Count)).GetComponent<PathManager>();
                    if (CurPathMgr != null)
                    {
                        // 讲消防员设置到出勤点上
                        CPlayerBase FirePlayer = null;
                        List<CPlayerBase> FirePlayerList = new List<CPlayerBase>();
                        foreach (var ID in FireTruckDictionary[FireTruckID])
                        {
                            if (CPlayerManager.GetInstance().GetPlayer(ID, out FirePlayer))
                            {
                                // FreeState with the truck ID sets each fireman's pending dispatch
                                // and breaks their current waits.
                                FirePlayer.SetPlayerAction((int)RoleState_Enum.FreeState, FireTruckID);
                                FirePlayerList.Add(FirePlayer);
                            }
                        }
                        // Waits until exactly 4 crew members report CalculationState, which each
                        // fireman sets on reaching the truck.
                        yield return new WaitUntil(()=> FirePlayerList.FindAll((CPlayerBase Value)=>Value.PlayerAction == (int)RoleState_Enum.CalculationState).Count == 4);
                        // 动画时间
                        float Duration = CurFireTruckData.Time;
                        // 生成消防车
                        AssetBundle CurMapAssetbundle = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
                        GameObject CurFireTruckObject = GameMain.instantiate(CurMapAssetbundle.LoadAsset(CurFireTruckData.ObjectPrefab)) as GameObject;
                        CurFireTruckObject.transform.SetParent(CurFurniture.ParentRootTransform, false);
                        // The parked model is hidden while the spawned truck drives, and shown
                        // again once it is back.
                        CurFurniture.FurnitureObject.SetActive(false);
                        splineMove CurSplineMove = CurFireTruckObject.GetComponent<splineMove>();
                        CurSplineMove.SetPath(CurPathMgr);
                        // 等待消防车的移动到终点
                        yield return new WaitUntil(() => (CurSplineMove.currentPoint == CurSplineMove.pathContainer.GetWaypointCount() - 1));
                        // 等待回合时间
                        yield return new WaitForSecondsRealtime(Duration);
                        // 反转路线开始移动
                        CurSplineMove.reverse = true;
                        CurSplineMove.StartMove();
                        // 等待消防车的移动到终点
                        yield return new WaitUntil(() => (CurSplineMove.currentPoint == 0));
                        CurFurniture.FurnitureObject.SetActive(true);
                        // 销毁消防车
                        GameObject.Destroy(CurFireTruckObject);
                        // 回到原位消领报酬
                        foreach (var Player in FirePlayerList)
                        {
                            // SchedulingState releases each fireman from the wait at the truck.
                            Player.SetPlayerAction((int)RoleState_Enum.SchedulingState);
                        }
                        if (CurFireTruckData.EventType == (int)InteractiveEventType_Enum.IncomeEventType)
                        {
                            CLocalPlayerData meData = CPlayerController.GetInstance().PlayerData;
                            long OldPlayerCoin = meData.PlayerCoin;
                            meData.ChangePlayerCoin(CalculationBuildingTotalMoney());
                            PlayerTopUI.AddMoneyIconUI(meData.PlayerCoin - OldPlayerCoin, CurFurniture.FurnitureObject.transform.position);
                        }
                        // 等待移动到用户场景
                        yield return new WaitUntil(() => FirePlayerList.FindAll((CPlayerBase Value) => { return Value.PlayerAction == -1; }).Count == 4);
                    }
                }
            }
        }
        // 出勤员工清除
        foreach (var ID in FireTruckDictionary[FireTruckID])
        {
            AttendancePlayerIDList.Remove(ID);
        }
        FireTruckDictionary[FireTruckID].Clear();
        yield break;
    }
}
