/*
 * Parses the object table into a two-level map, object ID then level, since one object can have a
 * row per level. Callers ask for a record by ID and level, or for how many levels an ID has. Cells
 * with packed values are split here into the attribute ratio map and the related role ID and
 * count.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CObjectDataMgr
{
    /// <summary>
    /// The outer key is object ID and the inner key is level; each (ID, level) pair may appear
    /// once.
    /// </summary>
    private readonly Dictionary<int, Dictionary<int,CObjectData>> GameObjectDataDictionary = new Dictionary<int, Dictionary<int, CObjectData>>();

    public void LoadObjectDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "ObjCsv.txt", out outList);

        int nLength = outList.Count;
        CObjectData objectData = null;
        for (int i = 2; i < nLength; i++)
        {
            // 文本数据转换成实际数据
            objectData = new CObjectData();
            int.TryParse(outList[i][(int)EObjAttribute.ID], out objectData.ID);
            objectData.Name = outList[i][(int)EObjAttribute.Name];
            int.TryParse(outList[i][(int)EObjAttribute.Level], out objectData.Level);
            long.TryParse(outList[i][(int)EObjAttribute.Cost], out objectData.Money);
            objectData.ObjectPrefab = outList[i][(int)EObjAttribute.Prefab];
            objectData.IconPrefab = outList[i][(int)EObjAttribute.Icon];

            // 读取工作属性加成
            string[] attributeArray = null;
            int nAttribute = 0;
            float fRatio = 0.0f;
            string[] strList = outList[i][(int)EObjAttribute.WorkingAddition].Split('|');
            foreach(string value in strList)
            {
                attributeArray = value.Split('#');
                // "1#0.5|2#0.2" gives {1: 0.5, 2: 0.2}; pieces without a # are skipped, and a
                // repeated attribute key makes Add throw.
                if(attributeArray.Length >= 2)
                {
                    int.TryParse(attributeArray[0], out nAttribute);
                    float.TryParse(attributeArray[1], out fRatio);
                    objectData.AttributeDictionary.Add(nAttribute, fRatio);
                }
            }
            
            objectData.Time = 0.0f;
            // An empty Time cell keeps 0; a non-empty unparseable one also yields 0 from TryParse.
            if (!string.IsNullOrEmpty(outList[i][(int)EObjAttribute.Time]))
                float.TryParse(outList[i][(int)EObjAttribute.Time], out objectData.Time);

            objectData.StartAction = outList[i][(int)EObjAttribute.StartAction];
            objectData.EndAction = outList[i][(int)EObjAttribute.EndAction];

            objectData.RelatedRoleId = 0;
            if (!string.IsNullOrEmpty(outList[i][(int)EObjAttribute.RelatedRoleId]))
            {
               // "12|3" sets role ID 12 and count 3; a single value sets only the ID, leaving the
               // count at 0.
               string[] roleId = outList[i][(int)EObjAttribute.RelatedRoleId].Split('|');
               if (roleId.Length >= 0)
               {
                    int.TryParse(roleId[0], out objectData.RelatedRoleId);
                    if (roleId.Length >= 2)
                        int.TryParse(roleId[1], out objectData.RelatedRoleNumber);
               }
            }
            objectData.RelatedRoleStartAction = outList[i][(int)EObjAttribute.ActionStart];
            objectData.RelatedRoleEndAction = outList[i][(int)EObjAttribute.ActionOver];
            int.TryParse(outList[i][(int)EObjAttribute.TriggerEvent], out objectData.EventType);
            int.TryParse(outList[i][(int)EObjAttribute.ObjectType], out objectData.ObjectType);

            objectData.bTimeUI = false;
            // Only true or false, in any case, sets the flag; anything else leaves it false.
            bool.TryParse(outList[i][(int)EObjAttribute.bTimeUi], out objectData.bTimeUI);
            objectData.ShadowPrefab = outList[i][(int)EObjAttribute.Shadow];
            objectData.Describe = outList[i][(int)EObjAttribute.Describe];

            // The per-ID level map is created on the first row for that ID; a second row with the
            // same ID and level makes Add throw.
            if (!GameObjectDataDictionary.ContainsKey(objectData.ID))
            {
                GameObjectDataDictionary.Add(objectData.ID, new Dictionary<int, CObjectData>());
            }
            GameObjectDataDictionary[objectData.ID].Add(objectData.Level, objectData);
        }
    }

    /// <summary>
    /// Counts the level entries stored for the ID, or returns 0 when the ID is unknown; with levels
    /// 1, 2 and 3 loaded it returns 3.
    /// </summary>
    public int GetObjectMaxLevel(int ID)
    {
        if (GameObjectDataDictionary.ContainsKey(ID))
        {
            return GameObjectDataDictionary[ID].Count;
        }
        return 0;
    }

    /// <summary>
    /// Both the ID and the level must be loaded; otherwise it returns false with a null record.
    /// </summary>
    public bool GetObjectData(int ID,int Level, out CObjectData OutObjectData)
    {
        OutObjectData = null;
        if (GameObjectDataDictionary.ContainsKey(ID) && GameObjectDataDictionary[ID].ContainsKey(Level))
        {
            OutObjectData = GameObjectDataDictionary[ID][Level];
            return true;
        }
        return false;
    }
}
