/*
 * A countdown that calls back once a second with the seconds left, as a float: a 3-second timer
 * calls with 2, 1 and 0, then flags itself for deletion.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class CTimerPersecondCall : CTimerBase
{
    private float RemainTime;
    private float CurTime;
    private TimerCallBack CurCallBack;

    public CTimerPersecondCall(float TotalTime, TimerCallBack CallBack)
    {
        RemainTime = TotalTime;
        CurTime = 0.0f;
        CurCallBack = CallBack;
    }

    public override void Update(float timedelta)
    {
        CurTime += timedelta;
        if (CurTime < 1.0f)
        {
            return;
        }

        CurTime -= 1.0f;
        RemainTime = Mathf.Max(RemainTime - 1.0f, 0.0f);
        CurCallBack(RemainTime);
        if (RemainTime <= 0.0f)
        {
            SetDeleteFlag(true);
        }
    }
}
