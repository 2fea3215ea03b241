/*
 * Runs the in-game clock: each CurTimeInterval of real time advances one game minute, and each
 * passed hour reruns the schedule selection and the fixed income callback. InitGameTime must come
 * first. It adds offline time to the start clock, loads the schedule table and makes the first
 * schedule pass; until then Update does nothing. Each minute also feeds the light callback about
 * every ten minutes, counts down the fire truck timer and notifies time listeners. The schedule
 * pass pushes every entry to CGameMapManager and keeps this hour's active entries for
 * GetDailyScheduleBuilding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using XLua;

public class MyGameTimeEvent : UnityEvent<int, int>
{ }

[Hotfix]
public class CGameTimeManger
{
    /// <summary>
    /// The constructor starts the clock at 8:00. Offline time is added to that base unless
    /// LoadGameTime replaced it.
    /// </summary>
    private static readonly CGameTimeManger gameTimeManger = new CGameTimeManger();
    private CGameTimeManger()
    {
        CurHour = 8;
        CurMinute = 0;
        bStartUpdateState = false;
        CurGameStartTime = 0;
    }

    /// <summary>
    /// 时间系统的时间线(让UI模块注册事件)
    /// </summary>
    MyGameTimeEvent GameTimeUpdateEvent = new MyGameTimeEvent();
    /// <summary>
    /// 时间系统的时间线(让物件模块注册事件)
    /// </summary>
    public static CGameTimeManger GameTimeManger 
    {
        get
        {
            return gameTimeManger;
        }
    }

    /// <summary>
    /// 启动更新状态
    /// </summary>
    bool bStartUpdateState;
    /// <summary>
    /// 当前游戏小时
    /// </summary>
    int CurHour;
    /// <summary>
    /// 当前游戏分钟
    /// </summary>
    int CurMinute;
    /// <summary>
    /// 游戏开始时间
    /// </summary>
    double CurGameStartTime;
    /// <summary>
    /// 当前时间系统真实时间自加的差值
    /// </summary>
    float CurTimeInterval;
    /// <summary>
    /// 当前光照系统时间 1游戏真实秒=0.0166游戏分钟
    /// </summary>
    float CurLightTime;
    /// <summary>
    /// Light time grows by this amount per game minute, so it gains 1 every 60 minutes and counts
    /// game hours; e.g. InitGameTime at 8:30 gives 510 times this value, about 8.5.
    /// </summary>
    float CurLightTimeInterval = 0.0166666675F;
    /// <summary>
    /// 根据当前光照系统时间在现代城市景象中的运用
    /// </summary>
    int CurLightUpdateCount;
    /// <summary>
    /// 当前游戏时间划线
    /// </summary>
    List<CDailyScheduleData> DailyScheduleDataList;
    /// <summary>
    /// 每个游戏小时对应的每日计划事件
    /// </summary>
    List<CDailyScheduleData> CurTimeDailyScheduleDataList;

    /// <summary>
    /// 当前游戏时间段每日事件列表
    /// </summary>
    public List<CDailyScheduleData> ExecuteDailyScheduleDataList
    {
        get
        {
            return CurTimeDailyScheduleDataList;
        }
    }

    /// <summary>
    /// 当前执行每日计划线是否是第一次
    /// </summary>
    bool bFirstScheduleLogicEvent;

    public bool FirstScheduleLogicEvent
    {
        get
        {
            return bFirstScheduleLogicEvent;
        }
    }

    /// <summary>
    /// 光照系统时间通知
    /// </summary>
    UnityAction<float> CurLightUpdateAction;

    /// <summary>
    /// 固定收益通知委托
    /// </summary>
    UnityAction CurFixedIncomeUpdateAction;
    /// <summary>
    /// Set-only; each assignment replaces the listener, which is called once per passed game hour.
    /// </summary>
    public UnityAction FixedIncomeUpdateAction
    {
        set 
        {
            CurFixedIncomeUpdateAction = value;
        }
    }
    /// <summary>
    /// 消防总局的通知
    /// </summary>
    UnityAction CurFireTruckAttendanceAction;
    /// <summary>
    /// 当前消防总局的时间
    /// </summary>
    float CurFireTruckAttendanceTime;
    /// <summary>
    /// Set-only; each assignment adds a listener (one per garage), all called each time the fire
    /// truck countdown runs out.
    /// </summary>
    public UnityAction FireTruckAttendanceAction
    {
        set
        {
            CurFireTruckAttendanceAction += value;
        }
    }

    /// <summary>
    /// 初始化游戏时间
    /// </summary>
    /// <param name="OfflineTime">离线时间</param>
    public void InitGameTime(UInt64 OfflineTime)
    {
        bStartUpdateState = true;
        // Must be set before the conversion below, which divides by it.
        CurTimeInterval = GameConstant.GetInstance.TimeInterval;
        ConvertSecondsToLoaclGameTime(OfflineTime, out CurHour, out CurMinute);
        CurGameStartTime = Time.realtimeSinceStartup;
        CurLightTime = ((CurHour * Constants.C_MINUTE_PER_HOUR) + CurMinute)*CurLightTimeInterval;
        CGameDataMgr.Instance.DailyScheduleDataMgr.GetDailyScheduleData(out DailyScheduleDataList);
        // Marks this first schedule pass as the initial one, which FirstScheduleLogicEvent reports
        // until the next hour change.
        ExecuteGameScheduleLogicEvent(true);
    }

    /// <summary>
    /// 将秒数换算成本地游戏时间
    /// </summary>
    /// <param name="Seconds"></param>
    /// <param name="Hour"></param>
    /// <param name="Minute"></param>
    public void ConvertSecondsToLoaclGameTime(UInt64 Seconds, out int Hour, out int Minute)
    {
        // Offline seconds become game minutes, which are added to the current clock. E.g. at 8:00
        // with 90 added minutes the total is 570, giving hour 9 wrapped by C_HOUR_PER_DAY and
        // minute 570 modulo C_MINUTE_PER_HOUR.
        UInt64 TempTotalMinute = (UInt64)((float)Seconds / CurTimeInterval);
        Int64 TempLocalTotalMinute = CurHour * Constants.C_MINUTE_PER_HOUR + CurMinute + (Int64)TempTotalMinute;
        Hour = (int)((TempLocalTotalMinute / Constants.C_MINUTE_PER_HOUR) % Constants.C_HOUR_PER_DAY);
        Minute = (int)(TempLocalTotalMinute % Constants.C_MINUTE_PER_HOUR);
    }

    /// <summary>
    /// 将秒钟转化为游戏时间
    /// </summary>
    /// <param name="Seconds"></param>
    /// <param name="Hour"></param>
    /// <param name="Minute"></param>
    public void ConvertSecondsToGameTime(UInt64 Seconds,out int Hour,out int Minute)
    {
        // Unlike the method above, this ignores the current clock and converts the duration alone.
        UInt64 TempTotalMinute = (UInt64)((float)Seconds / CurTimeInterval);
        Hour = (int)(TempTotalMinute / Constants.C_MINUTE_PER_HOUR) % Constants.C_HOUR_PER_DAY;
        Minute = (int)TempTotalMinute % Constants.C_MINUTE_PER_HOUR;
    }

    /// <summary>
    /// 将小时转换为秒数
    /// </summary>
    /// <param name="Hour"></param>
    /// <param name="Minute"></param>
    /// <param name="Seconds"></param>
    public void ConvertGameTimeToSeconds(int Hour,int Minute,out float Seconds)
    {
        // Inverse of the conversion above; e.g. 1:30 is 90 minutes times CurTimeInterval seconds.
        Seconds = ((Hour*Constants.C_MINUTE_PER_HOUR)+Minute)*CurTimeInterval;
    }

    /// <summary>
    /// 添加时间更新通知
    /// </summary>
    /// <param name="TimeEvent"></param>
    public void AddListenerUpdateTimeEvent(UnityAction<int, int> TimeEvent)
    {
        GameTimeUpdateEvent.AddListener(TimeEvent);
        // Invoking the whole event sends the current time to every registered listener, not only
        // the new one.
        GameTimeUpdateEvent.Invoke(CurHour, CurMinute);
    }

    /// <summary>
    /// 移除时间更新通知
    /// </summary>
    /// <param name="TimeEvent"></param>
    public void RemoveListenerUpdateTimeEvent(UnityAction<int, int> TimeEvent)
    {
        GameTimeUpdateEvent.RemoveListener(TimeEvent);
    }

    /// <summary>
    /// 更新当前游戏系统时间
    /// </summary>
    public void Update()
    {
        // One game minute per CurTimeInterval real seconds; even a long frame advances only one
        // minute.
        if (!bStartUpdateState || Time.realtimeSinceStartup - CurGameStartTime < CurTimeInterval)
        {
            return;
        }
        CurGameStartTime = Time.realtimeSinceStartup;
        CurMinute++;
        CurLightTime += CurLightTimeInterval;

        // CurLightUpdateCount is 1 after each hour, so the light callback fires at minutes 10, 20
        // and so on up to 60; its initial 0 makes the very first tick fire.
        if (CurLightUpdateAction != null && CurMinute >= (CurLightUpdateCount * 10))
        {
            CurLightUpdateAction(CurLightTime);
            CurLightUpdateCount++;
        }

        // The countdown runs in game minutes and starts at 0. So the action fires on the first
        // tick after it is set and then every FireTruckInterval minutes; while no action is set,
        // the counter keeps dropping.
        CurFireTruckAttendanceTime--;
        if (CurFireTruckAttendanceTime <= 0 && CurFireTruckAttendanceAction != null)
        {
            CurFireTruckAttendanceTime = GameConstant.GetInstance.FireTruckInterval;
            CurFireTruckAttendanceAction();         
        }

        // On the hour change, light time resets only at midnight, the schedule selection is
        // rebuilt for the new hour, and then fixed income is paid.
        if (CurMinute >= Constants.C_MINUTE_PER_HOUR)
        {
            CurMinute = 0;
            CurHour++;
            if (CurHour >= Constants.C_HOUR_PER_DAY)
            {
                CurLightTime = CurHour = 0;
            }
            CurLightUpdateCount = 1;
            ExecuteGameScheduleLogicEvent(false);

            if (CurFixedIncomeUpdateAction != null)
            {
                CurFixedIncomeUpdateAction();
            }
        }
        GameTimeUpdateEvent.Invoke(CurHour, CurMinute);
    }

    /// <summary>
    /// 注册光照系统事件委托
    /// </summary>
    public void RegisteredUpdateLightActoin(UnityAction<float> LightActiona)
    {
        // Only one light listener is kept; it is called at once so the lighting matches the
        // current time.
        CurLightUpdateAction = LightActiona;
        if (CurLightUpdateAction != null)
        {
            CurLightUpdateAction(CurLightTime);
        }
    }

    /// <summary>
    /// 执行当前游戏时间计划线逻辑事件
    /// </summary>
    public void ExecuteGameScheduleLogicEvent(bool FirstCreatState = false,int BuildingType = 0)
    {
        List<CDailyScheduleData> CurDailyScheduleDataList = DailyScheduleDataList;
        CGameMapManager CurGameMapManager = CGameMapManager.GetInstance();
        // A positive BuildingType narrows only which entries are pushed to the map; the active
        // list below is always built from all entries.
        if (BuildingType > 0)
        {
            CurDailyScheduleDataList = DailyScheduleDataList.FindAll((Value) =>{
                return Value.BuildingType == BuildingType;
            });
        }

        foreach (var CurDailyScheduleData in CurDailyScheduleDataList)
        {
            CurGameMapManager.ExecuteMapScheduledLogicEvent(CurHour, CurMinute, CurDailyScheduleData, FirstCreatState);
        }
        DebugLog.LogWarning(string.Format("========当前时间 {0}:{1}==========", CurHour, CurMinute));
        CurTimeDailyScheduleDataList = DailyScheduleDataList.FindAll((Value) =>
        {
            return Value.OperationTimeList.FindAll((TimeValue) =>
            {
                // Each OperationTimeList value packs start and end hours as start*100+end. 812
                // means 8 up to 12, and 2206 wraps midnight, covering 22, 23 and 0 to 5.
                int StartTime = TimeValue / 100;
                int EndTime = TimeValue % 100;
                if (StartTime <= EndTime)
                {
                    return (CurHour >= StartTime && CurHour < EndTime);
                }

                return (CurHour >= StartTime || CurHour < EndTime);

            }).Count > 0;
        });

        foreach (CDailyScheduleData CurDailyScheduleData in CurTimeDailyScheduleDataList)
        {
            DebugLog.LogWarning("事件名：" + CurDailyScheduleData.EventName +" 时间 ： "+ CurHour);
        }
        // Stays true after InitGameTime until the next hour change makes a normal pass.
        bFirstScheduleLogicEvent = FirstCreatState;
    }

    /// <summary>
    /// 保存游戏时间
    /// </summary>
    public void SaveGameTime()
    {
        // Packed as hour*100+minute; e.g. 14:35 is stored as 1435, and LoadGameTime splits it back
        // into hour and minute.
        StateStorage.SaveData<int>("_GameTime_", (CurHour * 100 + CurMinute));
    }

    /// <summary>
    /// 加载游戏时间
    /// </summary>
    public void LoadGameTime()
    {
        if (!StateStorage.HasKey("_GameTime_"))
            return;
        int CurGameTime = StateStorage.LoadData<int>("_GameTime_");
        CurHour = CurGameTime / 100;
        CurMinute = CurGameTime % 100;
    }
}
