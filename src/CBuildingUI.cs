/*
 * Runs a building pop-up panel. It lists each furniture item of one building as a toggle row,
 * previews the selected item on its 3D object by swapping materials, and spends player coins to
 * build or upgrade it. InitBuildingData must run before ShowUI, whose RefreshBuilding fills the
 * rows. Selecting a row goes through OnBuildingIconClickEvent to RefreshFurniture, which fills the
 * detail panel and stores the price in CurBuildMoney; OnBuildingClickEvent later charges that same
 * value. Row lists reuse existing children by index, instantiate more when short and hide
 * leftovers, and coin changes re-colour rows through a listener registered in InitUI.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CBuildingUI : CBaseUI
{
    /// <summary>
    /// Sum of the current levels of all listed furniture; divided by MaxBuildingLevel to give the
    /// completion ratio, and bumped by one on each successful build or upgrade.
    /// </summary>
    private float CurBuildingLevel;

    /// <summary>
    /// Sum of the max levels of all listed furniture; RefreshBuilding forces it to 1 when it stays
    /// 0, so the ratio never divides by zero.
    /// </summary>
    private float MaxBuildingLevel;

    /// <summary>
    /// Panel slide target used by ShowUI: the panel height plus the panel's starting local y.
    /// </summary>
    private float MoveFormYValue;

    /// <summary>
    /// Panel height read in InitUI; CloseUI slides the panel to its negative to move it out of
    /// view.
    /// </summary>
    private float MoveToYValue;

    /// <summary>
    /// Price of the currently selected item as set by RefreshFurniture; OnBuildingClickEvent
    /// charges exactly this value, so it must be refreshed on every selection.
    /// </summary>
    private long CurBuildMoney;

    /// <summary>
    /// Camera orthographic size saved before the zoom-in, so CloseUI can tween back to it.
    /// </summary>
    private float CurCameraFov;

    private Camera MainCamera;

    /// <summary>
    /// Furniture whose object currently wears preview materials; RefreshBuildMaterial uses it to
    /// decide between destroying the preview object and restoring its materials.
    /// </summary>
    private CFurniture CurOldFurniture;

    private CBuildingData CurBuildingData;

    private CTaskData CurTaskData;

    private UnityAction CurTaskAction;

    private CBuildingBase CurBuilding;

    private Transform BuildingViewTransform;

    private Transform WorkerViewTransform;

    private Transform BuildingObjectParentPoint;

    private Transform ObjectTransform;

    private Transform BuildingTransform;

    private Transform BgTransform;

    private Transform BgColseEventTransform;

    private GameObject CurSelectObject;

    /// <summary>
    /// Object wearing preview materials: a freshly instantiated ghost for unbuilt furniture, or the
    /// furniture's own existing object.
    /// </summary>
    private GameObject CurPreCreatedObject;

    /// <summary>
    /// Original material arrays, one per MeshRenderer in GetComponentsInChildren order; restoring
    /// relies on that order and count being unchanged.
    /// </summary>
    private List<Material[]> CurPreCreatedMaterialList = new List<Material[]>();

    private ToggleGroup BuildToggleGroup;

    /// <summary>
    /// Maps each listed furniture ID to its row object; it also catches duplicate IDs while
    /// building the list.
    /// </summary>
    private Dictionary<int, GameObject> CurBuildingDictionary = new Dictionary<int, GameObject>();

    public CBuildingUI()
        : base(GameUIEnum.BuildingUI)
    {
    }

    /// <summary>
    /// Looks up the building data, the map building and the task data by ID through out parameters.
    /// RefreshBuilding returns early without building data or building, so this must run before
    /// ShowUI.
    /// </summary>
    public void InitBuildingData(int BuildingID, int TaskID = 0, UnityAction TaskAction = null)
    {
        CurTaskAction = TaskAction;
        CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(BuildingID, out CurBuildingData);
        CGameMapManager.GetInstance().GetBuilding(BuildingID, out CurBuilding);
        CGameDataMgr.Instance.TaskDataMgr.GetTaskData(TaskID, out CurTaskData);
    }

    /// <summary>
    /// Rebuilds the row list for the current building, adds up the level totals, picks the
    /// initially selected row and fills the building name and level bar.
    /// </summary>
    private void RefreshBuilding()
    {
        if (CurBuildingData == null || CurBuilding == null)
        {
            return;
        }
        CurBuildingDictionary.Clear();
        // Default object IDs come first, so they get the earliest rows.
        List<int> FurnitureIDList = new List<int>(CurBuildingData.DefaultObjectIDList);
        FurnitureIDList.AddRange(CurBuildingData.ObjectIDList);
        MaxBuildingLevel = CurBuildingLevel = 0f;
        int SelectFurnitureID = -1;
        int ItemIndex = 0;
        Toggle toggle = null;
        GameObject gameObject = null;
        CObjectDataMgr objectDataMgr = CGameDataMgr.Instance.ObjectDataMgr;
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        foreach (int item in FurnitureIDList)
        {
            // A repeated ID is logged and skipped, so it gets only one row.
            if (CurBuildingDictionary.ContainsKey(item))
            {
                DebugLog.LogError($"\u7269\u54c1\u5bf9\u8c61ID ={item}\u5728\u6570\u636e\u8868\u4e2d\u91cd\u590d!!!");
                continue;
            }
            CFurniture OutFurniture = null;
            if (!CGameMapManager.GetInstance().GetFurniture(CurBuildingData.ID, item, out OutFurniture))
            {
                continue;
            }
            // Level whose data gives the shown price: 0 becomes 1 (build), otherwise one more,
            // capped at MaxLevel; at level 3 of max 3 it stays 3.
            int NextLevel = OutFurniture.CurLevel;
            if (NextLevel == 0)
            {
                NextLevel = 1;
            }
            else
            {
                NextLevel = Mathf.Clamp(NextLevel + 1, NextLevel, OutFurniture.MaxLevel);
            }
            CObjectData OutObjectData = null;
            // Integer division drops the last two digits, e.g. item 1203 looks up data key 12 at
            // NextLevel.
            if (!objectDataMgr.GetObjectData(item / 100, NextLevel, out OutObjectData))
            {
                DebugLog.LogError($"\u7269\u54c1\u5bf9\u8c61ID ={item}\u6570\u636e\u8868\u67e5\u627e\u4e0d\u5230!!!");
                continue;
            }
            // Reuses an existing row when one exists; its old listeners are removed so handlers
            // from earlier refreshes don't pile up. New rows get the toggle group only once, when
            // created.
            if (ItemIndex < BuildingObjectParentPoint.childCount)
            {
                gameObject = BuildingObjectParentPoint.GetChild(ItemIndex).gameObject;
                gameObject.SetActive(true);
                toggle = gameObject.GetComponent<Toggle>();
                toggle.onValueChanged.RemoveAllListeners();
            }
            else
            {
                gameObject = GameMain.instantiate(assetBundle.LoadAsset("ObjInfo")) as GameObject;
                gameObject.transform.SetParent(BuildingObjectParentPoint, worldPositionStays: false);
                toggle = gameObject.GetComponent<Toggle>();
                toggle.group = BuildToggleGroup;
            }
            // Price = base money × (1 + map cost rate + building upgrade percentage), truncated to
            // long; 1000 with 0.2 and 0.1 gives 1300.
            CurBuildMoney = (long)(OutObjectData.Money * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
            MaxBuildingLevel += OutFurniture.MaxLevel;
            CurBuildingLevel += OutFurniture.CurLevel;
            RefreshFurnitureUI(gameObject, OutFurniture, CurBuildMoney);
            Image IconImage = gameObject.transform.Find("ObjIcon").GetComponent<Image>();
            IconImage.sprite = assetBundle.LoadAsset<Sprite>(OutObjectData.IconPrefab);
            // The handler captures this iteration's item, icon and furniture, so each row selects
            // its own item.
            toggle.onValueChanged.AddListener(delegate (bool ActiveState)
            {
                if (ActiveState)
                {
                    OnBuildingIconClickEvent(item);
                    IconImage.color = GameConstant.GetInstance.ColorDataList[0].color;
                }
                else
                {
                    IconImage.color = (OutFurniture.IsUnbuiltState() ? GameConstant.GetInstance.ColorDataList[6].color : GameConstant.GetInstance.ColorDataList[1].color);
                }
                XPointEvent.ExcuteCallBackState = true;
            });
            CurBuildingDictionary.Add(item, gameObject);
            // Without a task, only the first row is turned on; with a task, a row turns on when
            // its object matches the task object and its level is still below the task parameter,
            // and the last such row becomes the selection.
            if (CurTaskData == null)
            {
                // The listener is already attached, so turning a toggle on here can fire the
                // selection handler during the loop.
                toggle.isOn = SelectFurnitureID < 0;
                if (SelectFurnitureID < 0)
                {
                    SelectFurnitureID = item;
                }
            }
            else
            {
                toggle.isOn = false;
                if (CurTaskData.ObjectID == OutObjectData.ID && OutFurniture.CurLevel < CurTaskData.ObjectParam)
                {
                    SelectFurnitureID = item;
                    toggle.isOn = true;
                }
            }
            // Keeps child order equal to ItemIndex, so index-based reuse on the next refresh finds
            // the same row slots.
            gameObject.transform.SetSiblingIndex(ItemIndex);
            ItemIndex++;
        }
        // Rows left over from a larger earlier list are hidden, not destroyed.
        while (ItemIndex < BuildingObjectParentPoint.childCount)
        {
            BuildingObjectParentPoint.GetChild(ItemIndex++).gameObject.SetActive(false);
        }
        if (MaxBuildingLevel == 0f)
        {
            MaxBuildingLevel = 1f;
        }
        RefreshBuildingLevel();
        // Explicitly selects the chosen item at the end, so the detail panel and CurBuildMoney
        // match it after the loop has overwritten CurBuildMoney for every row.
        OnBuildingIconClickEvent(SelectFurnitureID);
        BuildingTransform.Find("Text_Name").GetComponent<Text>().text = CurBuildingData.Name;
    }

    /// <summary>
    /// Shows the ratio both as a rounded-up percentage and as a bar fill; 7 of 20 levels gives
    /// 0.35, "35%", and a 0.35 fill.
    /// </summary>
    private void RefreshBuildingLevel()
    {
        float LevelRate = CurBuildingLevel / MaxBuildingLevel;
        BuildingTransform.Find("Text_LV").GetComponent<Text>().text = $"{Mathf.CeilToInt(LevelRate * 100f)}%";
        BuildingTransform.Find("ImageLvBG/ImageLvRate").GetComponent<Image>().fillAmount = LevelRate;
    }

    /// <summary>
    /// First undoes any active preview: a ghost for unbuilt furniture is destroyed, a built object
    /// gets its saved materials back. With no arguments it only does that; otherwise it starts a
    /// preview for the given furniture.
    /// </summary>
    private void RefreshBuildMaterial(CFurniture CurFurniture = null, string PrefabName = null)
    {
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle);
        if (CurPreCreatedObject != null && CurOldFurniture != null)
        {
            if (CurOldFurniture.CurLevel == 0)
            {
                Object.Destroy(CurPreCreatedObject);
            }
            else
            {
                MeshRenderer[] OldRenderers = CurPreCreatedObject.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < OldRenderers.Length; i++)
                {
                    OldRenderers[i].materials = CurPreCreatedMaterialList[i];
                }
            }
            CurPreCreatedMaterialList.Clear();
            CurOldFurniture = null;
        }
        if (CurFurniture == null)
        {
            return;
        }
        if (CurFurniture.CurLevel == 0)
        {
            // Unbuilt furniture has no object yet, so a ghost is instantiated from the prefab
            // under the furniture's parent root.
            CurPreCreatedObject = (GameMain.instantiate(assetBundle.LoadAsset(PrefabName)) as GameObject);
            CurPreCreatedObject.transform.SetParent(CurFurniture.ParentRootTransform, worldPositionStays: false);
        }
        else
        {
            CurPreCreatedObject = CurFurniture.FurnitureObject;
        }
        MeshRenderer[] Renderers = CurPreCreatedObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in Renderers)
        {
            // The original array is saved before replacement, so the restore step can put it back
            // renderer by renderer.
            CurPreCreatedMaterialList.Add(meshRenderer.materials);
            Material[] PreviewMaterials = new Material[meshRenderer.materials.Length];
            for (int j = 0; j < meshRenderer.materials.Length; j++)
            {
                // Every material slot is replaced: "Blending" for an unbuilt ghost, "Objflicker"
                // for an existing object.
                PreviewMaterials[j] = ((CurFurniture.CurLevel == 0) ? assetBundle.LoadAsset<Material>("Blending") : assetBundle.LoadAsset<Material>("Objflicker"));
            }
            meshRenderer.materials = PreviewMaterials;
        }
    }

    /// <summary>
    /// Fills the detail panel for one furniture item, starts its preview, sets CurBuildMoney, and
    /// fills both the item attribute list and the building attribute list.
    /// </summary>
    private void RefreshFurniture(CFurniture Furniture)
    {
        CObjectData OutObjectData = null;
        int Level = Furniture.CurLevel;
        // Unbuilt furniture (level 0) is looked up at level 1 for name, icon and price.
        if (Level <= 0)
        {
            Level = 1;
        }
        if (!CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(Furniture.ID / 100, Level, out OutObjectData))
        {
            return;
        }
        bool UpgradeState = Furniture.IsUpgradeState();
        bool UnbuiltState = Furniture.IsUnbuiltState();
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        // The preview starts before CurOldFurniture is set, so the call first undoes the previous
        // item's preview.
        RefreshBuildMaterial(Furniture, OutObjectData.ObjectPrefab);
        CurOldFurniture = Furniture;
        ObjectTransform.Find("ObjName").GetComponent<Text>().text = OutObjectData.Name;
        ObjectTransform.Find("ObjInfo").GetComponent<Text>().text = OutObjectData.Describe;
        ObjectTransform.Find("ObjImage").GetComponent<Image>().sprite = assetBundle.LoadAsset<Sprite>(OutObjectData.IconPrefab);
        Transform BuildButton = ObjectTransform.Find("btn_build/Button_build");
        // The build button shows only when the item can be upgraded; otherwise the sibling object
        // shows in its place.
        BuildButton.gameObject.SetActive(UpgradeState);
        ObjectTransform.Find("btn_build/GameObject").gameObject.SetActive(!UpgradeState);
        ObjectTransform.Find("btn_build/Button_build/Text").GetComponent<Text>().text = (UnbuiltState ? "\u5efa\u9020" : "\u5347\u7ea7");
        CurBuildMoney = OutObjectData.Money;
        float CurTime = OutObjectData.Time;
        float TimeChange = 0f;
        // For built items the price and time change come from next-level data when it exists; at
        // max level the current price stays and the change is 0. For unbuilt items the current
        // time is 0 and the whole level-1 time is the change; e.g. level times 30 then 45 give
        // current 30 and change 15.
        if (!UnbuiltState)
        {
            // On success OutObjectData now holds next-level data, so the attribute lists below
            // show next-level values.
            if (CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(Furniture.ID / 100, Level + 1, out OutObjectData))
            {
                CurBuildMoney = OutObjectData.Money;
                TimeChange = OutObjectData.Time - CurTime;
            }
        }
        else
        {
            CurTime = 0f;
            TimeChange = OutObjectData.Time;
        }
        // Unlike RefreshBuilding's truncating cast, this rounds the scaled price up.
        CurBuildMoney = Mathf.CeilToInt(CurBuildMoney * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
        ObjectTransform.Find("btn_build/Button_build/NeedMoney").GetComponent<Text>().text = GameCommon.MoneyConvertUnitToText(CurBuildMoney);
        BuildButton.GetComponent<Image>().color = CPlayerController.GetInstance().PlayerData.PlayerCoin - CurBuildMoney >= 0 ? GameConstant.GetInstance.ColorDataList[(int)ColorType.Green].color : GameConstant.GetInstance.ColorDataList[(int)ColorType.BluePurple].color;
        RefreshBuildingLevel();
        // The property count is read first, so the time row lands directly after the property
        // rows.
        int PropertyCount = Furniture.ArticlePropertyDictionary.Count;
        Transform AttributeTransform = ObjectTransform.Find("ObjAttribute");
        RefreshFurnitureProperty(Furniture.ArticlePropertyDictionary, OutObjectData, UpgradeState, AttributeTransform);
        // The time row is added only when the current time is nonzero, so unbuilt items never get
        // one; when skipped, the property refresh has already hidden that slot.
        if (CurTime != 0f)
        {
            GameObject gameObject = null;
            if (PropertyCount < AttributeTransform.childCount)
            {
                gameObject = AttributeTransform.GetChild(PropertyCount).gameObject;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject = (GameMain.instantiate(assetBundle.LoadAsset("Attribute")) as GameObject);
                gameObject.transform.SetParent(AttributeTransform, worldPositionStays: false);
            }
            gameObject.transform.Find("Image").GetComponent<Image>().sprite = assetBundle.LoadAsset<Sprite>("clock");
            CTipsDataMgr tipsDataMgr = CGameDataMgr.Instance.TipsDataMgr;
            // Tips text 2001 gets the current time, a sign and the absolute change; text 2000 gets
            // the current time alone when nothing changes.
            string TimeText = TimeChange != 0f ? tipsDataMgr.GetTipsText(2001, CurTime, TimeChange >= 0f ? "+" : "-", Mathf.Abs(TimeChange)) : tipsDataMgr.GetTipsText(2000, CurTime);
            gameObject.transform.Find("Text").GetComponent<Text>().text = TimeText;
        }
        // Building-wide properties reuse the same object data, so their deltas also come from this
        // item's attributes.
        AttributeTransform = BuildingTransform.Find("BuildingAttribute");
        RefreshFurnitureProperty(CurBuilding.PropertyDictionary, OutObjectData, UpgradeState, AttributeTransform);
    }

    /// <summary>
    /// Writes one row per dictionary entry under PropertyTransform, reusing children by index and
    /// hiding the rest.
    /// </summary>
    private void RefreshFurnitureProperty(Dictionary<ArticlePropertyType_Enum, float> PropertyDictionary, CObjectData ObjectData, bool UpgradeState, Transform PropertyTransform)
    {
        int PropertyType = 0;
        int ItemIndex = 0;
        Sprite sprite = null;
        GameObject gameObject = null;
        // Icons are indexed by the property enum's integer value; types beyond this array get no
        // sprite.
        string[] IconNames = new string[2]
        {
            string.Empty,
            "Money_2"
        };
        string PropertyText = string.Empty;
        CTipsDataMgr tipsDataMgr = CGameDataMgr.Instance.TipsDataMgr;
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        foreach (KeyValuePair<ArticlePropertyType_Enum, float> Property in PropertyDictionary)
        {
            PropertyType = (int)Property.Key;
            if (ItemIndex < PropertyTransform.childCount)
            {
                gameObject = PropertyTransform.GetChild(ItemIndex).gameObject;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject = (GameMain.instantiate(assetBundle.LoadAsset("Attribute")) as GameObject);
                gameObject.transform.SetParent(PropertyTransform, worldPositionStays: false);
            }
            sprite = null;
            if (PropertyType < IconNames.Length)
            {
                sprite = assetBundle.LoadAsset<Sprite>(IconNames[PropertyType]);
            }
            gameObject.transform.Find("Image").GetComponent<Image>().sprite = sprite;
            // In upgrade state a nonzero attribute for this type shows as the current value with a
            // signed change (text 2003); a missing or zero attribute shows the plain value (text
            // 2000).
            if (UpgradeState)
            {
                float AttributeValue = 0f;
                string Sign = string.Empty;
                if (ObjectData.AttributeDictionary.ContainsKey(PropertyType))
                {
                    AttributeValue = ObjectData.AttributeDictionary[PropertyType];
                }
                if (AttributeValue != 0f)
                {
                    Sign = AttributeValue >= 0f ? "+" : "-";
                    PropertyText = tipsDataMgr.GetTipsText(2003, Property.Value, Sign, AttributeValue);
                }
                else
                {
                    PropertyText = tipsDataMgr.GetTipsText(2000, Property.Value);
                }
            }
            else
            {
                PropertyText = tipsDataMgr.GetTipsText(2000, Property.Value);
            }
            gameObject.transform.Find("Text").GetComponent<Text>().text = PropertyText;
            ItemIndex++;
        }
        while (ItemIndex < PropertyTransform.childCount)
        {
            PropertyTransform.GetChild(ItemIndex).gameObject.SetActive(false);
            ItemIndex++;
        }
    }

    /// <summary>
    /// Sets one row's visuals from furniture state and affordability, where affordable means coins
    /// minus price is at least 0.
    /// </summary>
    private void RefreshFurnitureUI(GameObject BuildingObject, CFurniture Furniture, long FrunitureMoney)
    {
        if (BuildingObject == null || Furniture == null)
        {
            return;
        }
        bool EnoughMoney = CPlayerController.GetInstance().PlayerData.PlayerCoin - FrunitureMoney >= 0;
        // Level text stays empty while unbuilt.
        BuildingObject.transform.Find("Image_up/Text_Lev").GetComponent<Text>().text = ((Furniture.CurLevel > 0) ? Furniture.CurLevel.ToString() : string.Empty);
        Transform ArrowTransform = BuildingObject.transform.Find("Image_up/Image_arrow");
        bool UnbuiltState = Furniture.IsUnbuiltState();
        bool UpgradeState = Furniture.IsUpgradeState();
        ArrowTransform.gameObject.SetActive(UpgradeState);
        Transform LevelTransform = BuildingObject.transform.Find("Image_up");
        LevelTransform.gameObject.SetActive(!UnbuiltState);
        // The level badge is hidden for unbuilt items and tinted green only when the item is both
        // affordable and upgradeable.
        LevelTransform.GetComponent<Image>().color = ((EnoughMoney && UpgradeState) ? GameConstant.GetInstance.ColorDataList[(int)ColorType.Green].color : GameConstant.GetInstance.ColorDataList[4].color);
        Image AddImage = BuildingObject.transform.Find("Image_Add").GetComponent<Image>();
        AddImage.gameObject.SetActive(UnbuiltState);
        Image IconImage = BuildingObject.transform.Find("ObjIcon").GetComponent<Image>();
        AddImage.color = (EnoughMoney ? GameConstant.GetInstance.ColorDataList[(int)ColorType.Green].color : GameConstant.GetInstance.ColorDataList[(int)ColorType.BluePurple].color);
        BuildingObject.GetComponent<Image>().color = (UnbuiltState ? GameConstant.GetInstance.ColorDataList[4].color : GameConstant.GetInstance.ColorDataList[5].color);
        // Icon tint priority: selected row first, then unbuilt, then the default.
        if (CurSelectObject == BuildingObject)
        {
            IconImage.color = GameConstant.GetInstance.ColorDataList[0].color;
        }
        else if (UnbuiltState)
        {
            IconImage.color = GameConstant.GetInstance.ColorDataList[6].color;
        }
        else
        {
            IconImage.color = GameConstant.GetInstance.ColorDataList[1].color;
        }
    }

    /// <summary>
    /// Coin-change listener: recomputes each row's price and affordability against the new balance.
    /// It does nothing after CloseUI clears CurBuildingData.
    /// </summary>
    private void RefreshAllFurnitureUI(long Money)
    {
        if (CurBuildingData == null)
        {
            return;
        }
        long FurnitureMoney = 0;
        int NextLevel = 0;
        CFurniture OutFurniture = null;
        CObjectData OutObjectData = null;
        CObjectDataMgr objectDataMgr = CGameDataMgr.Instance.ObjectDataMgr;
        foreach (KeyValuePair<int, GameObject> item in CurBuildingDictionary)
        {
            if (!CGameMapManager.GetInstance().GetFurniture(CurBuildingData.ID, item.Key, out OutFurniture))
            {
                continue;
            }
            if (OutFurniture.CurLevel == 0)
            {
                NextLevel = 1;
            }
            else
            {
                NextLevel = Mathf.Clamp(OutFurniture.CurLevel + 1, 1, OutFurniture.MaxLevel);
            }
            if (!objectDataMgr.GetObjectData(item.Key / 100, NextLevel, out OutObjectData))
            {
                continue;
            }
            // The selected row reuses CurBuildMoney, and only its build button is re-coloured
            // against the new balance.
            if (CurSelectObject == item.Value)
            {
                FurnitureMoney = CurBuildMoney;
                ObjectTransform.Find("btn_build/Button_build").GetComponent<Image>().color = Money - CurBuildMoney >= 0 ? GameConstant.GetInstance.ColorDataList[(int)ColorType.Green].color : GameConstant.GetInstance.ColorDataList[(int)ColorType.BluePurple].color;
            }
            else
            {
                FurnitureMoney = Mathf.CeilToInt(OutObjectData.Money * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
            }
            RefreshFurnitureUI(item.Value, OutFurniture, FurnitureMoney);
        }
    }

    /// <summary>
    /// Builds the panel once, caches the transforms the refresh methods use, hides the staff view
    /// and its tab, and registers the coin listener.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        if (MainCamera == null)
        {
            MainCamera = GameMain.MainCamera.GetComponent<Camera>();
        }
        InstantiateUI("BuildingPop", "UI");
        BgTransform = RootMainUI.transform.Find("Bg");
        BgColseEventTransform = RootMainUI.transform.Find("Bg_Close");
        MoveToYValue = BgTransform.GetComponent<RectTransform>().rect.height;
        MoveFormYValue = MoveToYValue + BgTransform.localPosition.y;
        BuildingViewTransform = RootMainUI.transform.Find("Bg/BuildingContent");
        WorkerViewTransform = RootMainUI.transform.Find("Bg/Stafff");
        WorkerViewTransform.gameObject.SetActive(false);
        BuildingViewTransform.gameObject.SetActive(true);
        RootMainUI.transform.Find("Bg/ToggleTag/Toggle_Staff").gameObject.SetActive(false);
        BuildingObjectParentPoint = BuildingViewTransform.Find("BuildLayout/Viewport/Content");
        ObjectTransform = BuildingViewTransform.Find("ObjInfo");
        BuildingTransform = BuildingViewTransform.Find("BuildInfo");
        BuildToggleGroup = BuildingObjectParentPoint.GetComponent<ToggleGroup>();
        // Registered once here; RefreshAllFurnitureUI guards itself while the panel is closed.
        CPlayerController.GetInstance().PlayerData.AddListenerPlayerCoinAction(RefreshAllFurnitureUI);
    }

    /// <summary>
    /// Only the show path acts; hiding goes through CloseUI, which calls base.ShowUI(false) after
    /// its slide-out.
    /// </summary>
    public override void ShowUI(bool activeState = true)
    {
        if (activeState)
        {
            base.ShowUI(activeState);
            RefreshBuilding();
            // Saved before the zoom tween starts, so CloseUI restores the size from before
            // opening.
            CurCameraFov = MainCamera.orthographicSize;
            UIAnimationState = false;
            // Shared counter for the two tweens: whichever finishes second sees 1 and sets
            // UIAnimationState, so it turns true only after both are done.
            int TimeState = 0;
            CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
            // Zooms the camera in, refreshing the top bar's position every tween step so it
            // follows the zoom.
            MainCamera.DOOrthoSize(GameConstant.GetInstance.FovMinValue, GameConstant.GetInstance.FovTime).OnUpdate(delegate
            {
                PlayerTopUI.RefreshPlayerTopUIPostion();
            }).OnComplete(delegate
            {
                if (TimeState == 1)
                {
                    UIAnimationState = true;
                }
                TimeState++;
            });
            BgTransform.DOLocalMoveY(MoveFormYValue, 0.3f).OnComplete(delegate
            {
                // The background close listener is attached only after the slide-in ends, so the
                // panel can't be closed mid-animation.
                XPointEvent.AutoAddListener(BgColseEventTransform.gameObject, OnCloseClickEvent);
                if (TimeState == 1)
                {
                    UIAnimationState = true;
                }
                TimeState++;
            });
        }
    }

    public override void Update(float timedelta)
    {
        base.Update(timedelta);
    }

    /// <summary>
    /// Clears CurBuildingData first, so coin callbacks stop touching rows, then undoes any preview,
    /// slides the panel out before hiding it, and zooms the camera back.
    /// </summary>
    public override void CloseUI()
    {
        CurBuildingData = null;
        RefreshBuildMaterial();
        BgTransform.DOLocalMoveY(-MoveToYValue, 0.3f).OnComplete(delegate
        {
            base.ShowUI(false);
        });
        CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
        MainCamera.DOOrthoSize(CurCameraFov, GameConstant.GetInstance.FovTime).OnUpdate(delegate
        {
            PlayerTopUI.RefreshPlayerTopUIPostion();
        });
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }

    /// <summary>
    /// Selects an item: plays a sound, moves the camera to it, refreshes the detail panel, marks
    /// its row as selected and binds the build button to it. It reads CurBuildingData.ID, so it
    /// needs building data set.
    /// </summary>
    public void OnBuildingIconClickEvent(int ID)
    {
        CFurniture OutFurniture = null;
        if (CGameMapManager.GetInstance().GetFurniture(CurBuildingData.ID, ID, out OutFurniture))
        {
            AudioManager.Instance.PlaySound(1000);
            CPlayerController.GetInstance().RefreshCameraPostion(OutFurniture.ParentRootTransform.position);
            RefreshFurniture(OutFurniture);
            CurSelectObject = CurBuildingDictionary.ContainsKey(ID) ? CurBuildingDictionary[ID] : null;
            // The furniture is passed as the click message, which OnBuildingClickEvent casts back.
            XPointEvent.AutoAddListener(ObjectTransform.Find("btn_build/Button_build").gameObject, OnBuildingClickEvent, OutFurniture);
        }
    }

    /// <summary>
    /// Handles the build/upgrade click: charges CurBuildMoney, raises the furniture level,
    /// recalculates properties, rebuilds the object and refreshes panels, tasks, revenue and save
    /// data.
    /// </summary>
    public void OnBuildingClickEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick || message == null)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        CFurniture Furniture = (CFurniture)message;
        // Clamped to MaxLevel, so at max level the level is unchanged, though a price is still
        // charged if the data lookup succeeds.
        int NextLevel = Mathf.Clamp(Furniture.CurLevel + 1, Furniture.CurLevel, Furniture.MaxLevel);
        CObjectData OutObjectData = null;
        if (!CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(Furniture.ID / 100, NextLevel, out OutObjectData))
        {
            return;
        }
        CPlayerController PlayerController = CPlayerController.GetInstance();
        // When the coin change returns false, the event UI is asked to offer coins and nothing is
        // built.
        if (!PlayerController.PlayerData.ChangePlayerCoin(-CurBuildMoney))
        {
            (CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.EventUI) as CEventUI).AdvertisingContribution(EventType_Enum.EventType_Coin);
            return;
        }
        // The preview object is destroyed, whether a ghost or the furniture's current object,
        // before a new object is made for the new level.
        if (CurPreCreatedObject != null)
        {
            Object.Destroy(CurPreCreatedObject);
            CurPreCreatedMaterialList.Clear();
            CurOldFurniture = null;
        }
        Furniture.CurLevel = NextLevel;
        CurBuildingLevel += 1f;
        // This furniture's old contribution is taken off the building totals before both are
        // recalculated for the new level.
        foreach (KeyValuePair<ArticlePropertyType_Enum, float> item in Furniture.ArticlePropertyDictionary)
        {
            CurBuilding.PropertyDictionary[item.Key] -= item.Value;
        }
        Furniture.CalculationProperty();
        CurBuilding.CalculationProperty(Furniture);
        Furniture.Create(OutObjectData.ObjectPrefab);
        // Refreshes the panel for the new level; this also starts a preview on the new object.
        RefreshFurniture(Furniture);
        RefreshFurnitureUI(CurSelectObject, Furniture, CurBuildMoney);
        // Follow-up order: schedule event for this building type, task check, optional task
        // callback, revenue recalculation, then saving.
        CGameTimeManger.GameTimeManger.ExecuteGameScheduleLogicEvent(false, CurBuildingData.BuildingType);
        PlayerController.CheckTaskState();
        if (CurTaskAction != null)
        {
            CurTaskAction();
        }
        CGameMapManager.GetInstance().CalculationGameRevenue();
        CurBuilding.SaveBuildingData();
    }

    /// <summary>
    /// Closes the panel on a click on the background area.
    /// </summary>
    private void OnCloseClickEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype == GameEventTriggerType.PointerClick)
        {
            AudioManager.Instance.PlaySound(1000);
            CloseUI();
        }
    }
}
