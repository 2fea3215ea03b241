/*
 * Loads the event table into a map keyed by event ID and also files each ID into a per-type list,
 * so a random event of a given type can be drawn. Loading goes through AddEventData, which keeps
 * both structures in step.
 */
using System.Collections.Generic;
using XLua;
using UnityEngine;

[Hotfix]
public class CEventDataMgr
{
    private readonly Dictionary<uint, CEventData> EventDataDictionary = new Dictionary<uint, CEventData>();
    /// <summary>
    /// Three slots, one per event type; slot Type-1 holds that type's IDs and stays null until its
    /// first event is added.
    /// </summary>
    private readonly List<uint>[] EventDataTypeList = new List<uint>[3];

    public void LoadEventDataFile()
    {
        int nValue = 0;
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "EventCsv.txt", out outList);

        int nRow = outList.Count;
        CEventData pEventData = null;
        for (int i = 2; i < nRow; i++)
        {
            pEventData = new CEventData();
            uint.TryParse(outList[i][(int)EEventAttri.ID], out pEventData.ID);
            // Type and RewardType fall back to their None values when the cell does not parse.
            pEventData.Type = EventType_Enum.EventType_None;
            if (int.TryParse(outList[i][(int)EEventAttri.Type], out nValue))
            {
                pEventData.Type = (EventType_Enum)nValue;
            }
            pEventData.EventTilte = outList[i][(int)EEventAttri.EventTilte];
            pEventData.NpcIcon = outList[i][(int)EEventAttri.NpcIcon];
            pEventData.EventText = outList[i][(int)EEventAttri.EventText];
            pEventData.AdButtonText = outList[i][(int)EEventAttri.AdButtonText];
            pEventData.RewardType = EventReward_Type.EventReward_None;
            if (int.TryParse(outList[i][(int)EEventAttri.RewardType], out nValue))
            {
                pEventData.RewardType = (EventReward_Type)nValue;
            }
            float.TryParse(outList[i][(int)EEventAttri.RewardParam], out pEventData.RewardParam);
            pEventData.PopUIIcon = outList[i][(int)EEventAttri.PopUIIcon];
            AddEventData(pEventData);
        }

    }

    private void AddEventData(CEventData evdata)
    {
        EventDataDictionary.Add(evdata.ID, evdata);

        // The list for a type is created on first use, so any non-null list holds at least one ID.
        if(EventDataTypeList[(int)evdata.Type-1] == null)
        {
            EventDataTypeList[(int)evdata.Type-1] = new List<uint>();
        }
        EventDataTypeList[(int)evdata.Type - 1].Add(evdata.ID);
    }

    public CEventData GetRandomEventDataByType(EventType_Enum etType)
    {
        // Types above EventType_Tourrist are rejected with null, as is a type that never received
        // an event.
        if(etType > EventType_Enum.EventType_Tourrist)
        {
            return null;
        }
        List<uint> typeList = EventDataTypeList[(int)etType -1];

        if(typeList == null)
        {
            return null;
        }

        // Unity's integer Random.Range excludes the upper bound, so a list of four IDs gives an
        // index from 0 to 3.
        int RandomIndex = Random.Range(0, typeList.Count);
        CEventData evData = null;

        if (GetEventData(typeList[RandomIndex], out evData))
        {
            return evData;
        }

        return null;
    }

    public bool GetEventData(uint ID, out CEventData OutEventData)
    {
        OutEventData = null;
        if (EventDataDictionary.ContainsKey(ID))
        {
            OutEventData = EventDataDictionary[ID];
            return true;
        }
        return false;
    }
}
