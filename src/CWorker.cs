/*
 * A worker character that, after spawning, either walks to its assigned building and then to its
 * own furniture seat, or walks to a random spawn point when off work. InvokeNavMeshAgent picks the
 * target and records the building and furniture. It then restarts the ExecuteBehaviourLogic
 * coroutine, which polls IsMovingState to learn when each leg of the walk ends.
 */
using UnityEngine;
using System.Collections;
using XLua;
using UnityEngine.AI;
using DG.Tweening;

/// <summary>
/// Ա
/// </summary>
[Hotfix]
public class CWorker : CPlayerBase
{
    private bool bWorkState;

    private CBuildingBase CurWorkBuilding;

    private CFurniture CurFurniture;
    

    public CWorker(CPlayerData playerData) : base(playerData)
    {}

    public override void CreatePlayer(Transform SpawnPointTransform, int BuildingID)
    {
        base.CreatePlayer(SpawnPointTransform, BuildingID);

        // A building id of 0 or below spawns the worker without sending it anywhere.
        if (BuildingID > 0)
        {
            InvokeNavMeshAgent(BuildingID);
        }
    }

    /// <summary>
    /// With WorkerState true, the worker's furniture is looked up in the building by its PlayerID,
    /// and the agent is handed to the path manager. With false, the worker walks to a random spawn
    /// point, or to the origin if none is returned. CurFurniture is cleared first, so an off-duty
    /// walk never ends at a seat.
    /// </summary>
    public override void InvokeNavMeshAgent(int BuildingID, bool WorkerState = true)
    {
        if (null == AssignBuildingAgentAction){
            return;
        }

		bWorkState = WorkerState;

        CurFurniture = null;
        if(bWorkState)
        {
            CGameMapManager.GetInstance().GetBuilding(BuildingID, out CurWorkBuilding);
            if(CurWorkBuilding != null)
            {
                CurWorkBuilding.GetWorkerWorkFurniture(PlayerData.PlayerID, out CurFurniture);
            }
                
            AssignBuildingAgentAction(BuildingID, PlayerNavMeshAgent);
        }else 
        {
            Transform StartPointTransform = CBuildingPathManager.GetInstrance().GetRandSpawnPointTransform(false);
            SetNavMeshAgent(StartPointTransform ? StartPointTransform.position : Vector3.zero);
        }

        // The previous enumerator is passed to GameMain.ST before a new one is created and passed
        // to GameMain.SC, so the field always holds the latest behaviour sequence.
        if (null != BehaviourLogicIenumerator)
        {
            GameMain.ST(BehaviourLogicIenumerator);
        }

        BehaviourLogicIenumerator = ExecuteBehaviourLogic();
        GameMain.SC(BehaviourLogicIenumerator);
    }

    protected override System.Collections.IEnumerator ExecuteBehaviourLogic()
    {
        StartPlayerMove();
        
        // Two realtime seconds pass before polling starts; then the routine waits until the agent
        // stops.
        yield return new WaitForSecondsRealtime(2.0f);
        yield return new WaitUntil(() => {
            return !IsMovingState();
        });

        StopPlayerMove();

        if(CurFurniture != null)
        {
            SetNavMeshAgent(CurFurniture.ParentRootTransform.Find("StaffTriggerPoint").position);

            StartPlayerMove();
            yield return new WaitUntil(() => {
                return !IsMovingState();
            });
        
            // The agent is disabled so the tweens can move the transform onto the "StaffSlot" seat
            // over one second; it is enabled again after that second.
            PlayerNavMeshAgent.enabled = false;
            //ҵѭ

            Transform SeatTransform = CurFurniture.ParentRootTransform.Find("StaffSlot");
            PlayerObject.transform.DOMove(SeatTransform.position, 1);
            PlayerObject.transform.DORotateQuaternion(SeatTransform.rotation, 1);

            yield return new WaitForSecondsRealtime(1.0f);
            StopPlayerMove();
            PlayerNavMeshAgent.enabled = true;
        }
    }

    public override void DestoryPlayer()
    {
        base.DestoryPlayer();
    }
}
