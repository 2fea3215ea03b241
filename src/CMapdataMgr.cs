/*
 * Parses the map table into CMapData records keyed by map ID. Each row's default and locked
 * building lists come from pipe-separated ID cells. The other cells are single values parsed
 * directly, defaulting to 0 when a cell does not parse.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public class CMapDataMgr
{
    private readonly Dictionary<int, CMapData> GameMapDataDictionary = new Dictionary<int, CMapData>();

    public void LoadGameMapDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "MapCsv.txt", out outList);
        int nLenth = outList.Count;
        CMapData mapdata = null;
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            mapdata = new CMapData();
            // A row whose ID does not parse is stored under ID 0.
            int.TryParse(outList[i][(int)EMapAttribute.ID], out mapdata.ID);
            mapdata.Name = outList[i][(int)EMapAttribute.Name];
            mapdata.IconPrefab = outList[i][(int)EMapAttribute.IconPrefab];
            mapdata.ScenePerfab = outList[i][(int)EMapAttribute.ScenePerfab];
            int.TryParse(outList[i][(int)EMapAttribute.LockConditon], out mapdata.LockConditon);
            mapdata.FloorPrefab = outList[i][(int)EMapAttribute.FloorPrefab];
            int nBuildingID = 0;

            // 默认建筑
            string[] strList = outList[i][(int)EMapAttribute.DefaultBuildID].Split('|');
            if (strList.Length > 0)
            {
                foreach (string tempStr in strList)
                {
                    // "101||102|" yields 101 and 102: empty and non-numeric pieces are dropped,
                    // while repeats are kept, unlike the building loader's counted IDs.
                    if (!string.IsNullOrEmpty(tempStr))
                    {
                        if (int.TryParse(tempStr, out nBuildingID))
                            mapdata.DefaultBuildIDList.Add(nBuildingID);
                    }
                }
            }

            // 隐藏建筑
            strList = outList[i][(int)EMapAttribute.LockBuildID].Split('|');
            if (strList.Length > 0)
            {
                foreach (string tempStr in strList)
                {
                    if (!string.IsNullOrEmpty(tempStr))
                    {
                        // Same rule as the default list; the two lists are not checked against
                        // each other.
                        if (int.TryParse(tempStr, out nBuildingID))
                            mapdata.LockBuildIDList.Add(nBuildingID);
                    }
                }
            }

            // 设置费率
            float.TryParse(outList[i][(int)EMapAttribute.CostRate], out mapdata.CostRate);
            float.TryParse(outList[i][(int)EMapAttribute.UpCostRate], out mapdata.UpCostRate);

            // 设置开启任务
            int.TryParse(outList[i][(int)EMapAttribute.TaskStartID], out mapdata.TaskStartID);
            mapdata.Describe = outList[i][(int)EMapAttribute.Describe];

            // A repeated map ID makes Add throw.
            GameMapDataDictionary.Add(mapdata.ID, mapdata);
        }
    }

    /// <summary>
    /// Returns false and a null record for an unknown map ID; a found record is the stored
    /// instance.
    /// </summary>
    public bool GetMapData(int ID, out CMapData OutMap)
    {
        OutMap = null;
        if (GameMapDataDictionary.ContainsKey(ID))
        {
            OutMap = GameMapDataDictionary[ID];
            return true;
        }
        return false;
    }
}
