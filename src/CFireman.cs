/*
 * Runs one fireman as an endless coroutine. It picks a daily-schedule building, walks there, then
 * steps through the building's furniture groups: it joins a queue when others are waiting, claims
 * a free furniture slot, snaps into that slot to play the start and end actions, and walks back to
 * where it stood. A fire-truck dispatch arrives through SetPlayerAction as FreeState plus a
 * furniture ID; that breaks every wait, sends the next building pick to the first garage, and on
 * reaching that furniture waits in CalculationState until SchedulingState is set.
 * CurInteractiveFurniture and CurPlayerSlotTransform carry the claimed furniture from
 * RandomDailyScheduleObject to ExecuteBehaviourLogic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CFireman : CPlayerBase
{
    /// <summary>
    /// Fetched once in the constructor and used for the countdown icon and the money popup.
    /// </summary>
    CPlayerTopUI PlayerTopUI = null;
    /// <summary>
    /// Nonzero while a dispatch to that furniture is pending. It is set only by SetPlayerAction
    /// with FreeState, and cleared when the behaviour loop finds no furniture list while in
    /// SchedulingState.
    /// </summary>
    int AttendanceFurnitureID = 0;
    CDailyScheduleData CurDailyScheduleData = null;
    /// <summary>
    /// Holds the furniture ID during an interaction and goes back to 0 afterwards.
    /// RandomDailyScheduleObject refuses any furniture whose ID equals it.
    /// </summary>
    int CurInteractiveID = 0;
    CFurniture CurInteractiveFurniture = null;
    Transform CurPlayerSlotTransform = null; // 工作位置
    /// <summary>
    /// Written only at the end of RandomDailyScheduleBuilding. The method works on a local of the
    /// same name, so this field changes only once a building has been found.
    /// </summary>
    CBuildingBase CurActionBuilding = null;

    public CFireman(CPlayerData playerData) : base(playerData)
    {
        PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
    }
    // 创建
    public override void CreatePlayer(Transform SpawnPointTransform, int BuildingID = -1)
    {
        base.CreatePlayer(SpawnPointTransform, BuildingID);
        // The enumerator is kept in the base field as well as being handed to GameMain.SC.
        BehaviourLogicIenumerator = ExecuteBehaviourLogic();
        GameMain.SC(BehaviourLogicIenumerator);
    }

    // 选择日程安排
    IEnumerator RandomDailyScheduleBuilding()
    {
        CurDailyScheduleData = null;
        CBuildingBase CurActionBuilding = null;
        CGameMapManager GameMapManager = CGameMapManager.GetInstance();
        // Polls once per real-time second until a building is found. A pending dispatch seen while
        // in FreeState overrides the schedule result: it switches to AssignmentState, drops the
        // schedule data and targets the first garage. If no garage exists, polling continues.
        while (CurActionBuilding == null)
        {
            GameMapManager.GetDailyScheduleBuilding(PlayerData.PlayerID, out CurActionBuilding, out CurDailyScheduleData);
            yield return new WaitForSecondsRealtime(1f);
            if (AttendanceFurnitureID != 0 && CurPlayerAction == (int)RoleState_Enum.FreeState)
            {
                CurPlayerAction = (int)RoleState_Enum.AssignmentState;
                CurDailyScheduleData = null;
                List<CBuildingBase> BuildingList = null;
                if (GameMapManager.GetBuilding(BuildingType_Enum.GarageType, out BuildingList))
                {
                    CurActionBuilding = BuildingList[0];
                }
            }
        }
        this.CurActionBuilding = CurActionBuilding;
        // Only sets up navigation toward the building; the caller starts the movement and waits
        // for arrival.
        InvokeNavMeshAgent(CurActionBuilding.BuildingData.ID, true);
    }

    // 等待队列物品
    IEnumerator WaitDailyScheduleQueueObject(List<CFurniture> FurnitureList)
    {
        // Becomes true once the building reports that this player may move forward. After that,
        // each pass aims one queue point closer and tells the building the step was taken.
        bool bMoveState = false;
        // The children of QueuePoint are the queue positions, and the player's queue index picks
        // the child. If QueuePoint is missing, the loop never runs.
        Transform QueuePointTransform = FurnitureList[0].ParentRootTransform.Find("QueuePoint");
        while (QueuePointTransform != null)
        {
            int CurPlayerIDIndex = CurActionBuilding.GetFurnitureQueuingPlayerIDIndex(FurnitureList[0].ID, PlayerData.PlayerID);
            // Example: index 2 reported after a forward signal becomes 1, so the player walks to
            // QueuePoint child 1.
            if (bMoveState && CurPlayerIDIndex > 0)
            {
                CurPlayerIDIndex--;
            }
            Transform CurQueuintTransform = QueuePointTransform.GetChild(CurPlayerIDIndex);
            PlayerNavMeshAgent.enabled = true;
            SetNavMeshAgent(CurQueuintTransform.position);
            StartPlayerMove(false);
            // Ends on arrival, or early when a dispatch sets FreeState.
            yield return new WaitUntil(() => { return !IsMovingState() || CurPlayerAction == (int)RoleState_Enum.FreeState; });
            if (CurPlayerAction != (int)RoleState_Enum.FreeState)
            {
                StopPlayerMove();
                PlayerNavMeshAgent.enabled = false;
				PlayerObject.transform.DORotateQuaternion(CurQueuintTransform.rotation, 1);
                yield return new WaitForSecondsRealtime(1f);
                if(bMoveState)
                {
                    CurActionBuilding.MoveForwardFurnitureQueuing(FurnitureList[0].ID, PlayerData.PlayerID);
                }
                // The head of the queue waits until no one is using the furniture. It then retries
                // removing the queue head every 0.1 s until that succeeds, and leaves so the
                // caller can claim the furniture.
                if (CurPlayerIDIndex == 0)
                {
                    yield return new WaitUntil(() =>
                    {
                        return FurnitureList[0].InteractivePalyerIDSet.Count == 0 || CurPlayerAction == (int)RoleState_Enum.FreeState;
                    });
                    if (CurPlayerAction != (int)RoleState_Enum.FreeState)
                    {
                        while (!CurActionBuilding.RemoveFurniturePlayerQueuing(FurnitureList[0].ID))
                        {
                            yield return new WaitForSecondsRealtime(0.1f);
                        }
                        break;
                    }
                }
                else
                {
                    // Everyone else waits for the building's forward signal, or for a pending
                    // dispatch.
                    yield return new WaitUntil(() =>
                    {
                        return CurActionBuilding.IsMoveForwardFurnitureQueuing(FurnitureList[0].ID, PlayerData.PlayerID) || AttendanceFurnitureID != 0;
                    });
                    bMoveState = true;
                }
            }
            // On a dispatch, re-enables the agent and removes this player from the queue before
            // giving up.
            if (CurPlayerAction == (int)RoleState_Enum.FreeState)
            {
                PlayerNavMeshAgent.enabled = true;
                CurActionBuilding.RemoveFurniturePlayerQueuing(FurnitureList[0].ID, PlayerData.PlayerID);
                break;
            }
        }
        yield break;
    }

    /// <summary>
    /// 随机每个时间段日程表上的物品
    /// </summary>
    IEnumerator RandomDailyScheduleObject(int ActionQueenType, List<CFurniture> FurnitureList)
    {
        // Clearing this first means that any early exit, or running through every candidate,
        // returns null and the caller skips the interaction.
        CurInteractiveFurniture = null;
        int FurnitureIndex = 0;
        int FurnitureCount = FurnitureList.Count;

        while (FurnitureIndex < FurnitureCount)
        {
            if (CurPlayerAction == (int)RoleState_Enum.FreeState)
            {
                break;
            }
            // 选择家具
            if (ActionQueenType == (int)QueenType_Enum.UnawareType)
            {
                CurInteractiveFurniture = FurnitureList[UnityEngine.Random.Range(0, FurnitureCount)];
            }
            else
            {
                CurInteractiveFurniture = FurnitureList[FurnitureIndex];
            }
            // 找到出勤家具
            if (AttendanceFurnitureID != 0)
            {
                CFurniture Furniture = FurnitureList.Find((CFurniture Value) => { return Value.ID == AttendanceFurnitureID; });
                if (Furniture != null)
                {
                    CurInteractiveFurniture = Furniture;
                }
            }

            FurnitureIndex++;

            // 寻找员工插槽
            CurPlayerSlotTransform = CurInteractiveFurniture.ParentRootTransform.Find("NpcSlot");
            // Capacity is the number of NpcSlot children, or 1 when NpcSlot has none. Example: 3
            // slot children and 3 IDs already in the set means the furniture is full and is
            // skipped.
            int CurMaxSlotCount = 1;
            // 角色插槽列表，如果有插槽才是有效数据
            if (CurPlayerSlotTransform.childCount > 0)
            {
                CurMaxSlotCount = CurPlayerSlotTransform.childCount;
            }
            // 检查是否重复执行和人数达到上限
            if (CurInteractiveID != CurInteractiveFurniture.ID && CurInteractiveFurniture.InteractivePalyerIDSet.Count < CurMaxSlotCount)
            {
                // Adding the ID is the claim. ExecuteBehaviourLogic removes it after the
                // interaction, or right away when object data is missing.
                CurInteractiveFurniture.InteractivePalyerIDSet.Add(PlayerData.PlayerID);
                break;
            }
            else
            {
                CurInteractiveFurniture = null;
                yield return new WaitForSecondsRealtime(1f);
                // 找不到家具重头开始
                if (AttendanceFurnitureID != 0 && FurnitureIndex >= FurnitureCount)
                {
                    FurnitureIndex = 0;
                }
            }
        }
    }

    // 寻找触发点
    Transform GetTriggetPointTransform()
    {
        Transform TriggerPointDad = CurInteractiveFurniture.ParentRootTransform.Find("TriggerPoint");
        if (TriggerPointDad.childCount > 0) {
            // The nth claimer gets TriggerPoint child n-1, since the caller's own ID is already in
            // the set. With more claimers than children, child 0 is used. Example: 2 children and
            // 3 claimers gives child 0. With no children, TriggerPoint itself is the target.
            Transform Result = CurInteractiveFurniture.InteractivePalyerIDSet.Count <= TriggerPointDad.childCount ? TriggerPointDad.GetChild(CurInteractiveFurniture.InteractivePalyerIDSet.Count - 1) : null;
            if (Result == null)
            {
                Result = TriggerPointDad.GetChild(0);
            }
            return Result;
        }
        return TriggerPointDad;
    }

    // 执行行为逻辑
    protected override IEnumerator ExecuteBehaviourLogic()
    {
        while (true)
        {
            // Read once per cycle. When set, timed actions are capped by the time left in the
            // schedule.
            bool bScheduleLogicEvent = CGameTimeManger.GameTimeManger.FirstScheduleLogicEvent;
            // 选择日程建筑
            do
            {
                yield return RandomDailyScheduleBuilding();
                StartPlayerMove(false);
                yield return new WaitUntil(()=> { return !IsMovingState() || CurPlayerAction == (int)RoleState_Enum.FreeState; });
                StopPlayerMove();
            } while (CurPlayerAction == (int)RoleState_Enum.FreeState);
            // 重复每个时间段
            bool bActionState = true;
            // Passed by ref so GetInteractiveFurniture can advance it. A false bActionState makes
            // this the last group handled at this building.
            int InteractiveIndex = 0;
            while (bActionState)
            {
                int CurObjectType = -1;
                if (CurDailyScheduleData != null)
                {
                    CurObjectType = CurDailyScheduleData.ObjectType;
                }
                int ActionQueenType;
                List<CFurniture> FurnitureList;
                // 检查是否重复
                bActionState = CurActionBuilding.GetInteractiveFurniture(CurObjectType, ref InteractiveIndex, out ActionQueenType, out FurnitureList);
                if (FurnitureList == null)
                {
                    // Coming back from a dispatch, the player is still in SchedulingState with the
                    // ID set. Setting the action to -1 is the signal the garage's coroutine waits
                    // for before it releases the crew.
                    if (CurPlayerAction == (int)RoleState_Enum.SchedulingState && AttendanceFurnitureID != 0)
                    {
                        CurPlayerAction = -1;
                        AttendanceFurnitureID = 0;
                    }
                    break;
                }
                int ObjectCount = FurnitureList.Count;
                if (ObjectCount == 0)
                {
                    break;
                }
                // 如果有其他玩家在排队的话
                if (InteractiveIndex > 0 && ObjectCount == 1 && CurActionBuilding.GetFurnitureQueuingPlayerIDCount(FurnitureList[0].ID) > 0)
                {
                    if (!CurActionBuilding.AddFurnitureQueuing(FurnitureList[0].ID, PlayerData.PlayerID))
                    {
                        break;
                    }
                    yield return WaitDailyScheduleQueueObject(FurnitureList);
                }
                // 随机物品
                yield return RandomDailyScheduleObject(ActionQueenType, FurnitureList);
                if (CurInteractiveFurniture != null && CurPlayerSlotTransform != null)
                {
                    CurInteractiveID = CurInteractiveFurniture.ID;
                    PlayerNavMeshAgent.enabled = true;
                    Transform CurTriggetPoint = GetTriggetPointTransform();
                    SetNavMeshAgent(CurTriggetPoint.position);
                    StartPlayerMove(false);
                    yield return new WaitUntil(()=> { return !IsMovingState() || CurPlayerAction == (int)RoleState_Enum.FreeState; });
                    // Skips the interaction when the walk was cut short by a dispatch, but the
                    // claim is still released below.
                    if (CurPlayerAction != (int)RoleState_Enum.FreeState)
                    {
						PlayerNavMeshAgent.enabled = false;
                        StopPlayerMove();
                        Transform NewSlotTransform = null;
						NewSlotTransform=CurPlayerSlotTransform;
						// Uses the first NpcSlot child with no child transforms, meaning nobody is
						// parented there yet. Falls back to NpcSlot itself when none is free.
						foreach (Transform child in CurPlayerSlotTransform) {
									if(child.childCount==0)
									{
										NewSlotTransform=child;
										break;
									}
								}
                        // 获取物品执行动作
                        CObjectData CurIntaeractiveObject = null;
                        // Object data is keyed by furniture ID / 100 (integer division, e.g. 12345
                        // becomes 123) and the current level. On failure the claim is released and
                        // the loop moves to the next group without playing anything.
                        if (!CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(CurInteractiveFurniture.ID / 100, CurInteractiveFurniture.CurLevel, out CurIntaeractiveObject))
                        {
                            CurInteractiveFurniture.InteractivePalyerIDSet.Remove(PlayerData.PlayerID);
                            PlayerNavMeshAgent.enabled = true;
                            continue;
                        }
                        // 启动动作
                        PlayInteractionAction(CurIntaeractiveObject.StartAction);
                        // 移动位置
                        Transform OldTransform = PlayerObject.transform.parent;
                        Vector3 OldPostion = PlayerObject.transform.position;
                        // The character is reparented under the slot, then zeroing its local
                        // position and rotation snaps it onto the slot.
                        PlayerObject.transform.SetParent(NewSlotTransform,true);
                        PlayerObject.transform.localPosition = Vector3.zero;
                        PlayerObject.transform.localRotation = Quaternion.identity;
                        CPlayerBase RelatedPlayer = null;
                        // 员工启动相关联动作
                        if (CurIntaeractiveObject.RelatedRoleId != 0)
                        {
                            uint BuildingPlayerID = 0;
                            CurActionBuilding.GetWorkerWorkFurniture(CurInteractiveFurniture.ID, out BuildingPlayerID);
                            CPlayerManager.GetInstance().GetPlayer(BuildingPlayerID, out RelatedPlayer);
                        }
                        if (RelatedPlayer != null)
                        {
                            RelatedPlayer.PlayInteractionAction(CurIntaeractiveObject.RelatedRoleStartAction);
                        }

                        // 检查是否为出动事件
                        if (CurInteractiveFurniture.ID == AttendanceFurnitureID && CurPlayerAction == (int)RoleState_Enum.AssignmentState)
                        {
                            CurPlayerAction = (int)RoleState_Enum.CalculationState;
                            yield return new WaitUntil(() => CurPlayerAction == (int)RoleState_Enum.SchedulingState);
                        }
                        else
                        {
                            // 时间倒计时UI
                            float RemainingTime = CurIntaeractiveObject.Time;
                            // 消防员和医生的执行时间特殊处理
                            if (bScheduleLogicEvent && CurDailyScheduleData != null)
                            {
                                GetDailyScheduleDataRemainingTime(CurDailyScheduleData, out RemainingTime);
                                RemainingTime = Mathf.Min(CurIntaeractiveObject.Time, RemainingTime);
                            }
                            // 开启时间UI
                            if (CurIntaeractiveObject.bTimeUI)
                            {
                                PlayerTopUI.AddPlayerTimeIconUI(RemainingTime, this);
                            }
                            // 等待执行时间结束
                            while (RemainingTime > 0f)
                            {
                                if (CurPlayerAction == (int)RoleState_Enum.FreeState)
                                {
                                    if (CurIntaeractiveObject.bTimeUI)
                                    {
                                        PlayerTopUI.RemovePlayerTimeIconUI(this);
                                    }
                                    break;
                                }
                                yield return new WaitForSecondsRealtime(1f);
                                RemainingTime--;
                            }
                        }
                        // 播放动画执行完毕动作
                        PlayInteractionAction(CurIntaeractiveObject.EndAction);
                        // 结束动作
                        if (RelatedPlayer != null)
                        {
                            RelatedPlayer.PlayInteractionAction(CurIntaeractiveObject.RelatedRoleEndAction);
                        }
                        // 等待动画结束
                        yield return new WaitForSecondsRealtime(GetAnimationLength());
                        // 回到原来位置
                        PlayerObject.transform.SetParent(OldTransform, false);
                        PlayerObject.transform.position = OldPostion;
                        PlayerNavMeshAgent.enabled = true;
                        PlayerNavMeshAgent.Warp(OldPostion);
                        // 执行后续事件
                        switch ((InteractiveEventType_Enum)(CurIntaeractiveObject.EventType))
                        {
                            case InteractiveEventType_Enum.IncomeEventType:
                                // 及时防止切换场景出现计算异常
                                if (CurActionBuilding != null && CurPlayerAction == -1)
                                {
                                    CLocalPlayerData meData = CPlayerController.GetInstance().PlayerData;
                                    long OldPlayerCoin = meData.PlayerCoin;
                                    meData.ChangePlayerCoin(CurActionBuilding.CalculationBuildingTotalMoney());
                                    PlayerTopUI.AddMoneyIconUI(meData.PlayerCoin - OldPlayerCoin, GetPlayerPostion());
                                }
                                break;
                            case InteractiveEventType_Enum.ActionEventType:
                                // The hat is worn only while in AssignmentState.
                                SetPlayerApparel("hat", CurPlayerAction == (int)RoleState_Enum.AssignmentState);
                                break;
                        }
                    }
                    // 移除员工的排队列表
                    CurInteractiveFurniture.InteractivePalyerIDSet.Remove(PlayerData.PlayerID);
                    CurInteractiveID = 0;
                    CurInteractiveFurniture = null;
                    CurPlayerSlotTransform = null;
                }
            }
        }
    }

    // 强行设置玩家动作状态(员工调度需求)
    public override void SetPlayerAction(int PlayerAction, params object[] args)
    {
        // FreeState requires args[0] to be the int ID of the furniture to report to; other states
        // ignore args. The garage sends FreeState with the truck ID, then later SchedulingState.
        CurPlayerAction = PlayerAction;
        if (CurPlayerAction == (int)RoleState_Enum.FreeState)
        {
            AttendanceFurnitureID = (int)args[0];
        }
    }

    // 摧毁玩家
    public override void DestoryPlayer()
    {
        base.DestoryPlayer();
        // Cleared after the base teardown.
        AssignBuildingAgentAction = null;
    }
}
