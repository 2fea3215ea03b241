/*
 * One daily schedule entry; times are pairs packed as first times 100 plus second, for example
 * 830.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CDailyScheduleData
{
    public int EventID;
    public int BuildingType;
    public int OpenTime;
    public int ObjectType;
    public string EventName = string.Empty;
    public List<int> OperationTimeList = new List<int>();
}
