using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CBuildingUI : CBaseUI
{
    private float CurBuildingLevel;

    private float MaxBuildingLevel;

    private float MoveFormYValue;

    private float MoveToYValue;

    private long CurBuildMoney;

    private float CurCameraFov;

    private Camera MainCamera;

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

    private GameObject CurPreCreatedObject;

    private List<Material[]> CurPreCreatedMaterialList = new List<Material[]>();

    private ToggleGroup BuildToggleGroup;

    private Dictionary<int, GameObject> CurBuildingDictionary = new Dictionary<int, GameObject>();

    public CBuildingUI()
        : base(GameUIEnum.BuildingUI)
    {
    }

    public void InitBuildingData(int BuildingID, int TaskID = 0, UnityAction TaskAction = null)
    {
        CurTaskAction = TaskAction;
        CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(BuildingID, out CurBuildingData);
        CGameMapManager.GetInstance().GetBuilding(BuildingID, out CurBuilding);
        CGameDataMgr.Instance.TaskDataMgr.GetTaskData(TaskID, out CurTaskData);
    }

    private void RefreshBuilding()
    {
        if (CurBuildingData == null || CurBuilding == null)
        {
            return;
        }
        CurBuildingDictionary.Clear();
        List<int> list = new List<int>(CurBuildingData.DefaultObjectIDList);
        list.AddRange(CurBuildingData.ObjectIDList);
        MaxBuildingLevel = (CurBuildingLevel = 0f);
        int num = -1;
        int num2 = 0;
        Toggle toggle = null;
        GameObject gameObject = null;
        CObjectDataMgr objectDataMgr = CGameDataMgr.Instance.ObjectDataMgr;
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        foreach (int item in list)
        {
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
            int num3 = OutFurniture.CurLevel;
            if (num3 == 0)
            {
                num3 = 1;
            }
            else
            {
                num3 = Mathf.Clamp(num3 + 1, num3, OutFurniture.MaxLevel);
            }
            CObjectData OutObjectData = null;
            if (!objectDataMgr.GetObjectData(item / 100, num3, out OutObjectData))
            {
                DebugLog.LogError($"\u7269\u54c1\u5bf9\u8c61ID ={item}\u6570\u636e\u8868\u67e5\u627e\u4e0d\u5230!!!");
                continue;
            }
            if (num2 < BuildingObjectParentPoint.childCount)
            {
                gameObject = BuildingObjectParentPoint.GetChild(num2).gameObject;
                gameObject.SetActive(value: true);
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
            CurBuildMoney = OutObjectData.Money;
            CurBuildMoney = (long)((float)CurBuildMoney * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
            MaxBuildingLevel += OutFurniture.MaxLevel;
            CurBuildingLevel += OutFurniture.CurLevel;
            RefreshFurnitureUI(gameObject, OutFurniture, CurBuildMoney);
            Image IconImage = gameObject.transform.Find("ObjIcon").GetComponent<Image>();
            IconImage.sprite = assetBundle.LoadAsset<Sprite>(OutObjectData.IconPrefab);
            int buildID = item;
            toggle.onValueChanged.AddListener(delegate (bool ActiveState)
            {
                if (ActiveState)
                {
                    OnBuildingIconClickEvent(buildID);
                    IconImage.color = GameConstant.GetInstance.ColorDataList[0].color;
                }
                else
                {
                    IconImage.color = (OutFurniture.IsExistState() ? GameConstant.GetInstance.ColorDataList[6].color : GameConstant.GetInstance.ColorDataList[1].color);
                }
                XPointEvent.ExcuteCallBackState = true;
            });
            CurBuildingDictionary.Add(item, gameObject);
            if (CurTaskData == null)
            {
                toggle.isOn = (num < 0);
                if (num < 0)
                {
                    num = item;
                }
            }
            else
            {
                toggle.isOn = false;
                if (CurTaskData.ObjectID == OutObjectData.ID && OutFurniture.CurLevel < CurTaskData.ObjectParam)
                {
                    num = item;
                    toggle.isOn = true;
                }
            }
            gameObject.transform.SetSiblingIndex(num2);
            num2++;
        }
        while (num2 < BuildingObjectParentPoint.childCount)
        {
            BuildingObjectParentPoint.GetChild(num2++).gameObject.SetActive(value: false);
        }
        if (MaxBuildingLevel == 0f)
        {
            MaxBuildingLevel = 1f;
        }
        RefreshBuildingLevel();
        OnBuildingIconClickEvent(num);
        BuildingTransform.Find("Text_Name").GetComponent<Text>().text = CurBuildingData.Name;
    }

    private void RefreshBuildingLevel()
    {
        float num = CurBuildingLevel / MaxBuildingLevel;
        BuildingTransform.Find("Text_LV").GetComponent<Text>().text = $"{Mathf.CeilToInt(num * 100f)}%";
        BuildingTransform.Find("ImageLvBG/ImageLvRate").GetComponent<Image>().fillAmount = num;
    }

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
                MeshRenderer[] componentsInChildren = CurPreCreatedObject.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    componentsInChildren[i].materials = CurPreCreatedMaterialList[i];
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
            CurPreCreatedObject = (GameMain.instantiate(assetBundle.LoadAsset(PrefabName)) as GameObject);
            CurPreCreatedObject.transform.SetParent(CurFurniture.ParentRootTransform, worldPositionStays: false);
        }
        else
        {
            CurPreCreatedObject = CurFurniture.FurnitureObject;
        }
        MeshRenderer[] componentsInChildren2 = CurPreCreatedObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in componentsInChildren2)
        {
            CurPreCreatedMaterialList.Add(meshRenderer.materials);
            Material[] array = new Material[meshRenderer.materials.Length];
            for (int j = 0; j < meshRenderer.materials.Length; j++)
            {
                array[j] = ((CurFurniture.CurLevel == 0) ? assetBundle.LoadAsset<Material>("Blending") : assetBundle.LoadAsset<Material>("Objflicker"));
            }
            meshRenderer.materials = array;
        }
    }

    private void RefreshFurniture(CFurniture Furniture)
    {
        CObjectData OutObjectData = null;
        int num = Furniture.CurLevel;
        if (num <= 0)
        {
            num = 1;
        }
        if (!CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(Furniture.ID / 100, num, out OutObjectData))
        {
            return;
        }
        bool activeState = Furniture.IsUpgradeState();
        bool flag = Furniture.IsExistState();
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        RefreshBuildMaterial(Furniture, OutObjectData.ObjectPrefab);
        CurOldFurniture = Furniture;
        ObjectTransform.Find("ObjName").GetComponent<Text>().text = OutObjectData.Name;
        ObjectTransform.Find("ObjInfo").GetComponent<Text>().text = OutObjectData.Describe;
        ObjectTransform.Find("ObjImage").GetComponent<Image>().sprite = assetBundle.LoadAsset<Sprite>(OutObjectData.IconPrefab);
        Component component = ObjectTransform.Find("btn_build/Button_build");
        component.gameObject.SetActive(activeState);
        ObjectTransform.Find("btn_build/GameObject").gameObject.SetActive(!activeState);
        ObjectTransform.Find("btn_build/Button_build/Text").GetComponent<Text>().text = (flag ? "\u5efa\u9020" : "\u5347\u7ea7");
        CurBuildMoney = OutObjectData.Money;
        float num2 = OutObjectData.Time;
        float num3 = 0f;
        if (!flag)
        {
            if (CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(Furniture.ID / 100, num + 1, out OutObjectData))
            {
                CurBuildMoney = OutObjectData.Money;
                num3 = OutObjectData.Time - num2;
            }
        }
        else
        {
            num2 = 0f;
            num3 = OutObjectData.Time;
        }
        CurBuildMoney = Mathf.CeilToInt((float)CurBuildMoney * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
        ObjectTransform.Find("btn_build/Button_build/NeedMoney").GetComponent<Text>().text = GameCommon.MoneyConvertUnitToText(CurBuildMoney);
        CPlayerController cPlayerController = CPlayerController.GetInstance();
        Color color = GameConstant.GetInstance.ColorDataList[2].color;
        Color color2 = GameConstant.GetInstance.ColorDataList[3].color;
        component.GetComponent<Image>().color = ((cPlayerController.PlayerData.PlayerCoin - CurBuildMoney >= 0) ? color2 : color);
        RefreshBuildingLevel();
        int count = Furniture.ArticlePropertyDictionary.Count;
        Transform transform = ObjectTransform.Find("ObjAttribute");
        RefreshFurnitureProperty(Furniture.ArticlePropertyDictionary, OutObjectData, activeState, transform);
        if (num2 != 0f)
        {
            GameObject gameObject = null;
            if (count < transform.childCount)
            {
                gameObject = transform.GetChild(count).gameObject;
                gameObject.SetActive(value: true);
            }
            else
            {
                gameObject = (GameMain.instantiate(assetBundle.LoadAsset("Attribute")) as GameObject);
                gameObject.transform.SetParent(transform, worldPositionStays: false);
            }
            gameObject.transform.Find("Image").GetComponent<Image>().sprite = assetBundle.LoadAsset<Sprite>("clock");
            CTipsDataMgr tipsDataMgr = CGameDataMgr.Instance.TipsDataMgr;
            string empty = string.Empty;
            empty = ((!(num3 != 0f)) ? tipsDataMgr.GetTipsText(2000u, num2) : tipsDataMgr.GetTipsText(2001u, num2, (!(num3 >= 0f)) ? "-" : "+", Mathf.Abs(num3)));
            gameObject.transform.Find("Text").GetComponent<Text>().text = empty;
        }
        transform = BuildingTransform.Find("BuildingAttribute");
        RefreshFurnitureProperty(CurBuilding.PropertyDictionary, OutObjectData, activeState, transform);
    }

    private void RefreshFurnitureProperty(Dictionary<ArticlePropertyType_Enum, float> PropertyDictionary, CObjectData ObjectData, bool UpgradeState, Transform PropertyTransform)
    {
        int num = 0;
        int num2 = 0;
        Sprite sprite = null;
        GameObject gameObject = null;
        string[] array = new string[2]
        {
            string.Empty,
            "Money_2"
        };
        string empty = string.Empty;
        CTipsDataMgr tipsDataMgr = CGameDataMgr.Instance.TipsDataMgr;
        AssetBundle assetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        foreach (KeyValuePair<ArticlePropertyType_Enum, float> PropertyDictionary2 in PropertyDictionary)
        {
            num = (int)PropertyDictionary2.Key;
            if (num2 < PropertyTransform.childCount)
            {
                gameObject = PropertyTransform.GetChild(num2).gameObject;
                gameObject.SetActive(value: true);
            }
            else
            {
                gameObject = (GameMain.instantiate(assetBundle.LoadAsset("Attribute")) as GameObject);
                gameObject.transform.SetParent(PropertyTransform, worldPositionStays: false);
            }
            sprite = null;
            if (num < array.Length)
            {
                sprite = assetBundle.LoadAsset<Sprite>(array[num]);
            }
            gameObject.transform.Find("Image").GetComponent<Image>().sprite = sprite;
            if (UpgradeState)
            {
                float num3 = 0f;
                string text = string.Empty;
                if (ObjectData.AttributeDictionary.ContainsKey(num))
                {
                    num3 = ObjectData.AttributeDictionary[num];
                }
                if (num3 != 0f)
                {
                    text = ((!(num3 >= 0f)) ? "-" : "+");
                    empty = tipsDataMgr.GetTipsText(2003u, PropertyDictionary2.Value, text, num3);
                }
                else
                {
                    empty = tipsDataMgr.GetTipsText(2000u, PropertyDictionary2.Value);
                }
            }
            else
            {
                empty = tipsDataMgr.GetTipsText(2000u, PropertyDictionary2.Value);
            }
            gameObject.transform.Find("Text").GetComponent<Text>().text = empty;
            num2++;
        }
        while (num2 < PropertyTransform.childCount)
        {
            PropertyTransform.GetChild(num2).gameObject.SetActive(value: false);
            num2++;
        }
    }

    private void RefreshFurnitureUI(GameObject BuildingObject, CFurniture Furniture, long FrunitureMoney)
    {
        if (BuildingObject == null || Furniture == null)
        {
            return;
        }
        bool flag = CPlayerController.GetInstance().PlayerData.PlayerCoin - FrunitureMoney >= 0;
        BuildingObject.transform.Find("Image_up/Text_Lev").GetComponent<Text>().text = ((Furniture.CurLevel > 0) ? Furniture.CurLevel.ToString() : string.Empty);
        Transform transform = BuildingObject.transform.Find("Image_up/Image_arrow");
        bool flag2 = Furniture.IsExistState();
        bool flag3 = Furniture.IsUpgradeState();
        transform.gameObject.SetActive(flag3);
        Component component = BuildingObject.transform.Find("Image_up");
        component.gameObject.SetActive(!flag2);
        component.GetComponent<Image>().color = ((flag && flag3) ? GameConstant.GetInstance.ColorDataList[3].color : GameConstant.GetInstance.ColorDataList[4].color);
        Image component2 = BuildingObject.transform.Find("Image_Add").GetComponent<Image>();
        component2.gameObject.SetActive(flag2);
        Image component3 = BuildingObject.transform.Find("ObjIcon").GetComponent<Image>();
        component2.color = (flag ? GameConstant.GetInstance.ColorDataList[3].color : GameConstant.GetInstance.ColorDataList[2].color);
        BuildingObject.GetComponent<Image>().color = (flag2 ? GameConstant.GetInstance.ColorDataList[4].color : GameConstant.GetInstance.ColorDataList[5].color);
        if (CurSelectObject == BuildingObject)
        {
            component3.color = GameConstant.GetInstance.ColorDataList[0].color;
        }
        else if (flag2)
        {
            component3.color = GameConstant.GetInstance.ColorDataList[6].color;
        }
        else
        {
            component3.color = GameConstant.GetInstance.ColorDataList[1].color;
        }
    }

    private void RefreshAllFurnitureUI(long Money)
    {
        if (CurBuildingData == null)
        {
            return;
        }
        long num = 0L;
        int num2 = 0;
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
                num2 = 1;
            }
            else
            {
                num2 = Mathf.Clamp(OutFurniture.CurLevel + 1, 1, OutFurniture.MaxLevel);
            }
            if (!objectDataMgr.GetObjectData(item.Key / 100, num2, out OutObjectData))
            {
                continue;
            }
            if (CurSelectObject == item.Value)
            {
                num = CurBuildMoney;
                Color color = GameConstant.GetInstance.ColorDataList[2].color;
                Color color2 = GameConstant.GetInstance.ColorDataList[3].color;
                ObjectTransform.Find("btn_build/Button_build").GetComponent<Image>().color = ((Money - CurBuildMoney >= 0) ? color2 : color);
            }
            else
            {
                num = OutObjectData.Money;
                num = Mathf.CeilToInt((float)num * (1f + CGameMapManager.GetInstance().CurMapData.CostRate + CurBuilding.GetBuildingUpgradeCostPercentage()));
            }
            RefreshFurnitureUI(item.Value, OutFurniture, num);
        }
    }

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
        WorkerViewTransform.gameObject.SetActive(value: false);
        BuildingViewTransform.gameObject.SetActive(value: true);
        RootMainUI.transform.Find("Bg/ToggleTag/Toggle_Staff").gameObject.SetActive(value: false);
        BuildingObjectParentPoint = BuildingViewTransform.Find("BuildLayout/Viewport/Content");
        ObjectTransform = BuildingViewTransform.Find("ObjInfo");
        BuildingTransform = BuildingViewTransform.Find("BuildInfo");
        BuildToggleGroup = BuildingObjectParentPoint.GetComponent<ToggleGroup>();
        CPlayerController.GetInstance().PlayerData.AddListenerPlayerCoinAction(RefreshAllFurnitureUI);
    }

    public override void ShowUI(bool activeState = true)
    {
        if (activeState)
        {
            base.ShowUI(activeState);
            RefreshBuilding();
            CurCameraFov = MainCamera.orthographicSize;
            UIAnimationState = false;
            int TimeState = 0;
            CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
            MainCamera.DOOrthoSize(GameConstant.GetInstance.FovMinValue, GameConstant.GetInstance.FovTime).OnUpdate(delegate
            {
                PlayerTopUI.RefreshPlayerTopUIPostion();
            }).OnComplete(delegate
            {
                if (TimeState == 1)
                {
                    UIAnimationState = true;
                }
                int timeState = TimeState;
                TimeState = timeState + 1;
            });
            BgTransform.DOLocalMoveY(MoveFormYValue, 0.3f).OnComplete(delegate
            {
                XPointEvent.AutoAddListener(BgColseEventTransform.gameObject, OnCloseClickEvent);
                if (TimeState == 1)
                {
                    UIAnimationState = true;
                }
                int timeState = TimeState;
                TimeState = timeState + 1;
            });
        }
    }

    public override void Update(float timedelta)
    {
        base.Update(timedelta);
    }

    public override void CloseUI()
    {
        CurBuildingData = null;
        RefreshBuildMaterial();
        BgTransform.DOLocalMoveY(0f - MoveToYValue, 0.3f).OnComplete(delegate
        {
            base.ShowUI(activeState: false);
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

    public void OnBuildingIconClickEvent(int ID)
    {
        CFurniture OutFurniture = null;
        if (CGameMapManager.GetInstance().GetFurniture(CurBuildingData.ID, ID, out OutFurniture))
        {
            AudioManager.Instance.PlaySound(1000u);
            CPlayerController.GetInstance().RefreshCameraPostion(OutFurniture.ParentRootTransform.position);
            RefreshFurniture(OutFurniture);
            CurSelectObject = ((!CurBuildingDictionary.ContainsKey(ID)) ? null : CurBuildingDictionary[ID]);
            XPointEvent.AutoAddListener(ObjectTransform.Find("btn_build/Button_build").gameObject, OnBuildingClickEvent, OutFurniture);
        }
    }

    public void OnBuildingClickEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick || message == null)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000u);
        CFurniture cFurniture = (CFurniture)message;
        int num = Mathf.Clamp(cFurniture.CurLevel + 1, cFurniture.CurLevel, cFurniture.MaxLevel);
        CObjectData OutObjectData = null;
        if (!CGameDataMgr.Instance.ObjectDataMgr.GetObjectData(cFurniture.ID / 100, num, out OutObjectData))
        {
            return;
        }
        CPlayerController cPlayerController = CPlayerController.GetInstance();
        if (!cPlayerController.PlayerData.ChangePlayerCoin(-CurBuildMoney))
        {
            (CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.EventUI) as CEventUI).AdvertisingContribution(EventType_Enum.EventType_Coin);
            return;
        }
        if (CurPreCreatedObject != null)
        {
            Object.Destroy(CurPreCreatedObject);
            CurPreCreatedMaterialList.Clear();
            CurOldFurniture = null;
        }
        cFurniture.CurLevel = num;
        CurBuildingLevel += 1f;
        foreach (KeyValuePair<ArticlePropertyType_Enum, float> item in cFurniture.ArticlePropertyDictionary)
        {
            CurBuilding.PropertyDictionary[item.Key] -= item.Value;
        }
        cFurniture.CalculationProperty();
        CurBuilding.CalculationProperty(cFurniture);
        cFurniture.Create(OutObjectData.ObjectPrefab);
        RefreshFurniture(cFurniture);
        RefreshFurnitureUI(CurSelectObject, cFurniture, CurBuildMoney);
        CGameTimeManger.GameTimeManger.ExecuteGameScheduleLogicEvent(false, CurBuildingData.BuildingType);
        cPlayerController.CheckTaskState();
        if (CurTaskAction != null)
        {
            CurTaskAction();
        }
        CGameMapManager.GetInstance().CalculationGameRevenue();
        CurBuilding.SaveBuildingData();
    }

    private void OnCloseClickEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype == GameEventTriggerType.PointerClick)
        {
            AudioManager.Instance.PlaySound(1000u);
            CloseUI();
        }
    }
}
