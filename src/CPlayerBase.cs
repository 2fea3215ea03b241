/*
 * Base class for a character in the scene: it owns the spawned GameObject, its NavMeshAgent and
 * the Animator on its "skin" child. It gives subclasses helpers for moving, animating and timing.
 * CreatePlayer has to run first, as many helpers return early while the object, agent or animator
 * is null. The constructor captures the path manager's RegisterPlayerBuildingPathNavMeshAgent, so
 * InvokeNavMeshAgent can hand the agent over by building id. Subclasses override
 * ExecuteBehaviourLogic and keep the running enumerator in BehaviourLogicIenumerator for
 * DestoryPlayer.
 */
using UnityEngine;
using System.Collections;
using XLua;
using UnityEngine.AI;
using DG.Tweening;

/// <summary>
/// Ķ 
/// </summary>
[Hotfix]
public class CPlayerBase
{
    /// <summary>
    /// ӦNavMeshAgent
    /// </summary>
    protected NavMeshAgent PlayerNavMeshAgent;        

    protected Animator PlayerAnimator;
    
    /// <summary>
    /// ɫ
    /// </summary>
    protected CPlayerData RoleData;
    public CPlayerData PlayerData
    {
        get{
            return RoleData;
        }
    }

    /// <summary>
    /// ʵ
    /// </summary>
    protected GameObject PlayerObject;

    protected System.Collections.IEnumerator BehaviourLogicIenumerator;

    protected UnityEngine.Events.UnityAction<int, UnityEngine.AI.NavMeshAgent> AssignBuildingAgentAction;

    /// <summary>
    /// Stays -1 until SetPlayerAction stores a caller-defined action code.
    /// </summary>
    protected int CurPlayerAction = -1;
    public int PlayerAction{
        get{
            return CurPlayerAction;
        }
    }

    public CPlayerBase(CPlayerData playerData)
    {
        RoleData = playerData;

        PlayerNavMeshAgent = null;

        CBuildingPathManager ms_PathInstance = CBuildingPathManager.GetInstrance();
        AssignBuildingAgentAction = ms_PathInstance.RegisterPlayerBuildingPathNavMeshAgent;
    }

    /// <summary>
    /// Instantiates the prefab named by the role data from the building asset bundle and parents it
    /// under the spawn point with worldPositionStays false. It then warps the agent to the spawn
    /// position so it starts on the NavMesh there. The prefab must carry a NavMeshAgent and a
    /// "skin" child with an Animator.
    /// </summary>
    public virtual void CreatePlayer(Transform SpawnPointTransform, int BuildingID = -1)
    {
        AssetBundle ab = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
        PlayerObject = GameMain.instantiate(ab.LoadAsset(PlayerData.RoleData.Prefab)) as GameObject;
        PlayerObject.transform.SetParent(SpawnPointTransform,false);

        PlayerNavMeshAgent = PlayerObject.transform.GetComponent<NavMeshAgent>();
        PlayerNavMeshAgent.Warp(SpawnPointTransform.position);

        PlayerAnimator = PlayerObject.transform.Find("skin").GetComponent<Animator>();
    }

    /// <summary>
    /// Returns the zero vector before the object exists.
    /// </summary>
    public Vector3 GetPlayerPostion(){

        if(PlayerObject == null){
            return Vector3.zero;
        }

        return PlayerObject.transform.position;
    }

    protected virtual System.Collections.IEnumerator ExecuteBehaviourLogic(){
        yield break;
    }

    public virtual void InvokeNavMeshAgent(int BuildingID,bool WorkState = true){
        if(null == AssignBuildingAgentAction){
            return;
        }
        AssignBuildingAgentAction(BuildingID,PlayerNavMeshAgent);
    }

    /// <summary>
    /// ɫ
    /// </summary>
    public virtual void InitPalyerData()
    {
    }

    public virtual void SetPlayerAction(int PlayerAction,params System.Object[] args) {
        CurPlayerAction = PlayerAction;
    }

    public virtual bool ProcessTick(float timedelta)
    {
        return true;
    }

    /// <summary>
    /// Moving means a path is still being computed or the agent is farther than its stopping
    /// distance from the destination; a missing or disabled agent counts as not moving.
    /// </summary>
    public bool IsMovingState(){

        if(null == PlayerNavMeshAgent){
                return false;
        }

        if(!PlayerNavMeshAgent.enabled){
            return false;
        }

        bool bMoveState = PlayerNavMeshAgent.pathPending || (PlayerNavMeshAgent.remainingDistance > PlayerNavMeshAgent.stoppingDistance);
        bMoveState = PlayerNavMeshAgent.enabled ? bMoveState : false;
        return bMoveState;
    }

    public void SetPlayerActiveState(bool activeState = true){

        if(null == PlayerObject){
            return;
        }

        PlayerObject.SetActive(activeState);
    }

    /// <summary>
    /// One speed drives both the agent and the animator float "spd", so the walk animation matches
    /// the movement.
    /// </summary>
    private void SetPlayerSpeed(float Speed){

        if(PlayerNavMeshAgent){
            PlayerNavMeshAgent.speed = Speed;
        }

        if(PlayerAnimator){
            PlayerAnimator.SetFloat("spd",Speed);
        }
    }

    /// <summary>
    /// Uses the walk speed by default and RunSpeed when bRunState is true; StopPlayerMove sets both
    /// values to zero.
    /// </summary>
    public void StartPlayerMove(bool bRunState = false){
        float fSpeed = PlayerData.RoleData.Speed;

        if(bRunState){
            fSpeed = PlayerData.RoleData.RunSpeed;
        }

        SetPlayerSpeed(fSpeed);
    }

    public void StopPlayerMove(){
            SetPlayerSpeed(0.0f);
    }

    protected void SetNavMeshAgent(Vector3 Destination){
        if(null == PlayerNavMeshAgent){
            return;
        }
        PlayerNavMeshAgent.SetDestination(Destination);
    }

    public void SetNavMeshAgentEnable(bool bEnabled = true){

        if(null == PlayerNavMeshAgent){
            return;
        }

        PlayerNavMeshAgent.enabled = bEnabled;
    }

    /// <summary>
    /// Expects "name|type|value" with type bool, integer, float or trigger; for example,
    /// "sit|bool|true" calls SetBool("sit", true). A value that fails to parse becomes false or 0,
    /// since TryParse always assigns its out parameter. Unknown types do nothing, and a trigger
    /// needs only "name|trigger".
    /// </summary>
    public void PlayInteractionAction(string AnimatorName){

        if(string.IsNullOrEmpty(AnimatorName)){
            return;
        }
        
        string[] tAnimatorNames = AnimatorName.Split('|');
        if(tAnimatorNames.Length < 2){
            return;
        }

        bool bValue = true;
        int nValue = 0;
        float fValue = 0.0f;
        switch(tAnimatorNames[1]){
            case "bool":
            bool.TryParse(tAnimatorNames[2],out bValue);
            PlayAnimation(tAnimatorNames[0],bValue);
            break;

            case "integer":
            int.TryParse(tAnimatorNames[2],out nValue);
            PlayAnimation(tAnimatorNames[0],nValue);
            break;

            case "float":
            float.TryParse(tAnimatorNames[2],out fValue);
            PlayAnimation(tAnimatorNames[0],fValue);
            break;

            case "trigger":
            PlayAnimation(tAnimatorNames[0]);
            break;
        }
    }

    public void PlayAnimation(string Name, bool Value)
    {
        if (null == PlayerAnimator)
        {
            return;
        }

        PlayerAnimator.SetBool(Name, Value);
    }

    public void PlayAnimation(string Name, int Value)
    {
        if (null == PlayerAnimator)
        {
            return;
        }

        PlayerAnimator.SetInteger(Name, Value);
    }

    public void PlayAnimation(string Name, float Value)
    {
        if (null == PlayerAnimator)
        {
            return;
        }

        PlayerAnimator.SetFloat(Name, Value);
    }

    public void PlayAnimation(string Name)
    {
        if (null == PlayerAnimator)
        {
            return;
        }

        PlayerAnimator.SetTrigger(Name);
    }

    /// <summary>
    /// Length of the state now playing on layer 0 plus one extra second; without an animator, only
    /// the extra second is returned.
    /// </summary>
    public float GetAnimationLength()
    {

        float ExtralTime = 1.0f;
        if(null == PlayerAnimator){
            return ExtralTime;
        }

        return PlayerAnimator.GetCurrentAnimatorStateInfo(0).length + ExtralTime;
    }

    /// <summary>
    /// Toggles the child named "hat"; nothing happens if the object or that child is missing.
    /// </summary>
    public void SetPlayerApparel(string ApparelName, bool ActiveState = true){
        if(null == PlayerObject){
            return;
        }

        Transform tHatApparelTransform = PlayerObject.transform.Find("hat");
        if(null == tHatApparelTransform)
        {
            return;
        }

        tHatApparelTransform.gameObject.SetActive(ActiveState);
    }

    /// <summary>
    /// Each OperationTimeList entry packs start and end hours as start*100+end. The method finds
    /// the first segment that contains the current game hour and converts the hours left, together
    /// with the current minute value, to seconds. Segment 918 at hour 14 gives 18 - 14 = 4. A
    /// segment whose start exceeds its end wraps past midnight, so 2206 at hour 23 gives
    /// (C_HOUR_PER_DAY + 6 - 23) % C_HOUR_PER_DAY. If no segment matches, 0 hours are converted.
    /// </summary>
    protected void GetDailyScheduleDataRemainingTime(CDailyScheduleData DailyScheduleData, out float Time) {

        int tHour = 0, tMinuts = 0;
        //ȡǰʱ
        CGameTimeManger ms_GameTimeManger = CGameTimeManger.GameTimeManger;
        ms_GameTimeManger.ConvertSecondsToLoaclGameTime(0, out tHour,out tMinuts);

        int tCurrentRunTime = 0;

        foreach (int tTimeSegment in DailyScheduleData.OperationTimeList)
        {
            int StartTime = tTimeSegment / 100;
            int EndTime = tTimeSegment % 100;

            if (StartTime <= EndTime)
            {
                if (tHour >= StartTime && tHour < EndTime){
                    tCurrentRunTime = EndTime - tHour;
                    break;
                }
            }
            else
            {
                if(tHour >= StartTime || tHour < EndTime){
                     tCurrentRunTime = (Constants.C_HOUR_PER_DAY + EndTime - tHour) % Constants.C_HOUR_PER_DAY;
                    break;
                }
            }
        }

        ms_GameTimeManger.ConvertGameTimeToSeconds(tCurrentRunTime, tMinuts, out Time);

    }

    /// <summary>
    /// Passes any running behaviour enumerator to GameMain.ST, then destroys the spawned object.
    /// </summary>
    public virtual void DestoryPlayer(){

        if(null != BehaviourLogicIenumerator){
            GameMain.ST(BehaviourLogicIenumerator);
        }
        GameObject.Destroy(PlayerObject);
    }
}
