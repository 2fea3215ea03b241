/*
 * Ticks every registered timer once per frame and drops the timers flagged for deletion after
 * the tick. A timer registered during a tick is first ticked on the next frame.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CTimerManager
{
    private static CTimerManager TimerManager = null;

    private List<CTimerBase> TimerList = new List<CTimerBase>();

    private CTimerManager()
    {
    }

    public static CTimerManager Instance
    {
        get
        {
            if (TimerManager == null)
            {
                TimerManager = new CTimerManager();
            }
            return TimerManager;
        }
    }

    /// <summary>
    /// 注册计时器; a timer already registered is not added twice.
    /// </summary>
    public void RegisterTimer(CTimerBase Timer)
    {
        if (!TimerList.Contains(Timer))
        {
            TimerList.Add(Timer);
        }
    }

    /// <summary>
    /// 计时器心跳
    /// </summary>
    public void Update(float timedelta)
    {
        // Only the timers present when the tick starts are ticked.
        for (int Index = 0, Count = TimerList.Count; Index < Count; Index++)
        {
            if (!TimerList[Index].bFlagDelete)
            {
                TimerList[Index].Update(timedelta);
            }
        }

        TimerList.RemoveAll((CTimerBase Value) => { return Value.bFlagDelete; });
    }
}
