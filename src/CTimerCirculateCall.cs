/*
 * A repeating timer: its callback runs every Interval seconds, with no arguments, until the timer
 * is flagged for deletion.
 */
using XLua;

[Hotfix]
public class CTimerCirculateCall : CTimerBase
{
    private float Interval;
    private float CurTime;
    private TimerCallBack CurCallBack;

    public CTimerCirculateCall(float IntervalTime, TimerCallBack CallBack)
    {
        Interval = IntervalTime;
        CurTime = 0.0f;
        CurCallBack = CallBack;
    }

    public override void Update(float timedelta)
    {
        CurTime += timedelta;
        // One call per tick at most; the time past the interval counts toward the next call.
        if (CurTime >= Interval)
        {
            CurTime -= Interval;
            CurCallBack();
        }
    }
}
