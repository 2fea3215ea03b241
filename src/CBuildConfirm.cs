/*
 * Bottom panel that confirms building a chosen building and charges its cost. SetBuildingID stores
 * the target, then ShowUI fills in the name, description, icon and cost, and slides the panel up.
 * Click listeners are attached only after the slide ends. The build button gets its listener only
 * if the player can afford the cost. A successful build takes the coins, closes and destroys the
 * panel, places the building, rechecks tasks, runs the optional task callback and recomputes
 * revenue.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix]
public class CBuildConfirm : CBaseUI
{
    private int CurSelectBuildingID;
    /// <summary>
    /// Local Y of the panel in the prefab, recorded in InitUI so CloseUI can slide the panel back
    /// to it.
    /// </summary>
    private float MoveFormYValue;
    /// <summary>
    /// Scaled cost of the selected building, or -1 when its data could not be found.
    /// </summary>
    private long CurBuildMoney;
    private UnityEvent activeStateEvent = new UnityEvent();
    /// <summary>
    /// Optional callback from LookOverTask, run after a successful build.
    /// </summary>
    private UnityAction CurTaskAction;

    private Transform MoveBgTransform;
    private GameObject BgImageObject;
    private Image BuildButtonImage;
    /// <summary>
    /// The base constructor registers this instance with the UI manager as BuildConfirmUI.
    /// </summary>
    public CBuildConfirm():base(GameUIEnum.BuildConfirmUI)
    {
    }
    //ý¨Id
    public void SetBuildingID(int BuildingID, UnityAction TaskAction)
    {
        // Call this before ShowUI, because RefreshBuildConfirmUI reads the stored ID.
        CurTaskAction = TaskAction;
        CurSelectBuildingID = BuildingID;
    }
    //ʼUI
    protected override void InitUI()
    {
        base.InitUI();
        //ʵUI
        InstantiateUI("BuildConfirm");
        MoveBgTransform = RootMainUI.transform.Find("ImageBG");
        BgImageObject = RootMainUI.transform.Find("BG").gameObject;
        BuildButtonImage = MoveBgTransform.Find("BtnBuild").GetComponent<Image>();
        MoveFormYValue = MoveBgTransform.localPosition.y;
    }
    //ʾUI
    public override void ShowUI(bool activeState = true)
    {
        // The base call creates the prefab through InitUI on first use and toggles it active.
        base.ShowUI(activeState);
        if (activeState)
        {
            // Build clicks stay ignored until the slide-in completes and sets this back to true.
            UIAnimationState = false;
            //ˢUI
            RefreshBuildConfirmUI();
            //ŵЧ
            MoveBgTransform.DOLocalMoveY(0, .1f).OnComplete(() =>
            {
                //رհť
                XPointEvent.AutoAddListener(BgImageObject, OnCloseUIEvent);
                //жǷ㹻
                if (CPlayerController.GetInstance().PlayerData.PlayerCoin - CurBuildMoney >= 0)
                {
                    //ü¨հť
                    XPointEvent.AutoAddListener(BuildButtonImage.gameObject, OnBuildBuildingEvent);
                }
                UIAnimationState = true;
            });
        }
    }
    //رմUI
    public override void CloseUI()
    {
        // Clearing this first blocks build clicks while the panel slides out. The manager destroys
        // the panel only after the slide completes.
        UIAnimationState = false;
        //ŵЧ
        MoveBgTransform.DOLocalMoveY(MoveFormYValue, .1f).OnComplete(() =>
        {
            //ٽUI
            CGameUIManager.GetInstance().DestoryGameUIOjbect(GameUIEnum.BuildConfirmUI);
        });
    }
    //UI
    public override void DestoryUI()
    {
        base.DestoryUI();
    }
    //ˢUI
    void RefreshBuildConfirmUI()
    {
        // Reset so that a failed data lookup leaves -1 rather than the previous building's cost.
        CurBuildMoney = -1;
        CBuildingData CurBuildingData = null;
        CGameMapManager GameMapManager = CGameMapManager.GetInstance();
        //ȡϢ
        if (CGameDataMgr.Instance.BuildingDataMgr.GetBuidingData(CurSelectBuildingID, out CurBuildingData))
        {
            //ȡϢ
            Text NeedMoneyText = MoveBgTransform.Find("BtnBuild/Image/NeedMoney").GetComponent<Text>();
            Text DescribeText = MoveBgTransform.Find("Text_Info").GetComponent<Text>();
            Text CurBuildTitle = MoveBgTransform.Find("Text_Title").GetComponent<Text>();
            Image CurBuildIcon = MoveBgTransform.Find("Image/BuildingIcon").GetComponent<Image>();
            DescribeText.text = CurBuildingData.DesDescribe;
            CurBuildTitle.text = CurBuildingData.Name;
            AssetBundle UIAsset = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
            if(!string.IsNullOrEmpty(CurBuildingData.IconPrefab))
            {
                CurBuildIcon.sprite = UIAsset.LoadAsset<Sprite>(CurBuildingData.IconPrefab);
            }
            // ý¨
            CurBuildMoney = Mathf.CeilToInt(CurBuildingData.Money * (GameMapManager.CurMapData.CostRate + 1.0f));
            // The cost above is the base price times (1 + the map's CostRate), rounded up. For
            // example, 333 with CostRate 0.1 gives 366.3, which rounds up to 367.
            NeedMoneyText.text = GameCommon.MoneyConvertUnitToText(CurBuildMoney);
            CPlayerController CurPlayerController = CPlayerController.GetInstance();
            // The button turns Green when the player's coins cover the cost and BluePurple
            // otherwise. This matches the check that decides whether the build listener is
            // attached.
            Color ImageColor = GameConstant.GetInstance.ColorDataList[(int)ColorType.BluePurple].color;
            Color TextColor = GameConstant.GetInstance.ColorDataList[(int)ColorType.Green].color;
            //жϽǷ㹻
            BuildButtonImage.color = CurPlayerController.PlayerData.PlayerCoin - CurBuildMoney >= 0 ? TextColor : ImageColor;
        }
    }
    //رհťУ
    private void OnCloseUIEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        // Listeners receive every pointer event type, so anything other than a click is dropped.
        if(eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }
        //Ϊ
        AudioManager.Instance.PlaySound(1000);
        CloseUI();
    }
    //둫
    private void OnBuildBuildingEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        // Clicks during the slide animation are also ignored.
        if (eventtype != GameEventTriggerType.PointerClick || !UIAnimationState)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        // ChangePlayerCoin receives the negated cost. If it refuses, the event screen is asked to
        // offer coins and nothing is built.
        CPlayerController CurPlayerController = CPlayerController.GetInstance();
        //ĽûУ
        if (!CurPlayerController.PlayerData.ChangePlayerCoin(-CurBuildMoney))
        {
            //١ʯ
            (CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.EventUI) as CEventUI).AdvertisingContribution(EventType_Enum.EventType_Coin);
            // No coins were taken and the panel stays open.
            return;
        }
        //رմ¨ѯڽ½
        OnCloseUIEvent(eventtype, null, null);
        //ʼ¥
        CGameMapManager.GetInstance().LoadGameBuilding(CurSelectBuildingID,true);
        //ˢ
        CurPlayerController.CheckTaskState();
        // Task state is rechecked after the building is loaded, and the caller's callback runs
        // before revenue is recomputed.
        if (CurTaskAction != null)
        {
            CurTaskAction();
        }
        //·ˢ
        CGameMapManager.GetInstance().CalculationGameRevenue();
    }
}
