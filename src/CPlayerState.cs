/*
 * A small finite-state machine for characters. CFSMState defines enter, stay and exit hooks plus a
 * leave condition, and CFSMStateMachine keeps one state object per PlayerState_Enum value. The
 * machine enters its initial state on construction and calls the current state's stay hook from
 * Update. On TranslateState, it runs the old state's exit hook before the new state's enter hook.
 * CFSMStateTemplate<T> adds an owner reference, and the concrete states here pass every hook
 * straight to the empty base ones.
 */
using XLua;

[Hotfix]
public class CFSMState
{

    /// <summary>
    /// 从自己状态转移状态条件
    /// </summary>
    public virtual bool TranslateStateCondition()
    {
        return true;
    }

    public virtual void OnStateEnter(params object[] args)
    {

    }

    public virtual void OnStateStay()
    {

    }

    public virtual void OnStateExit()
    {

    }

    /// <summary>
    /// Key under which the state is registered; the constructor always replaces the
    /// PlayerState_Count default.
    /// </summary>
    public PlayerState_Enum CurrentPlayerState = PlayerState_Enum.PlayerState_Count;
    public CFSMState(PlayerState_Enum State)
    {
        CurrentPlayerState = State;
    }
}


[Hotfix]
public class CFSMStateMachine
{
    CFSMState LastState;
    CFSMState CurrentState;


    System.Collections.Generic.Dictionary<PlayerState_Enum, CFSMState> PlayerStateDictionary = new System.Collections.Generic.Dictionary<PlayerState_Enum, CFSMState>();

    /// <summary>
    /// The initial state is registered and entered with no arguments; LastState starts as null.
    /// </summary>
    public CFSMStateMachine(CFSMState State)
    {
        LastState = null;
        CurrentState = State;

        AddState(State);


        CurrentState.OnStateEnter();
    }

    /// <summary>
    /// Registration is keyed by CurrentPlayerState; a second state with the same key is ignored, so
    /// the first one registered stays.
    /// </summary>
    public void AddState(CFSMState State)
    {
        if (!PlayerStateDictionary.ContainsKey(State.CurrentPlayerState))
        {
            PlayerStateDictionary.Add(State.CurrentPlayerState, State);
        }
    }

    /// <summary>
    /// Returns false without any change when the target is already current, is not registered, or
    /// the current state's TranslateStateCondition is false. The condition belongs to the state
    /// being left, not to the one being entered.
    /// </summary>
    public bool TranslateState(PlayerState_Enum State, params object[] args)
    {


        if (CurrentState.CurrentPlayerState == State)
        {
            return false;
        }
        else if (!PlayerStateDictionary.ContainsKey(State) || !CurrentState.TranslateStateCondition())
        {// 不存在状态，或者当前状态转转移条件不满足    
            return false;
        }
        else
        {
            // The exit hook runs before CurrentState moves, so exit code still sees the old state
            // as current.
            LastState = CurrentState;

            //执行状态退出动作
            LastState.OnStateExit();

            //进入下一个状态
            CurrentState = PlayerStateDictionary[State];

            //进入状态动作
            CurrentState.OnStateEnter(args);
        }
        return true;

    }

    /// <summary>
    /// Runs only the current state's stay hook; nothing happens while CurrentState is null.
    /// </summary>
    public void Update()
    {
        if (CurrentState != null)
        {
            CurrentState.OnStateStay();
        }
    }

    /// <summary>
    /// Returns false when there is no current state instead of throwing.
    /// </summary>
    public bool IsPlayerState(PlayerState_Enum State)
    {
        if (CurrentState == null)
        {
            return false;
        }

        return CurrentState.CurrentPlayerState == State;
    }
}


[Hotfix]
public class CFSMStateTemplate<T> : CFSMState
{

    /// <summary>
    /// The character this state acts on, fixed at construction.
    /// </summary>
    public T OwnerPlayer;

    public CFSMStateTemplate(PlayerState_Enum State, T Player) : base(State)
    {
        OwnerPlayer = Player;
    }
}

[Hotfix]
public class CFSMAngerState : CFSMStateTemplate<CPlayerBase>
{
    public CFSMAngerState(PlayerState_Enum State, CPlayerBase Player)
        : base(State, Player)
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}


[Hotfix]
public class CFSMDeadState : CFSMStateTemplate<CPlayerBase>
{
    System.Collections.IEnumerator DalayDestoryEnumerator;

    public CFSMDeadState(PlayerState_Enum State, CPlayerBase Player)
        : base(State, Player)
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}


[Hotfix]
public class CFSMHitState : CFSMStateTemplate<CPlayerBase>
{
    public CFSMHitState(PlayerState_Enum State, CPlayerBase Player)
        : base(State, Player)
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}

[Hotfix]
public class CFSMIdleState : CFSMStateTemplate<CPlayerBase>
{
    public CFSMIdleState(PlayerState_Enum State, CPlayerBase Player)
    : base(State, Player)
    {

    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }

}

[Hotfix]
public class CFSMMoveState : CFSMStateTemplate<CPlayerBase>
{
    public CFSMMoveState(PlayerState_Enum State, CPlayerBase Player)
    : base(State, Player)
    {
    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}

[Hotfix]
public class CFSMSkillState : CFSMStateTemplate<CPlayerBase>
{
    public CFSMSkillState(PlayerState_Enum State, CPlayerBase Player)
    : base(State, Player)
    {
    }

    /// <summary>
    /// Returns the same true result as the base condition, so the skill state can always be left.
    /// </summary>
    public override bool TranslateStateCondition()
    {
        return true;
    }

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);
    }

    public override void OnStateStay()
    {
        base.OnStateStay();
    }

    public override void OnStateExit()
    {
        base.OnStateExit();
    }
}
