// The player state machine: entering, leaving and the transition conditions.
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Runs CFSMStateMachine with Recorder states that log each enter, stay and exit into one shared
/// list, then compares the log with the expected order. TranslateState returns false and changes
/// nothing when the target was never added, is already current, or the current state's
/// TranslateStateCondition is false; otherwise it exits the current state and enters the new one
/// with the given arguments. Update calls the current state's OnStateStay. The game's idle, skill
/// and dead states are then checked to let the machine move through them.
/// </summary>
public class PlayerStateTests
{
    /// <summary>
    /// A state whose leave condition the test switches through MayLeave, and whose enter entry
    /// appends the arguments with no separator, so ("a", 1) logs PlayerState_Movea1.
    /// </summary>
    class Recorder : CFSMStateTemplate<CPlayerBase>
    {
        public readonly List<string> Log;
        public bool MayLeave = true;
        public Recorder(PlayerState_Enum state, List<string> log) : base(state, null) { Log = log; }
        public override bool TranslateStateCondition() => MayLeave;
        public override void OnStateEnter(params object[] args) { base.OnStateEnter(args); Log.Add("enter " + CurrentPlayerState + string.Join("", args)); }
        public override void OnStateStay() { base.OnStateStay(); Log.Add("stay " + CurrentPlayerState); }
        public override void OnStateExit() { base.OnStateExit(); Log.Add("exit " + CurrentPlayerState); }
    }

    [Fact]
    public void Transitions_FollowTheStatesAndTheirConditions()
    {
        var log = new List<string>();
        var idle = new Recorder(PlayerState_Enum.PlayerState_Idle, log);
        var move = new Recorder(PlayerState_Enum.PlayerState_Move, log);
        // Building the machine enters the initial state, which writes the first log entry.
        var machine = new CFSMStateMachine(idle);
        Assert.True(machine.IsPlayerState(PlayerState_Enum.PlayerState_Idle));

        // Not added yet, or already current: no change.
        Assert.False(machine.TranslateState(PlayerState_Enum.PlayerState_Move));
        Assert.False(machine.TranslateState(PlayerState_Enum.PlayerState_Idle));
        machine.AddState(move);
        // A second state with a known value is not added over the first.
        machine.AddState(new Recorder(PlayerState_Enum.PlayerState_Move, new List<string>()));
        // The current state's condition holds the machine where it is.
        idle.MayLeave = false;
        Assert.False(machine.TranslateState(PlayerState_Enum.PlayerState_Move));
        // Update while held logs a stay for Idle but no exit.
        machine.Update();
        idle.MayLeave = true;
        Assert.True(machine.TranslateState(PlayerState_Enum.PlayerState_Move, "a", 1));
        Assert.True(machine.IsPlayerState(PlayerState_Enum.PlayerState_Move));
        Assert.False(machine.IsPlayerState(PlayerState_Enum.PlayerState_Idle));
        machine.Update();
        Assert.True(machine.TranslateState(PlayerState_Enum.PlayerState_Idle));

        Assert.Equal(new[] { "enter PlayerState_Idle", "stay PlayerState_Idle", "exit PlayerState_Idle", "enter PlayerState_Movea1",
            "stay PlayerState_Move", "exit PlayerState_Move", "enter PlayerState_Idle" }, log);

        // The game's own states: each takes its value and lets the machine leave it.
        var player = new CFSMStateMachine(new CFSMIdleState(PlayerState_Enum.PlayerState_Idle, null));
        player.AddState(new CFSMSkillState(PlayerState_Enum.PlayerState_Skill, null));
        player.AddState(new CFSMDeadState(PlayerState_Enum.PlayerState_Dead, null));
        Assert.True(player.TranslateState(PlayerState_Enum.PlayerState_Skill));
        Assert.True(player.TranslateState(PlayerState_Enum.PlayerState_Dead));
        Assert.True(player.IsPlayerState(PlayerState_Enum.PlayerState_Dead));
    }
}
