/*
 * One object row at one level: cost, timing, actions, related role, prefab names, and
 * per-attribute ratios.
 */
using System.Collections.Generic;
using XLua;


[Hotfix]
public class CObjectData
{
    public bool bTimeUI;
    public int ID;
    /// <summary>
    /// Read from the second pipe piece of the related-role cell; stays 0 when that piece is absent.
    /// </summary>
    public int RelatedRoleNumber;
    public int Level;
    public long Money;
    public float Time;
    public int EventType;
    public int RelatedRoleId;
    public int ObjectType;

    public string Name;
    public string StartAction;
    public string EndAction;
    public string RelatedRoleStartAction;
    public string RelatedRoleEndAction;
    public string ObjectPrefab;
    public string IconPrefab;
    public string ShadowPrefab;
    public string Describe;

    /// <summary>
    /// 建筑的加成附件
    /// </summary>
    public Dictionary<int, float> AttributeDictionary = new Dictionary<int, float>();
}
