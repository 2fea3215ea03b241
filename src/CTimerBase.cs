/*
 * Base of the timers CTimerManager ticks. A timer flagged for deletion is no longer ticked and is
 * dropped by the manager; clearing the flag and registering it again brings it back.
 */
using XLua;

[Hotfix]
public abstract class CTimerBase
{
    /// <summary>
    /// 计时器回调, given the timer's arguments.
    /// </summary>
    public delegate void TimerCallBack(params object[] args);

    private bool FlagDeleteState = false;

    /// <summary>
    /// 是否等待删除
    /// </summary>
    public bool bFlagDelete
    {
        get
        {
            return FlagDeleteState;
        }
    }

    public void SetDeleteFlag(bool DeleteState)
    {
        FlagDeleteState = DeleteState;
    }

    /// <summary>
    /// 计时器心跳, with the frame's seconds.
    /// </summary>
    public abstract void Update(float timedelta);
}
