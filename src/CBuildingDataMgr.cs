/*
 * Parses the building table row by row into CBuildingData records stored by ID, and answers
 * lookups by single ID or by building type. Each row's pipe-separated staff lists become encoded
 * IDs that stay distinct when the same object appears more than once. The action queue is read as
 * object and value pairs. Lookups return the stored records themselves.
 */
using System.Collections.Generic;
using XLua;
using System.Linq;


[Hotfix]
public class CBuildingDataMgr
{
    private readonly Dictionary<int, CBuildingData> GameBuildingDataDictionary = new Dictionary<int, CBuildingData>();

    public void LoadBuidingDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;

        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "BuidingCsv.txt", out outList);
        int nLength = outList.Count;
        CBuildingData buildingData = null;
        // Rows 0 and 1 are not loaded as data.
        for (int i = 2; i < nLength; i++)
        {
            // 文本数据转换成实际数据
            buildingData = new CBuildingData();
            int.TryParse(outList[i][(int)EBuidingAttribute.ID], out buildingData.ID);
            buildingData.Name = outList[i][(int)EBuidingAttribute.Name];
            buildingData.IconPrefab = outList[i][(int)EBuidingAttribute.IconPrefab];
            buildingData.LockPrefab = outList[i][(int)EBuidingAttribute.LockPrefab];
            buildingData.BuildPrefab = outList[i][(int)EBuidingAttribute.BuildPrefab];
            int nObjectID = 0;

            // 默认员工
            string[] strList = outList[i][(int)EBuidingAttribute.DefaultObjectID].Split('|');
            if (strList.Length > 0)
            {
                foreach (string tempStr in strList)
                {
                    // Empty pieces, such as from a blank cell or a trailing pipe, are skipped.
                    if (!string.IsNullOrEmpty(tempStr))
                    {
                        if(int.TryParse(tempStr, out nObjectID))
                        {
                            // The dictionary counts repeats of each raw object ID, starting at 0,
                            // and is shared with the current-staff list below, so numbering
                            // continues across both lists.
                            if (!buildingData.ObjectIDDictionary.ContainsKey(nObjectID))
                            {
                                buildingData.ObjectIDDictionary.Add(nObjectID, 0);
                            }
                            else
                            {
                                buildingData.ObjectIDDictionary[nObjectID]++;
                            }

                            // Example: default list "5|5|7" yields 500, 501 and 700; a later "5"
                            // in the current-staff list then yields 502.
                            nObjectID = nObjectID * 100 + buildingData.ObjectIDDictionary[nObjectID];
                            buildingData.DefaultObjectIDList.Add(nObjectID);
                        }
                    }
                }
            }

            // 当前员工
            strList = outList[i][(int)EBuidingAttribute.OjectID].Split('|');
            if (strList.Length > 0)
            {
                foreach (string tempStr in strList)
                {
                    if (!string.IsNullOrEmpty(tempStr))
                    {
                        if (int.TryParse(tempStr, out nObjectID))
                        {
                            if (!buildingData.ObjectIDDictionary.ContainsKey(nObjectID))
                            {
                                buildingData.ObjectIDDictionary.Add(nObjectID, 0);
                            }
                            else
                            {
                                buildingData.ObjectIDDictionary[nObjectID]++;
                            }

                            nObjectID = nObjectID * 100 + buildingData.ObjectIDDictionary[nObjectID];
                            buildingData.ObjectIDList.Add(nObjectID);
                        }
                    }
                }
            }

            // 建造花费的物品及数量
            int.TryParse(outList[i][(int)EBuidingAttribute.NeedBuildID], out buildingData.NeedBuidID);
            // Unparseable cost cells leave these values at 0.
            int.TryParse(outList[i][(int)EBuidingAttribute.Money], out buildingData.Money);

            // 获取建设建筑队列相关的数据
            int.TryParse(outList[i][(int)EBuidingAttribute.Actiontype], out buildingData.Actiontype);
            int nActionUI = 0;
            string[] actionQueenData = null;
            string[] actionQueenList = outList[i][(int)EBuidingAttribute.ActionQueen].Split('|');
            foreach (var str in actionQueenList)
            {
                nActionUI = 0;
                actionQueenData = str.Split('#');
                // Each piece is objectID#value: "3#1|4" gives (3,1) and (4,0). nActionUI is reset
                // per piece, so the value is 0 when absent or unparseable. A piece whose object ID
                // does not parse is dropped.
                if (actionQueenData.Length >= 1 && int.TryParse(actionQueenData[0], out nObjectID))
                {
                    if (actionQueenData.Length >= 2)
                        int.TryParse(actionQueenData[1], out nActionUI);

                    buildingData.ActionQueenList.Add(new KeyValuePair<int, int>(nObjectID, nActionUI));
                }
            }

            // 获取是最大可容纳的建筑数量
            int.TryParse(outList[i][(int)EBuidingAttribute.MaxMember], out buildingData.MaxMember);
            int.TryParse(outList[i][(int)EBuidingAttribute.BuildingType], out buildingData.BuildingType);
            buildingData.DesDescribe = outList[i][(int)EBuidingAttribute.DesDescribe];

            // A repeated building ID makes Add throw and aborts this load.
            GameBuildingDataDictionary.Add(buildingData.ID, buildingData);
        }
    }

    /// <summary>
    /// Returns false with a null record when the ID was never loaded.
    /// </summary>
    public bool GetBuidingData(int ID, out CBuildingData OutBuildingData)
    {
        OutBuildingData = null;
        if (GameBuildingDataDictionary.ContainsKey(ID))
        {
            OutBuildingData = GameBuildingDataDictionary[ID];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scans every loaded building and returns those whose BuildingType equals the argument. The
    /// result is a new list, possibly empty, and the method always returns true.
    /// </summary>
    public bool GetBuildingData(int BuildingType, out List<CBuildingData> BuildingDataList)
    {
        BuildingDataList = GameBuildingDataDictionary.Values.ToList().FindAll((CBuildingData Value) => { return Value.BuildingType == BuildingType; });
        return true;
    }
}
