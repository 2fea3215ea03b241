/*
 * Reads the role table into a dictionary keyed by role ID and answers lookups by that ID.
 */
using System.Collections.Generic;
using XLua;

[Hotfix]
public class CRoleDataMgr
{
    private readonly Dictionary<int, CRoleData> RoleDataDictionary = new Dictionary<int, CRoleData>();

    public void LoadRoleDataFile()
    {
        // 获取Csv数据
        List<string[]> outList;
        CReadCsvBase.ReaderCsvDataFromAB(GameDefine.CsvAssetBundle, "RoleCsv.txt", out outList);
        int nLenth = outList.Count;
        CRoleData roleData = null;
        // Rows 0 and 1 are not loaded as data; cells that do not parse leave 0.
        for (int i = 2; i < nLenth; i++)
        {
            // 文本数据转换成实际数据
            roleData = new CRoleData();
            int.TryParse(outList[i][(int)ERoleAttri.ID], out roleData.ID);
            roleData.Prefab = outList[i][(int)ERoleAttri.Prefab];
            float.TryParse(outList[i][(int)ERoleAttri.Speed], out roleData.Speed);
            float.TryParse(outList[i][(int)ERoleAttri.RunSpeed], out roleData.RunSpeed);

            // A repeated role ID makes Add throw.
            RoleDataDictionary.Add(roleData.ID, roleData);
        }
    }

    /// <summary>
    /// Returns false and a null record for an unknown role ID.
    /// </summary>
    public bool GetRoleData(int ID, out CRoleData OutRoleData)
    {
        OutRoleData = null;
        if (RoleDataDictionary.ContainsKey(ID))
        {
            OutRoleData = RoleDataDictionary[ID];
            return true;
        }
        return false;
    }
}
