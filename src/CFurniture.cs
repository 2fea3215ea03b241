/*
 * Holds one furniture instance's saved data (ID and levels) alongside scene references marked
 * XmlIgnore, and builds its GameObject from the building asset bundle. Create replaces any
 * existing model and shadow, keeps the previous active state, and at level 1 or higher can fire
 * the role and fire-truck callbacks. CalculationProperty adds up attribute values across levels.
 * InteractivePalyerIDSet is the claim set that characters fill and empty while using the
 * furniture.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

[System.Serializable]
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CFurniture
{
    public int ID;                  // 家具ID
    public int CurLevel;            // 当前等级
    public int MaxLevel;            // 最大等级
    [XmlIgnore]
    public Transform ParentRootTransform;  // 父结点
    [XmlIgnore]
    public GameObject FurnitureObject;    // 家具对象
    [XmlIgnore]
    public GameObject ShadowObject;    // 阴影对象
    [XmlIgnore]
    public UnityEngine.Events.UnityAction<int> RoleCountAction;
    [XmlIgnore]
    public UnityEngine.Events.UnityAction<CFurniture> FireTruckAction;

    [XmlIgnore]
    public Dictionary<ArticlePropertyType_Enum, float> ArticlePropertyDictionary = new Dictionary<ArticlePropertyType_Enum, float>();
    [XmlIgnore]
    public HashSet<uint> InteractivePalyerIDSet = new HashSet<uint>();

    public CFurniture()
    {
        ID = 0;
        MaxLevel = 0;
        CurLevel = 0;
        ParentRootTransform = null;
        FurnitureObject = null;
        InteractivePalyerIDSet.Clear();
        ArticlePropertyDictionary.Clear();
    }

    // 创建
    public void Create(string PrefabName)
    {
        if (string.IsNullOrEmpty(PrefabName) || ParentRootTransform == null)
        {
            return;
        }
        // True only when there was no previous object and the level is already 1 or higher.
        // Rebuilding after an upgrade therefore does not fire RoleCountAction again.
        bool bArticleState = false;
        bool bEnableState = true;
        if (FurnitureObject!=null)
        {
            // A rebuild keeps the old object's active state, so a hidden model stays hidden.
            bEnableState = FurnitureObject.activeSelf;
            GameObject.Destroy(FurnitureObject);
        }
        else if(CurLevel >= 1)
        {
            bArticleState = true;
        }
        if(ShadowObject != null)
        {
            GameObject.Destroy(ShadowObject);
        }
        AssetBundle CurMapAssetbundle = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
        FurnitureObject = GameMain.instantiate(CurMapAssetbundle.LoadAsset(PrefabName)) as GameObject;
        FurnitureObject.transform.SetParent(ParentRootTransform, false);
        FurnitureObject.SetActive(bEnableState);
        if (bEnableState)
        {
            CGameMapManager.GetInstance().PlayerMapSmokeEffect(ParentRootTransform);
        }

        if (CurLevel >= 1)
        {
            CObjectData ObjectData = null;
            // Level 1 data decides the shadow and the object type, whatever the current level.
            if (CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(ID / 100, 1, out ObjectData))
            {
                if (!string.IsNullOrEmpty(ObjectData.ShadowPrefab)) {
                    ShadowObject = GameMain.instantiate(CurMapAssetbundle.LoadAsset(ObjectData.ShadowPrefab)) as GameObject;
                    ShadowObject.transform.SetParent(ParentRootTransform, false);
                    ShadowObject.SetActive(bEnableState);
                }
                if (ObjectData.RelatedRoleId != 0 && bArticleState)
                {
                    RoleCountAction(ID);
                }
                if(ObjectData.ObjectType == 119)
                {
                    FireTruckAction(this);
                }
            }
        }
    }

    // 是否处于升级状态
    public bool IsUpgradeState()
    {
        return CurLevel < MaxLevel;
    }
    // 家具是否未建造
    public bool IsUnbuiltState()
    {
        return FurnitureObject == null;
    }

    // 计算属性
    public void CalculationProperty()
    {
        ArticlePropertyDictionary.Clear();
        CObjectData ObjectData = null;
        // Reads levels up to CurLevel + 1, capped at MaxLevel. Only levels up to CurLevel add
        // values; the next level only adds its keys at 0. Example: CurLevel 2 and MaxLevel 5 read
        // levels 1–3 and sum levels 1 and 2.
        int InfluenceIndex = Mathf.Clamp(CurLevel + 1, 0, MaxLevel);
        ArticlePropertyType_Enum CurArticlePropertyType;
        for (int Index = 1; Index <= InfluenceIndex; Index++)
        {
            if (CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(ID / 100, Index, out ObjectData))
            {
                foreach (var Value in ObjectData.AttributeDictionary)
                {
                    CurArticlePropertyType = (ArticlePropertyType_Enum)Value.Key;
                    if (!ArticlePropertyDictionary.ContainsKey(CurArticlePropertyType))
                    {
                        ArticlePropertyDictionary.Add(CurArticlePropertyType, 0f);
                    }
                    if (Index <= CurLevel)
                    {
                        ArticlePropertyDictionary[CurArticlePropertyType] += Value.Value;
                    }
                }
            }
        }
    }
}
