/*
 * Loads the daily schedule table into a dictionary keyed by event ID and hands out all entries as
 * a fresh list. Each time pair in the table is packed into one integer.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CDailyScheduleDataMgr
{
    private readonly Dictionary<int, CDailyScheduleData> DailyScheduleDataDictionary = new Dictionary<int, CDailyScheduleData>();

    public void LoadDailyScheduleDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "DailyScheduleCsv.txt", out outList);
        int nLenth = outList.Count;
        CDailyScheduleData dailydata = null;
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            dailydata = new CDailyScheduleData();
            int.TryParse(outList[i][(int)EDailyScheduleAttribute.ID], out dailydata.EventID);
            dailydata.EventName = outList[i][(int)EDailyScheduleAttribute.Name];
            int.TryParse(outList[i][(int)EDailyScheduleAttribute.BuildingType], out dailydata.BuildingType);
            int nOpenTimet = 0;
            int nTime = 0;
            string[] strList = outList[i][(int)EDailyScheduleAttribute.OpenTime].Split('|');
            // "8|30" becomes 830; if either part fails to parse, OpenTime stays 0.
            if (int.TryParse(strList[0], out nOpenTimet) && int.TryParse(strList[1], out nTime))
            {
                dailydata.OpenTime = nOpenTimet * 100 + nTime;
            }

            strList = outList[i][(int)EDailyScheduleAttribute.OperationTime].Split('|');
            string[] strList2 = null;
            foreach(var tempStr in strList)
            {
                strList2 = tempStr.Split('#');
                // Each piece is first#second, so "9#0|18#30" adds 900 and 1830; pieces whose parts
                // do not parse are left out.
                if (int.TryParse(strList2[0], out nOpenTimet) && int.TryParse(strList2[1], out nTime))
                {
                    dailydata.OperationTimeList.Add(nOpenTimet * 100 + nTime);
                }
            }
            
            int.TryParse(outList[i][(int)EDailyScheduleAttribute.OjectType], out dailydata.ObjectType);

            // A repeated event ID makes Add throw.
            DailyScheduleDataDictionary.Add(dailydata.EventID, dailydata);
        }
    }

    /// <summary>
    /// Fills a new list on each call, so callers may change the list without touching the stored
    /// map; the entry objects themselves are shared.
    /// </summary>
    public void GetDailyScheduleData(out List<CDailyScheduleData> DailyScheduleDataList)
    {
        DailyScheduleDataList = new List<CDailyScheduleData>();
        DailyScheduleDataList.AddRange(DailyScheduleDataDictionary.Values);        
    }

}
