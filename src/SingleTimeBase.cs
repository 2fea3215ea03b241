/*
 * A one-shot timer: after Time seconds its callback runs once with the arguments given to the
 * constructor, and the timer flags itself for deletion.
 */
using XLua;

[Hotfix]
public class SingleTimeBase : CTimerBase
{
    private float TotalTime;
    private float CurTime;
    private TimerCallBack CurCallBack;
    private object[] CallBackArgs;

    public SingleTimeBase(float Time, TimerCallBack CallBack, params object[] args)
    {
        TotalTime = Time;
        CurTime = 0.0f;
        CurCallBack = CallBack;
        CallBackArgs = args;
    }

    public override void Update(float timedelta)
    {
        CurTime += timedelta;
        if (CurTime < TotalTime)
        {
            return;
        }

        SetDeleteFlag(true);
        CurCallBack(CallBackArgs);
    }
}
