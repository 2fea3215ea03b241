/*
 * Four pieces of a Unity game's UI and input layer. A double-income panel shows remaining income
 * time and watched-ad progress and starts a rewarded video. An event popup shows a random event's
 * coin or diamond reward and grants it when the ad succeeds. An input controller pans the camera
 * on drag, zooms on two-finger pinch and opens building panels on short taps. A guide overlay runs
 * tutorial steps from guide data in a coroutine. The "{playerID}GuideState" key in StateStorage
 * blocks drag and pinch until the guide coroutine saves it after its last step, and
 * XPointEvent.ExcuteCallBackState, which the guide clears and the building click handlers set, is
 * what moves a non-dialog guide step forward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using XLua;

/// <summary>
/// Panel that slides its View from the saved Y position to 0. It fills two progress bars and passes
/// the watch-ad button's result to the callbacks collected by InitData.
/// </summary>
[Hotfix]
public class CDoubleIncomeUI : CBaseUI
{
    /// <summary>
    /// Local Y of the View panel read in InitUI before any tween, so CloseUI can slide the panel
    /// back to where it started.
    /// </summary>
    private float fViewY;
    /// <summary>
    /// Multicast delegate built up with +=. Nothing in this class removes handlers, so adding the
    /// same handler twice makes it run twice for each ad result.
    /// </summary>
    private Action<bool> CurSuccessAction;
    private Image CurIncomeTimeImage;
    private Text CurIncomeTimeText;
    private Image CurIncomeWatchAdImage;
    private Text CurIncomeWatchAdText;
    private Transform BgTransform;
    private Transform ViewTransform;


    public CDoubleIncomeUI() : base(GameUIEnum.DoubleIncomeUI)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        // Must run first: every Find below walks RootMainUI, which this call creates.
        InstantiateUI("Double_Income", "UI");
        BgTransform = RootMainUI.transform.Find("Bg");
        ViewTransform = RootMainUI.transform.Find("View");
        fViewY = ViewTransform.GetComponent<RectTransform>().localPosition.y;

        CurIncomeTimeImage = ViewTransform.Find("BGmID/BGtop/TimeRateBg/Imagerate").GetComponent<Image>();
        CurIncomeTimeText = ViewTransform.Find("BGmID/BGtop/TimeRateBg/Text_TimeLast").GetComponent<Text>();

        Text CurHelpText = ViewTransform.Find("BGmID/BGtop/Text_Des").GetComponent<Text>();
        // The prefab text is used as its own format string, so its {0} placeholder is filled with
        // the constant and the result replaces the template.
        CurHelpText.text = string.Format(CurHelpText.text, GameConstant.GetInstance.IncomeTime);

        CurHelpText = ViewTransform.Find("BGmID/BGtop/Text").GetComponent<Text>();
        CurHelpText.text = string.Format(CurHelpText.text, GameConstant.GetInstance.IncomeMaxTime);

        CurHelpText = ViewTransform.Find("BGmID/Bgbottom/Text").GetComponent<Text>();
        // This template takes two placeholders: {0} is the maximum ad count and {1} is the diamond
        // income.
        CurHelpText.text = string.Format(CurHelpText.text, GameConstant.GetInstance.WatchAdMaxCount, GameConstant.GetInstance.DiamondIncome);

        CurHelpText = ViewTransform.Find("BGmID/Bgbottom/Image/Text (1)").GetComponent<Text>();
        CurHelpText.text = string.Format(CurHelpText.text, GameCommon.MoneyConvertUnitToText(GameConstant.GetInstance.DiamondIncome));

        // The "AdvRateBg " path segment has a trailing space before the slash, and Find must match
        // the hierarchy name character for character.
        CurIncomeWatchAdText = ViewTransform.Find("BGmID/Bgbottom/AdvRateBg /Text_TimeLast").GetComponent<Text>();
        CurIncomeWatchAdImage = ViewTransform.Find("BGmID/Bgbottom/AdvRateBg /Imagerate").GetComponent<Image>();
    }

    /// <summary>
    /// Adds a handler rather than replacing one, so it can be called more than once to stack
    /// callbacks that all receive the ad's success flag.
    /// </summary>
    public void InitData(Action<bool> SuccessAction)
    {
        CurSuccessAction += SuccessAction;
    }

    /// <summary>
    /// IncomeTime is compared against IncomeMaxTime * 60, so it is in seconds while the maximum is
    /// in minutes. The 1.0f forces float division. For example, a maximum of 120 minutes is 7200
    /// seconds, so 3600 fills half the bar.
    /// </summary>
    public void RefreshIncomeTime(int IncomeTime)
    {
        CurIncomeTimeImage.fillAmount = IncomeTime / (GameConstant.GetInstance.IncomeMaxTime * 60 * 1.0f);
        CurIncomeTimeText.text = GameCommon.FormatTime(IncomeTime);
    }

    /// <summary>
    /// For example, 2 ads watched with a maximum of 5 gives the text "2/5" and a fill of 0.4.
    /// </summary>
    public void RefreshWatchAdCount(int WtachAdCount)
    {
        CurIncomeWatchAdText.text = string.Format("{0}/{1}", WtachAdCount, GameConstant.GetInstance.WatchAdMaxCount);
        CurIncomeWatchAdImage.fillAmount = WtachAdCount / (GameConstant.GetInstance.WatchAdMaxCount * 1.0f);
    }

    /// <summary>
    /// The close and watch-ad listeners are attached only when the slide-in tween finishes, and
    /// UIAnimationState stays false until then, so taps during the animation have nothing to
    /// trigger.
    /// </summary>
    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);
        if (activeState)
        {
            UIAnimationState = false;
            ViewTransform.DOLocalMoveY(0, 0.3f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                XPointEvent.AutoAddListener(BgTransform.gameObject, OnCloseEvent);
                XPointEvent.AutoAddListener(ViewTransform.Find("Button").gameObject, OnWathAdEvent);
                UIAnimationState = true;
            });


        }
    }


    public override void Update(float timedelta)
    {
        base.Update(timedelta);
    }


    /// <summary>
    /// Does not call the base CloseUI. It slides the panel back to fViewY and then asks the manager
    /// to destroy the whole UI object, so a later show creates it anew.
    /// </summary>
    public override void CloseUI()
    {
        ViewTransform.DOLocalMoveY(fViewY, 0.3f).OnComplete(() =>
        {
            CGameUIManager.GetInstance().DestoryGameUIOjbect(GameUIEnum.DoubleIncomeUI);
        });
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }



    /// <summary>
    /// Only PointerClick events count. Other pointer events on the button fall through silently.
    /// </summary>
    void OnWathAdEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;

        AudioManager.Instance.PlaySound(1000);
        // Delegates are immutable, so the ad call receives the handler list as it is now. Handlers
        // added by InitData after this point are not part of this call.
        COhayooSDK.Inst.ShowRewardVideoAd(CurSuccessAction);
    }


    void OnCloseEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;
        AudioManager.Instance.PlaySound(1000);
        CloseUI();
    }


}

/// <summary>
/// Popup for a random event, reused rather than destroyed. It shows a title, text, NPC sprite and
/// reward, and grants the reward after a successful rewarded ad.
/// </summary>
[Hotfix]
public class CEventUI : CBaseUI
{
    private float EventViewY;
    private Transform EventTransform;
    private CEventData CurEventData;

    public CEventUI() : base(GameUIEnum.EventUI)
    {
        // Starts with no event, so InitEventUIInfo does nothing until ShowUI supplies data.
        CurEventData = null;
    }

    protected override void InitUI()
    {
        base.InitUI();
        InstantiateUI("EventPop", "UI");
        EventTransform = RootMainUI.transform.Find("View");
        EventViewY = EventTransform.localPosition.y;
        // The message argument is the field's value at registration time. OnClickEventAdv ignores
        // it and reads CurEventData when the ad result arrives.
        XPointEvent.AutoAddListener(EventTransform.Find("Button_Adv").gameObject, OnClickEventAdv, CurEventData);
        XPointEvent.AutoAddListener(EventTransform.Find("Button_No").gameObject, OnCloseEvent);
    }




    /// <summary>
    /// Fills the popup from CurEventData. It returns without changes if there is no event or the UI
    /// asset bundle is not loaded.
    /// </summary>
    public void InitEventUIInfo()
    {
        if (CurEventData == null)
            return;
        AssetBundle CurUIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        if (CurUIAssetBundle == null)
            return;

        long TotalRevenues = CGameMapManager.GetInstance().CalculationGameRevenue();

        EventTransform.Find("Title/TitleName").GetComponent<Text>().text = CurEventData.EventTilte;
        EventTransform.Find("TextInfo").GetComponent<Text>().text = CurEventData.EventText;
        EventTransform.Find("Image").GetComponent<Image>().sprite = CurUIAssetBundle.LoadAsset<Sprite>(CurEventData.NpcIcon);
        // For diamond rewards RewardParam is the amount itself. The cast to long drops any
        // fractional part.
        long RewardValue = (long)CurEventData.RewardParam;
        Image IconImage = EventTransform.Find("Money/ImageIcon").GetComponent<Image>();
        if (CurEventData.RewardType == EventReward_Type.EventReward_Coin)
        {
            IconImage.sprite = CurUIAssetBundle.LoadAsset<Sprite>("Money_2");
            // For coin rewards RewardParam multiplies total revenue, and the result is truncated
            // before the coin magnification is applied. For example, revenue 1000 × 2.5 gives
            // 2500, and a magnification of 2 displays 5000.
            RewardValue = (long)(TotalRevenues * CurEventData.RewardParam) * CPlayerController.GetInstance().PlayerData.PlayerCoinMagnification;
        }
        else
        {

            IconImage.sprite = CurUIAssetBundle.LoadAsset<Sprite>("Diamond");
        }
        EventTransform.Find("Money/Text_Money").GetComponent<Text>().text = GameCommon.MoneyConvertUnitToText(RewardValue);
        EventTransform.Find("Button_Adv/Text").GetComponent<Text>().text = CurEventData.AdButtonText;
    }


    /// <summary>
    /// Stores the event before filling and tweening. With null data the panel is activated but
    /// stays at its start Y and UIAnimationState stays false. SetAsLastSibling draws it above its
    /// sibling UI.
    /// </summary>
    public void ShowUI(CEventData evdata, bool activeState = true)
    {
        base.ShowUI(activeState);
        if (activeState)
        {
            CurEventData = evdata;
            UIAnimationState = false;
            if (CurEventData != null)
            {
                InitEventUIInfo();
                EventTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    UIAnimationState = true;
                });
                RootMainUI.transform.SetAsLastSibling();
            }
        }
    }


    /// <summary>
    /// Picks a random event of the given type and shows it. Does nothing if that type has no event.
    /// </summary>
    public void AdvertisingContribution(EventType_Enum evtp)
    {
        CEventData Event = CGameDataMgr.Instance.EventDataMgr.GetRandomEventDataByType(evtp);
        if (Event == null)
            return;

        ShowUI(Event, true);
    }


    /// <summary>
    /// Restarts the main UI's random event timer before closing. ShowUI(false) then hides rather
    /// than destroys, so the instance and its listeners are reused next time.
    /// </summary>
    public override void CloseUI()
    {
        ((CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.MainUI) as CMainUI)).InitRandomEventTimer();
        EventTransform.DOLocalMoveY(EventViewY, 0.3f).OnComplete(() =>
        {
            ShowUI(false);
        });
    }

    void OnCloseEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;
        AudioManager.Instance.PlaySound(1000);
        CloseUI();
    }



    /// <summary>
    /// Starts the ad and slides the popup away at the same time. The event timer is restarted in
    /// OnWatchAdCallBack instead of here.
    /// </summary>
    void OnClickEventAdv(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;

        COhayooSDK.Inst.ShowRewardVideoAd(OnWatchAdCallBack);
        AudioManager.Instance.PlaySound(1000);
        EventTransform.DOLocalMoveY(EventViewY, 0.3f).OnComplete(() =>
        {
            ShowUI(false);
        });

    }

    /// <summary>
    /// Restarts the random event timer whatever the ad result, but grants the reward only when the
    /// ad succeeded.
    /// </summary>
    public void OnWatchAdCallBack(bool SueecssState)
    {
        CMainUI MainUI = (CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.MainUI) as CMainUI);
        MainUI.InitRandomEventTimer();
        if (!SueecssState)
            return;


        CLocalPlayerData CurPlayerData = CPlayerController.GetInstance().PlayerData;
        if (CurEventData.RewardType == EventReward_Type.EventReward_Coin)
        {
            long TotalRevenues = CGameMapManager.GetInstance().CalculationGameRevenue();
            // Revenue is recalculated at callback time, so the coins granted can differ from the
            // amount shown. For example, revenue 1000 × 2.5 adds 2500 coins, and no magnification
            // is applied here.
            long Earnings = (long)(TotalRevenues * CurEventData.RewardParam);
            CurPlayerData.ChangePlayerCoin(Earnings);
            MainUI.PlayMoneyEffect(30, 50);
        }
        else
        {
            // The diamond amount is RewardParam cast to uint, so any fractional part is dropped.
            CurPlayerData.ChangePlayerDiamond((uint)CurEventData.RewardParam);
            MainUI.PlayDiamondEffect(30, 50);
        }
        AudioManager.Instance.PlaySound(1001);
    }



}

/// <summary>
/// Receives pointer events on its own object. Drag pans the camera, a two-finger pinch in Update
/// changes the orthographic size, and a tap shorter than 0.15 s raycasts into the scene to open
/// building panels.
/// </summary>
[Hotfix]
public class GameEventController : MonoBehaviour, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Cached in Start from GameMain.MainCamera, so its transform is the same object whose position
    /// OnDrag reads.
    /// </summary>
    private Camera MainCamera = null;
    private Touch CurTouchOne;
    private Touch OldTouchOne;
    private Touch CurTouchTwo;
    private Touch OldTouchTwo;
    private GameConstant CurGameConstant;
    private float PressDownTime;


    void Start()
    {
        if (MainCamera == null)
            MainCamera = GameMain.MainCamera.GetComponent<Camera>();

        CurGameConstant = GameConstant.GetInstance;
    }

    /// <summary>
    /// A single raycast hit returns false, so a position counts as over UI only when two or more
    /// raycast targets overlap there. OnPointerUp uses the same one-hit test to decide that a tap
    /// reached the scene.
    /// </summary>
    public bool CheckMouseOnUI(Vector2 Postion)
    {
        PointerEventData CurPointer = new PointerEventData(EventSystem.current);
        CurPointer.position = Postion;
        List<RaycastResult> Results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(CurPointer, Results);

        if (Results.Count > 1)
            return true;

        return false;
    }

    /// <summary>
    /// Set to -1 or 1 by Update while a pinch changes distance, and reset to 0 once fewer than two
    /// fingers touch. Any non-zero value makes OnDrag skip panning so pinch and pan don't mix.
    /// </summary>
    private float TouchOffsetDistance = 0.0f;
    public void OnDrag(PointerEventData eventData)
    {
        CPlayerController PlayerController = CPlayerController.GetInstance();
        Debug.Assert(PlayerController != null);
        CGameController GameController = CGameController.GetInstance();
        Debug.Assert(GameController != null);
        if (TouchOffsetDistance != 0.0f)
            return;

        // Panning is off until the guide coroutine has saved its completion key for this player.
        if (!StateStorage.HasKey(string.Format("{0}GuideState", GameController.GetPlayerID())))
            return;


        // Map bounds are rebuilt on every drag from the CamBox collider. The collider's x becomes
        // the rect's x and its z becomes the rect's y.
        BoxCollider CurBoxCollider = GameObject.Find("BuildingRoot/CamBox").GetComponent<BoxCollider>();
        Bounds CurBounds = CurBoxCollider.bounds;
        GameMain.Instance.MapSizeRect.xMin = CurBounds.min.x;
        GameMain.Instance.MapSizeRect.xMax = CurBounds.max.x;
        GameMain.Instance.MapSizeRect.yMin = CurBounds.min.z;
        GameMain.Instance.MapSizeRect.yMax = CurBounds.max.z;


        Rect CurRect = GameMain.Instance.MapSizeRect;
        Vector3 CurCamPos = GameMain.MainCamera.position;
        // The camera moves against the drag delta, scaled by frame time, and is then clamped to
        // the map rect. For example, delta.x 50 with deltaTime 0.02 moves the camera 1 unit toward
        // smaller x.
        CurCamPos.x = Mathf.Clamp(CurCamPos.x - eventData.delta.x * Time.deltaTime, CurRect.xMin, CurRect.xMax);
        CurCamPos.z = Mathf.Clamp(CurCamPos.z - eventData.delta.y * Time.deltaTime, CurRect.yMin, CurRect.yMax);
        MainCamera.transform.position = CurCamPos;

        CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
        // Top UI elements are repositioned after every camera move, so they follow the new view.
        PlayerTopUI.RefreshPlayerTopUIPostion();
    }



    /// <summary>
    /// Setting ExcuteCallBackState to true is what releases a guide step waiting in
    /// CGuideUI.GuideLogicEnumerator.
    /// </summary>
    public void OnBuildingClickEvent(int BuildID, int TaksID = 0, UnityAction TaskAction = null)
    {

        CBuildingUI BuildUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.BuildingUI) as CBuildingUI;
        BuildUI.InitBuildingData(BuildID, TaksID, TaskAction);
        BuildUI.ShowUI();
        XPointEvent.ExcuteCallBackState = true;
    }


    public void OnBuildConfirmClickEvent(int BuildID, UnityAction TaskAction = null)
    {

        CBuildConfirm BuildConfirmUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.BuildConfirmUI) as CBuildConfirm;
        BuildConfirmUI.SetBuildingID(BuildID, TaskAction);
        BuildConfirmUI.ShowUI();
        XPointEvent.ExcuteCallBackState = true;
    }




    /// <summary>
    /// Pinch zoom runs only with at least two touches and a completed guide. Any other frame resets
    /// TouchOffsetDistance.
    /// </summary>
    void Update()
    {
        CPlayerController PlayerController = CPlayerController.GetInstance();
        Debug.Assert(PlayerController != null);
        CGameController GameController = CGameController.GetInstance();
        Debug.Assert(GameController != null);
        if (Input.touchCount >= 2 && StateStorage.HasKey(string.Format("{0}GuideState", GameController.GetPlayerID())))
        {
            CurTouchOne = Input.GetTouch(0);
            CurTouchTwo = Input.GetTouch(1);

            // The pinch is skipped only when both fingers are over UI. One finger on UI still
            // zooms.
            if (CheckMouseOnUI(CurTouchTwo.position) && CheckMouseOnUI(CurTouchOne.position))
                return;

            // When the second finger lands, both touches are stored as the baseline and no zoom
            // happens that frame.
            if (CurTouchTwo.phase == TouchPhase.Began)
            {
                OldTouchOne = CurTouchOne;
                OldTouchTwo = CurTouchTwo;
                return;
            }

            float LastDistance = Vector2.Distance(OldTouchOne.position, OldTouchTwo.position);
            float CurDistance = Vector2.Distance(CurTouchOne.position, CurTouchTwo.position);

            // Only the sign of the distance change is used. Spreading the fingers gives +1, which
            // shrinks orthographicSize and zooms in. For example, FovSpeed 10 and deltaTime 0.02
            // change the size by 0.2 per frame, whatever the pinch's magnitude.
            TouchOffsetDistance = CurDistance - LastDistance;

            if (TouchOffsetDistance != 0)
            {
                if (TouchOffsetDistance < 0)
                    TouchOffsetDistance = -1.0f;
                if (TouchOffsetDistance > 0)
                    TouchOffsetDistance = 1.0f;

                if (MainCamera)
                {
                    MainCamera.orthographicSize = Mathf.Clamp(MainCamera.orthographicSize - TouchOffsetDistance * CurGameConstant.FovSpeed * Time.deltaTime,
                                                            CurGameConstant.FovMinValue, CurGameConstant.FovMaxValue);
                    CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
                    PlayerTopUI.RefreshPlayerTopUIPostion();
                }
                // The baseline moves only on frames where the distance changed. An unchanged frame
                // keeps the older pair for comparison.
                OldTouchOne = CurTouchOne;
                OldTouchTwo = CurTouchTwo;
            }
        }
        else
        {
            TouchOffsetDistance = 0.0f;
        }
    }


    public void OnScroll(PointerEventData eventData)
    {

    }


    public void OnPointerDown(PointerEventData eventData)
    {
        // Real time is used so the tap length is measured regardless of Time.timeScale.
        PressDownTime = Time.realtimeSinceStartup;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A press held longer than 0.15 s is treated as a drag or hold, not a tap, and selects
        // nothing.
        if ((Time.realtimeSinceStartup - PressDownTime) > 0.15f)//按下150ms
        {
            return;
        }
        //射线检测物体
        int RayCastMaxDist = 600;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        RaycastHit hit;
        string name;
        int nBuildID;

        // Requires exactly one UI raycast hit, which CheckMouseOnUI treats as not over UI, plus a
        // physics hit within 600 units.
        if (results.Count == 1 && Physics.Raycast(GameMain.MainCamera.GetComponent<Camera>().ScreenPointToRay((Vector3)eventData.position), out hit, RayCastMaxDist))
        {
            // The building ID is the hit collider's parent object name. Names that are not
            // integers are ignored, and the collider's tag then picks which panel opens.
            if (!int.TryParse(hit.collider.transform.parent.name, out nBuildID))
                return;
            name = hit.collider.gameObject.tag;
            switch (name)
            {
                case "Building":
                    OnBuildingClickEvent(nBuildID);
                    break;
                case "BuildLockIcon":
                    OnBuildConfirmClickEvent(nBuildID);
                    break;
                default:
                    break;
            }
        }
    }
}


/// <summary>
/// Full-screen mask that highlights one target per guide step with a circle or rect shape. It waits
/// for each step's animation and for the player's action, and when the list ends it destroys itself
/// and saves the completion state.
/// </summary>
[Hotfix]
public class CGuideUI : CBaseUI
{
    /// <summary>
    /// Negative UIEnum codes mark steps that have no panel. Values of zero and above are GameUIEnum
    /// panels.
    /// </summary>
    private const int SceneObjectGuide = -1;
    private const int BuildingGuide = -2;
    private const int DialogGuide = -3;

    /// <summary>
    /// Mask color captured in InitUI and restored for every step that is not marked Transparent.
    /// </summary>
    private Color DefaultColor;
    private CircleGuide CurCircleGuide;
    private RectGuide CurRectGuide;
    private GuideBase CurGuide;
    private Material RectMaterial;
    private Material CircleMaterial;
    private Image CurMaskImage;
    private Transform CurFingerTransform;
    private Text TextDialogText;

    public CGuideUI() : base(GameUIEnum.GuideUI)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        InstantiateUI("Guide", string.Empty);
        CurMaskImage = RootMainUI.GetComponent<Image>();
        CurRectGuide = RootMainUI.GetComponent<RectGuide>();
        CurCircleGuide = RootMainUI.GetComponent<CircleGuide>();

        TextDialogText = RootMainUI.transform.Find("TextDialog/Text").GetComponent<Text>();

        //方向指针
        CurFingerTransform = RootMainUI.transform.Find("Finger");

        AssetBundle CurUIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        RectMaterial = CurUIAssetBundle.LoadAsset<Material>("UI_RectGuide");
        CircleMaterial = CurUIAssetBundle.LoadAsset<Material>("UI_CircleGuide");

        // Both shape components stay off until the first step turns on the one it needs.
        CurCircleGuide.enabled = CurRectGuide.enabled = false;
        DefaultColor = CurMaskImage.color;

        SetFingerDirectionActive();
        TextDialogText.text = string.Empty;
    }

    /// <summary>
    /// Each show with true starts another run of the guide coroutine through GameMain.SC.
    /// </summary>
    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);
        if (activeState)
        {
            GameMain.SC(GuideLogicEnumerator());
        }
    }


    /// <summary>
    /// Does not call the base Update. It only keeps the finger icon on the current guide shape's
    /// center.
    /// </summary>
    public override void Update(float timedelta)
    {
        //让图标随着引导框走
        if (CurFingerTransform.gameObject.activeSelf && CurGuide != null)
        {
            CurFingerTransform.localPosition = CurGuide.Center;
        }
    }


    /// <summary>
    /// Activates just the child at FingerIndex. For example, 2 shows the third child, and the
    /// default -1 hides them all.
    /// </summary>
    private void SetFingerDirectionActive(int FingerIndex = -1)
    {
        if (CurFingerTransform == null)
            return;

        int ChildCount = CurFingerTransform.childCount;
        for (int Index = 0; Index < ChildCount; ++Index)
        {
            CurFingerTransform.GetChild(Index).gameObject.SetActive(Index == FingerIndex);
        }
    }






    /// <summary>
    /// Steps run in the order of the guide data list. Each step selects a shape, locates its
    /// target, waits for the animation, then waits for a click or a building action.
    /// </summary>
    private IEnumerator GuideLogicEnumerator()
    {
        List<CGuideData> GuideDataList = null;
        CGameDataMgr.Instance.GuideDataMgr.GetGuideData(out GuideDataList);

        int CurGuideIndex = 0;
        int TotalGuideCount = GuideDataList.Count;
        CBaseUI CurGameUI = null;
        int CurUIEnum = -1;

        CGameUIManager GameUIMgr = CGameUIManager.GetInstance();
        RectTransform CurTargetRectTransform = null;
        while (CurGuideIndex < TotalGuideCount)
        {
            CGuideData CurGuideData = GuideDataList[CurGuideIndex];

            TextDialogText.text = string.Empty;
            // Shape 1 selects the circle guide and its material. Any other value uses the rect
            // guide.
            if (CurGuideData.Shape == 1)
            {
                CurGuide = CurCircleGuide;
                CurMaskImage.material = CircleMaterial;
            }
            else
            {
                CurGuide = CurRectGuide;
                CurMaskImage.material = RectMaterial;
            }

            // Removes the previous dialog step's click listener, so a click no longer shortens the
            // next step.
            XPointEvent CurPointEvent = RootMainUI.GetComponent<XPointEvent>();
            if (CurPointEvent != null)
            {
                GameObject.DestroyImmediate(CurPointEvent);
            }

            // The previous step's panel is closed only when this step targets a different panel
            // and that panel is still active.
            if (CurUIEnum >= 0 && CurGameUI != null && CurUIEnum != CurGuideData.UIEnum && CurGameUI.IsActiveState())
            {
                CurGameUI.CloseUI();
            }
            CurGameUI = null;

            //设为不可点击
            CurGuide.RaycastEnable = true;
            //隐藏和显示circle,rect
            CurCircleGuide.enabled = (CurGuideData.Shape == 1);
            CurRectGuide.enabled = (CurGuideData.Shape != 1);
            // Transparent steps make the mask fully clear. The others use the color captured in
            // InitUI.
            CurMaskImage.color = CurGuideData.Transparent ? new Color(0, 0, 0, 0) : DefaultColor;

            // Wait time is the longer of the move and scale times. For example, 0.4 and 0.6 wait
            // 0.6 s, counted down in 0.1 s ticks below.
            float DalayTime = Mathf.Max(CurGuideData.MoveTime, CurGuideData.ScaleTime);

            TextDialogText.transform.parent.gameObject.SetActive(CurGuideData.UIEnum == DialogGuide);

            if (CurGuideData.UIEnum >= 0)
            {
                // A step whose panel isn't currently a managed UI object is skipped without any
                // highlight.
                if (!GameUIMgr.IsGameUIObject((GameUIEnum)CurGuideData.UIEnum))
                {
                    CurGuideIndex++;
                    continue;
                }

                CurUIEnum = CurGuideData.UIEnum;
                CurGameUI = GameUIMgr.GetGameUIObject((GameUIEnum)CurGuideData.UIEnum);
                // Waits for the panel's animation to finish plus 0.6 s, so the target rect has
                // settled before it is measured.
                yield return new WaitUntil(() => CurGameUI.GameUIAnimationState);
                yield return new WaitForSeconds(0.6f);
                CurTargetRectTransform = CurGameUI.GetUIComponentRectTransform(CurGuideData.UIPath);
                CurGuide.Guide(CBaseUI.UICanvas, CurTargetRectTransform, (TranslateType)CurGuideData.MoveType, CurGuideData.MoveTime, CurGuideData.ShapeScale, CurGuideData.ScaleTime);

            }
            else if (CurGuideData.UIEnum == SceneObjectGuide || CurGuideData.UIEnum == BuildingGuide)
            {
                GameObject GuideGameObject = null;
                if (CurGuideData.UIEnum == SceneObjectGuide)
                {
                    // Scene steps find the object by path. Building steps parse UIPath as a
                    // building ID, and a failed parse leaves the ID at 0.
                    GuideGameObject = GameObject.Find(CurGuideData.UIPath);
                }
                else
                {
                    int BuildID = 0;
                    CBuildingBase BuildingBase = null;
                    int.TryParse(CurGuideData.UIPath, out BuildID);
                    if (CGameMapManager.GetInstance().GetBuilding(BuildID, out BuildingBase))
                    {
                        GuideGameObject = BuildingBase.GetBuindingObject();
                    }
                }

                // The highlight uses the main UI's GuideSceneImage rect plus the object's box
                // collider. The camera is moved to the object first, with 0.5 s to settle.
                CurTargetRectTransform = GameUIMgr.GetGameUIObject(GameUIEnum.MainUI).GetUIComponentRectTransform("GuideSceneImage");
                BoxCollider CurBoxCollider = GuideGameObject.GetComponent<BoxCollider>();
                CPlayerController.GetInstance().RefreshCameraPostion(CurBoxCollider.transform.position);
                yield return new WaitForSeconds(0.5f);
                CurGuide.Guide(CBaseUI.UICanvas, CurTargetRectTransform, (TranslateType)CurGuideData.MoveType, CurGuideData.MoveTime, CurGuideData.ShapeScale, CurGuideData.ScaleTime, CurBoxCollider);
            }
            else if (CurGuideData.UIEnum == DialogGuide)
            {

                // For dialog steps UIPath holds the text to display, not a path.
                TextDialogText.text = CurGuideData.UIPath;
                CurGuide.Guide(CBaseUI.UICanvas, GetUIComponentRectTransform("TextDialog"), (TranslateType)CurGuideData.MoveType, CurGuideData.MoveTime, CurGuideData.ShapeScale, CurGuideData.ScaleTime);


                ///添加点击关闭弹框
                XPointEvent.AutoAddListener(RootMainUI, (eventtype, message, eventData) =>
                {
                    if (eventtype == GameEventTriggerType.PointerClick)
                    {
                        DalayTime = 0;
                    }
                });
            }

            SetFingerDirectionActive(CurGuideData.ShowDirection);
            while (DalayTime > 0)
            {
                yield return new WaitForSeconds(0.1f);
                DalayTime -= 0.1f;
            }

            // Non-dialog steps clear ExcuteCallBackState and wait until something sets it true
            // again, such as the building click handlers in GameEventController.
            if (CurGuideData.UIEnum != DialogGuide)
            {
                CurGuide.RaycastEnable = false;
                XPointEvent.ExcuteCallBackState = false;
                yield return new WaitUntil(() => XPointEvent.ExcuteCallBackState);
                CurGuide.RaycastEnable = true;
            }

            CurGuideIndex += 1;

            SetFingerDirectionActive();
        }

        // Once every step is done: remove the overlay, save the per-player key that unlocks drag
        // and pinch, and save map and player data.
        GameUIMgr.DestoryGameUIOjbect(GameUIEnum.GuideUI);
        StateStorage.SaveData(string.Format("{0}GuideState", CGameController.GetInstance().GetPlayerID()), true);

        CGameMapManager.GetInstance().SaveMapData();
        CPlayerController.GetInstance().PlayerData.SavePlayerData();
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }

}
