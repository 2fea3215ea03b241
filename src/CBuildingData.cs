/*
 * One building row: cost, type, capacity, prefab names, and the staff and action-queue lists built
 * by the loader.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CBuildingData
{
    public int ID;
    public int NeedBuidID;
    public int Money;
    public int Actiontype;
    public int BuildingType;
    public int MaxMember;
    public string Name;
    public string IconPrefab;
    public string LockPrefab;
    public string BuildPrefab;
    public string DesDescribe;

    /// <summary>
    /// Holds encoded entries: object ID times 100 plus that object's occurrence index.
    /// </summary>
    public List<int> DefaultObjectIDList = new List<int>();
    public List<int> ObjectIDList = new List<int>();
    public List<KeyValuePair<int, int>> ActionQueenList = new List<KeyValuePair<int, int>>();
    public Dictionary<int, int> ObjectIDDictionary = new Dictionary<int, int>();
}
