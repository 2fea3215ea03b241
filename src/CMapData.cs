/*
 * One map row: unlock condition, starting task, cost rates, prefab names, and the building ID
 * lists filled by the loader.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CMapData
{
    public int ID;
    public int LockConditon;
    public int TaskStartID;
    public float CostRate;
    public float UpCostRate;
    public string Name;
    public string IconPrefab;
    public string ScenePerfab;
    public string FloorPrefab;
    public string Describe;
    public List<int> DefaultBuildIDList = new List<int>();
    public List<int> LockBuildIDList = new List<int>();

}
