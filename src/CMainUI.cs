/*
 * Builds and drives the main game screen. It finds its labels and buttons, feeds game-time, coin,
 * diamond, task and revenue updates into them, and opens the task, double-income, settings and
 * event dialogs on click. Double-income state is a count of remaining seconds plus a watched-ad
 * counter. Both are saved per player ID and restored in InitUI, extended by OnSueecssWatchAdEvent,
 * and counted down by a per-second timer whose callback moves the coin multiplier between 2 and 1.
 * CurOnlineEarnings is the last hourly rate from the map manager, reused by the periodic income
 * prompt and the statistics label. InitUI must run first, because every callback uses controls it
 * looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Collections;
using XLua;
using UnityEngine.Events;
using DG.Tweening;


/// <summary>
/// 主界面UI显示对象
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class CMainUI : CBaseUI
{
    /// <summary>
    /// Remaining double-income seconds, where 0 means inactive. It is set from storage, by ad
    /// rewards and by each timer tick.
    /// </summary>
    private int nDoubleIncomeTime;              // 双倍收益时间
    /// <summary>
    /// Successful ads since the last diamond reward. It wraps back to 0 when it reaches 5.
    /// </summary>
    private int nWatchAdCount;                  // 当前广告次数

    /// <summary>
    /// Base hourly earnings without the coin multiplier, cached by ReferedGameStatisticsText and
    /// credited by AddMoneyPrompt.
    /// </summary>
    private long CurOnlineEarnings;

    private Text GameTimeText;
    private Text GameMoneyText;
    private Text GameDiamondText;
    private Text DoubleIncomeText;              // 双倍收益激活时间
    private Text DoubleIncomeTextInfo;          // 双倍收益倍数
    private Text StatisticsText;                // 游戏每小时统计的收益

    private Transform TaskTransform;            // 任务相关对象

    /// <summary>
    /// Container that the periodic income prompts stack in. Its child count decides each new
    /// prompt's slot.
    /// </summary>
    private RectTransform IncomePromptRectTransform;
    /// <summary>
    /// Set only when the double-income dialog is opened. Until then it is null and refreshes of the
    /// dialog are skipped.
    /// </summary>
    private CDoubleIncomeUI CurDoubleIncomeUI;  // 双倍收益界面
    /// <summary>
    /// Current countdown timer. The old one is flagged for deletion and replaced whenever double
    /// income is started again.
    /// </summary>
    private CTimerPersecondCall CurPersecondCall;

    /// <summary>
    /// One-shot timer that brings in the random-event button. DestoryUI flags it for deletion.
    /// </summary>
    private SingleTimeBase RandomEventTimer;

    /// <summary>
    /// Called when double income reaches zero. onClickRandomEventBtn replaces it with the event
    /// dialog's InitEventUIInfo.
    /// </summary>
    private System.Action CurDoubleIncomeAction;    // 双倍事件触发动作

    /// <summary>双倍事件触发动作</summary>
    public System.Action DoubleIncomeAction { get { return CurDoubleIncomeAction; } set { CurDoubleIncomeAction = value; } }

    public CMainUI() : base(GameUIEnum.MainUI)
    {
        this.CurDoubleIncomeAction = null;
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        // Every Find path below is relative to this instance, so it must be created first.
        InstantiateUI("MainUI", "UI");

        CPlayerController CurPlayerController = CPlayerController.GetInstance();


		// 初始化游戏时间控件
		GameTimeText = RootMainUI.transform.Find("Top/Left/Image/Text").GetComponent<Text>();

		// 初始化支持物品数量控件
		GameMoneyText = RootMainUI.transform.Find("Top/Left/Money/Text_Money").GetComponent<Text>();
		GameDiamondText = RootMainUI.transform.Find("Top/Left/Diamond/Text_Diamond").GetComponent<Text>();

		StatisticsText = RootMainUI.transform.Find("Top/Left/Statistics/Text_Statistics").GetComponent<Text>();

		// 任务相关控件初始化
		Transform TaskBtnTransform = RootMainUI.transform.Find("Right/Btn_Task");
		TaskTransform = RootMainUI.transform.Find("Bottom/Left/Task_Shortcut");

		// These subscriptions push later value changes into the labels. Only the time listener is
		// removed again in DestoryUI.
		CGameTimeManger.GameTimeManger.AddListenerUpdateTimeEvent(RefreshGameTimeText);
		CLocalPlayerData PlayerData = CurPlayerController.PlayerData;
		PlayerData.AddListenerPlayerCoinAction(ReferedGameMoneyText);
		PlayerData.AddListenerPlayerDiamondAction(ReferedGameDiamondText);

		// 初始化任务相关初始化
		XPointEvent.AutoAddListener(TaskBtnTransform.gameObject, OnTaskEvent, null);
		// Registers RefreshGameTaskUI as the controller's task callback before CheckTaskState
		// runs.
		CurPlayerController.TaskAction = RefreshGameTaskUI;
		CurPlayerController.CheckTaskState();

		CurGameEventController = this.RootMainUI.AddComponent<GameEventController>();

		// The button and the timer icon both open the same double-income dialog.
		Transform DoubleIncomeTransform = RootMainUI.transform.Find("Bottom/Right/Btn_people");
		Transform DoubleIncomeIcon = RootMainUI.transform.Find("Bottom/Right/Image");

		DoubleIncomeText = RootMainUI.transform.Find("Bottom/Right/Image/Text").GetComponent<Text>();
		DoubleIncomeTextInfo = RootMainUI.transform.Find("Bottom/Right/Image/Text_info").GetComponent<Text>();
		XPointEvent.AutoAddListener(DoubleIncomeTransform.gameObject, OnDoubleIncomeEvent, null);
		XPointEvent.AutoAddListener(DoubleIncomeIcon.gameObject, OnDoubleIncomeEvent, null);

		IncomePromptRectTransform = RootMainUI.transform.Find("IncomePrompt").GetComponent<RectTransform>();
		// The time manager calls AddMoneyPrompt through this delegate to credit and show periodic
		// income.
		CGameTimeManger.GameTimeManger.FixedIncomeUpdateAction = AddMoneyPrompt;

		Transform SettingBtnTransform = RootMainUI.transform.Find("Top/Right/Setting/Button");
		XPointEvent.AutoAddListener(SettingBtnTransform.gameObject, OnSettingEvent, null);

		// Set before the calculation is requested, so a rate reported through the action reaches
		// the label and CurOnlineEarnings.
		CGameMapManager.GetInstance().GameRevenueUpdateAction = ReferedGameStatisticsText;
		CGameMapManager.GetInstance().CalculationGameRevenue();

		// 初始化随机事件提示
		InitRandomEventTimer();
		// Saved starting X of the event button. The click handler slides the button back here
		// after the timer moved it to 0.
		RandomEventBtnPosX = RootMainUI.transform.Find("EventRight/EventBtn").localPosition.x;

        // 初始化广告次数与双倍时间
        uint uiPlayerID = CGameController.GetInstance().GetPlayerID();
        // Keys are per player, for example player 7 gives "_WatchAdCount_=7".
        string sWatchAdCountKey = string.Format("{0}={1}", "_WatchAdCount_", uiPlayerID);
        if (StateStorage.HasKey(sWatchAdCountKey))
        {
            nWatchAdCount = StateStorage.LoadData<int>(sWatchAdCountKey);
        }

        string sDoubleIncomeTimeKey = string.Format("{0}={1}", "_DoubleIncomeTime_", uiPlayerID);
        if (StateStorage.HasKey(sDoubleIncomeTimeKey))
        {
            // The saved value is a UTC expiry time, not a duration, and the remaining seconds are
            // derived from it. If it has already passed, nDoubleIncomeTime stays 0. An expiry 90.6
            // s ahead gives 90 after truncation.
            DateTime LastTime = Convert.ToDateTime(StateStorage.LoadData<string>(sDoubleIncomeTimeKey));
            if (DateTime.UtcNow <= LastTime)
            {
                TimeSpan estimateTimeSpan = LastTime - DateTime.UtcNow;
                nDoubleIncomeTime = (int)estimateTimeSpan.TotalSeconds;
            }
        }
        // Activates the countdown only if time remains. With no saved data both values are 0 and
        // nothing starts.
        InitDoubleIncomeData(nDoubleIncomeTime, nWatchAdCount);
    }

    /// <summary>
    /// 每帧调用UI逻辑
    /// </summary>
    /// <param name="timedelta"></param>
    public override void Update(float timedelta)
    {
        base.Update(timedelta);

	}

    /// <summary>
    /// 游戏完成主线任务激活或者重置双倍收益数据
    /// </summary>
    /// <param name="DoubleIncomeTime"></param>
    /// <param name="WatchAdCount"></param>
    private void InitDoubleIncomeData(int DoubleIncomeTime, int WatchAdCount)
    {
        nWatchAdCount = WatchAdCount;
        // The lower bound is the current field and the upper bound is IncomeMaxTime minutes in
        // seconds. Both callers pass the field itself, so the net effect is a cap: 9000 with
        // IncomeMaxTime 120 becomes 7200.
        nDoubleIncomeTime = Mathf.Clamp(DoubleIncomeTime, nDoubleIncomeTime, (GameConstant.GetInstance.IncomeMaxTime * 60));
        if (nDoubleIncomeTime > 0)
        {
            // Flags the old countdown for deletion so that only one timer drives
            // DialogTimerCallback.
            if(CurPersecondCall != null)
            {
                CurPersecondCall.SetDeleteFlag(true);
            }
            // Coins are earned at double rate while the countdown runs. DialogTimerCallback sets
            // the multiplier back to 1 at zero.
            CPlayerController.GetInstance().PlayerData.PlayerCoinMagnification = 2;
            CurPersecondCall = new CTimerPersecondCall(nDoubleIncomeTime, DialogTimerCallback);
            CTimerManager.Instance.RegisterTimer(CurPersecondCall);
            // Called once directly so the label shows the time immediately rather than after the
            // first tick. The float cast matches the cast in DialogTimerCallback.
            DialogTimerCallback((float)nDoubleIncomeTime);

            // Redraws the hourly rate with the new multiplier.
            ReferedGameStatisticsText(CurOnlineEarnings);
        }

        // Runs even when no time remains, so an open dialog still shows the new ad count.
        if (CurDoubleIncomeUI != null)
        {
            CurDoubleIncomeUI.RefreshIncomeTime(nDoubleIncomeTime);
            CurDoubleIncomeUI.RefreshWatchAdCount(nWatchAdCount);
        }
    }

    /// <summary> 获得成功看广告事件 </summary>
    /// <param name="SueecssState"></param>
    public void OnSueecssWatchAdEvent(bool SueecssState)
    {
        // A failed or skipped ad changes nothing.
        if(!SueecssState)
        {
            return;
        }

        // 增加广告次数
        ++nWatchAdCount;

        // Every fifth successful ad resets the counter and grants DiamondIncome diamonds, shown as
        // a burst of 30 to 49 sprites because the int Random.Range excludes its upper bound.
        if(nWatchAdCount >= 5)
        {
            nWatchAdCount = 0;
            CPlayerController.GetInstance().PlayerData.ChangePlayerDiamond((uint)GameConstant.GetInstance.DiamondIncome);

            // 飘钻石
            PlayDiamondEffect(30, 50);
        }

        // Adds IncomeTime minutes and caps the total at IncomeMaxTime minutes. With values of 30
        // and 120, 7000 s left becomes 8800 and is capped to 7200.
        nDoubleIncomeTime = Mathf.Clamp(nDoubleIncomeTime + (GameConstant.GetInstance.IncomeTime * 60), nDoubleIncomeTime, (GameConstant.GetInstance.IncomeMaxTime * 60));

        // Restarts the countdown with the extended time and refreshes the open dialog.
        InitDoubleIncomeData(nDoubleIncomeTime, nWatchAdCount);

        // 存储双倍收益时间和广告计数
        uint uiPlayerID = CGameController.GetInstance().GetPlayerID();

        string sDoubleIncomeTimeKey = string.Format("{0}={1}", "_DoubleIncomeTime_", uiPlayerID);
        // Stored as an absolute UTC expiry, so time that passes while the game is closed still
        // counts down. InitUI converts it back into seconds.
        DateTime CalculateTime = DateTime.UtcNow;
        CalculateTime = CalculateTime.AddSeconds(nDoubleIncomeTime);
        StateStorage.SaveData(sDoubleIncomeTimeKey, CalculateTime.ToString());

        string sWatchAdCountKey = string.Format("{0}={1}", "_WatchAdCount_", uiPlayerID);
        StateStorage.SaveData(sWatchAdCountKey, nWatchAdCount);
    }

    /// <summary>双倍收益持续时间响应</summary>
    /// <param name="RemainTime"></param>
    private void DialogTimerCallback(params object[] RemainTime)
    {
        // Rounds up, so 0.3 s left still shows 1 second and only a real 0 ends double income.
        nDoubleIncomeTime = Mathf.CeilToInt((float)RemainTime[0]);
        if(nDoubleIncomeTime == 0)
        {
            // At zero the countdown label gives way to the multiplier info label, the multiplier
            // returns to 1 and the rate label is redrawn.
            DoubleIncomeText.gameObject.SetActive(false);
            DoubleIncomeTextInfo.gameObject.SetActive(true);

            CPlayerController.GetInstance().PlayerData.PlayerCoinMagnification = 1;

            ReferedGameStatisticsText(CurOnlineEarnings);

            // 关闭双倍弹出框
            if (CurDoubleIncomeAction != null)
            {
                CurDoubleIncomeAction();
            }
        }
        else
        {
            DoubleIncomeTextInfo.gameObject.SetActive(false);
            DoubleIncomeText.gameObject.SetActive(true);

            DoubleIncomeText.text = GameCommon.FormatTime(this.nDoubleIncomeTime);
            // Refreshes the dialog only while the UI manager still holds it.
            if (CurDoubleIncomeUI != null && CGameUIManager.GetInstance().IsGameUIObject(GameUIEnum.DoubleIncomeUI))
            {
                CurDoubleIncomeUI.RefreshIncomeTime(nDoubleIncomeTime);
            }
        }
    }

    #region 游戏界面事件初始化
    /// <summary>
    /// 定时启动
    /// </summary>
    public void AddMoneyPrompt()
    {
        // Credits one period of CurOnlineEarnings. It then floats a prompt showing the change
        // measured in PlayerCoin before and after, so the prompt shows what the balance really
        // gained.
        CPlayerController PlayerController = CPlayerController.GetInstance();

        long LastMoney = PlayerController.PlayerData.PlayerCoin;

        PlayerController.PlayerData.ChangePlayerCoin(CurOnlineEarnings);

        LastMoney = PlayerController.PlayerData.PlayerCoin - LastMoney;

        AssetBundle UIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);

        GameObject PromptObject = GameMain.instantiate(UIAssetBundle.LoadAsset("MoneyPerHours")) as GameObject;
        PromptObject.transform.SetParent(IncomePromptRectTransform.transform, false);

        string MoneyText = GameCommon.MoneyConvertUnitToText(System.Math.Abs(LastMoney));

        // The sign comes from LastMoney and the amount is its absolute value. A change of zero is
        // also shown with "-".
        PromptObject.transform.Find("Image/Text").GetComponent<Text>().text = string.Format("{0} {1}", (LastMoney > 0 ? "+" : "-"), MoneyText);
        RectTransform rectTransform = PromptObject.transform.GetComponent<RectTransform>();
        Rect rct = rectTransform.rect;

        // childCount already includes the new prompt, so prompt n rises to y = -(height + 5) * n.
        // The third prompt, 40 high, stops at -135.
        int Index = IncomePromptRectTransform.childCount;
        // Starts at the container's bottom edge and tweens up to its slot in 0.5 s. After a 1 s
        // pause it slides left by its own width in 0.3 s and is then destroyed.
        PromptObject.transform.localPosition = new Vector3(rectTransform.localPosition.x, -IncomePromptRectTransform.rect.height);
        PromptObject.transform.DOLocalMoveY(-(rct.height + 5f) * Index, 0.5f).OnComplete(delegate() {
            PromptObject.transform.DOLocalMoveX(-(rct.width + rct.x), 0.3f).SetDelay(1f).OnComplete(delegate() { UnityEngine.Object.Destroy(PromptObject); });
        });
    }

    /// <summary> 游戏任务相关响应 </summary>
    public void OnTaskEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
		if (eventtype != GameEventTriggerType.PointerClick)
			return;

        AudioManager.Instance.PlaySound(1000);

		CTaskUI CurTaskUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.TaskUI) as CTaskUI;
		// Hands the dialog callbacks to redraw this panel and to play coin or diamond effects on
		// this screen.
		CurTaskUI.InitTaskData(RefreshGameTaskUI, PlayMoneyEffect, PlayDiamondEffect);
		CurTaskUI.ShowUI();
	}

	/// <summary> 游戏任务完成相关响应 </summary>
	private void OnLookOverTaskEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
	{
		if (eventtype != GameEventTriggerType.PointerClick)
			return;

		// message is the CTaskData bound when RefreshGameTaskUI attached this listener.
		CTaskData CurTaskData = (CTaskData)message;
		if (CurTaskData == null)
			return;

        AudioManager.Instance.PlaySound(1000);

        LookOverTask(CurTaskData, RefreshGameTaskUI);
	}

	/// <summary>
	/// 游戏刷新任务UI相关响应
	/// </summary>
	private void RefreshGameTaskUI()
	{
		CPlayerController CurPlayerController = CPlayerController.GetInstance();
		// With no tasks, only the prompt shows and both the target and reward parts are hidden.
		bool NoTaskState = CurPlayerController.GameTaskDataDictionary.Count == 0;
		TaskTransform.Find("Prompt").gameObject.SetActive(NoTaskState);

		Transform TaskRewardTransform = TaskTransform.Find("TaskReward");
		Transform TaskItemTransform = TaskTransform.Find("TaskTarget");
		if (NoTaskState)
		{
			TaskItemTransform.gameObject.SetActive(!NoTaskState);
			TaskRewardTransform.gameObject.SetActive(!NoTaskState);
			return;
		}

		ushort TaskID = 0;
		bool State = false;
		CTaskData CurTaskData = null;
		CTaskData TaskData = null;
		CTaskDataMgr TaskDataMgr = CGameDataMgr.Instance.TaskDataMgr;
		// Picks the first task whose progress has reached TargetNum, which sets State to true.
		// Otherwise the first task seen in dictionary order is kept for display.
		foreach (KeyValuePair<ushort, int> TaskPair in CurPlayerController.GameTaskDataDictionary)
		{
			if (TaskDataMgr.GetTaskData(TaskPair.Key, out TaskData) && TaskData.TargetNum <= TaskPair.Value)
			{
				TaskID = TaskPair.Key;
				CurTaskData = TaskData;
				State = true;
				break;
			}

			// TaskID stays 0 until it is set here, so later incomplete tasks never replace the
			// first one.
			if (TaskID == 0)
			{
				TaskID = TaskPair.Key;
				CurTaskData = TaskData;
			}
		}

		if (CurTaskData == null)
			return;

		UnityEngine.AssetBundle UIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
		if (State)
		{
			// A reward is either coins or diamonds: Money above 0 is used, otherwise Diamond.
			int MoneyNum = CurTaskData.Money > 0 ? CurTaskData.Money : CurTaskData.Diamond;
			TaskRewardTransform.GetComponent<Image>().sprite = UIAssetBundle.LoadAsset<Sprite>(CurTaskData.Money > 0 ? "Money_2" : "Diamond");
			TaskRewardTransform.Find("Text_Reward").GetComponent<Text>().text = CGameDataMgr.Instance.TipsDataMgr.GetTipsText(2005, GameCommon.MoneyConvertUnitToText(MoneyNum));

			// The panel and its sibling Image both carry the task data, so a click on either one
			// claims the reward.
			XPointEvent.AutoAddListener(TaskTransform.gameObject, OnTaskRewardEvent, CurTaskData);
			XPointEvent.AutoAddListener(TaskTransform.parent.Find("Image").gameObject, OnTaskRewardEvent, CurTaskData);
		}
		else
		{
			XPointEvent.AutoAddListener(TaskTransform.gameObject, OnLookOverTaskEvent, CurTaskData);
			XPointEvent.AutoAddListener(TaskTransform.parent.Find("Image").gameObject, OnLookOverTaskEvent, CurTaskData);
			// Briefing is a format string filled with the current progress and the target, for
			// example 3 and 10.
			TaskItemTransform.GetComponent<Text>().text = string.Format(CurTaskData.Briefing, CurPlayerController.GameTaskDataDictionary[TaskID], CurTaskData.TargetNum);
		}

		// Exactly one of the target text and the reward part is visible.
		TaskItemTransform.gameObject.SetActive(!State);
		TaskRewardTransform.gameObject.SetActive(State);
	}

	/// <summary> 游戏任务完成相关响应 </summary>
	private void OnTaskRewardEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
	{
		if (eventtype != GameEventTriggerType.PointerClick)
			return;

		CTaskData TaskData = (CTaskData)message;
		if (TaskData == null)
			return;

        AudioManager.Instance.PlaySound(1000);

		CPlayerController CurPlayerController = CPlayerController.GetInstance();

		// Skips any task the player no longer holds.
		if (!CurPlayerController.GameTaskDataDictionary.ContainsKey((ushort)TaskData.ID))
			return;

		CLocalPlayerData PlayerData = CurPlayerController.PlayerData;
		// Coin rewards fly from the task panel to the coin label. Diamond rewards fly to the
		// diamond label.
		if(TaskData.Money > 0)
		{
			PlayerData.ChangePlayerCoin(TaskData.Money);
			// 飘钱
			GameMain.SC(PlayMoneyEffect(10, 20, TaskTransform, GameMoneyText.transform, "Money"));
		}
		else
		{
			PlayerData.ChangePlayerDiamond((uint)TaskData.Diamond);
			GameMain.SC(PlayMoneyEffect(10, 20, TaskTransform, GameDiamondText.transform, "Diamond"));
		}

		// 上报任务事件
		COhayooSDK.Inst.TaskEventLogReport((ushort)TaskData.ID);

		// Replaces the claimed task and rechecks task states before the panel is redrawn.
		PlayerData.GetNewTaskID((ushort)TaskData.ID);
		CurPlayerController.CheckTaskState();

		RefreshGameTaskUI();
	}

    /// <summary> 游戏双倍收益时间相关响应 </summary>
    private void OnDoubleIncomeEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;

        AudioManager.Instance.PlaySound(1000);

        // Kept in CurDoubleIncomeUI so that timer ticks and ad results can update the open dialog.
        // The ad result comes back through OnSueecssWatchAdEvent.
        CurDoubleIncomeUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.DoubleIncomeUI) as CDoubleIncomeUI;
        CurDoubleIncomeUI.InitData(OnSueecssWatchAdEvent);
        CurDoubleIncomeUI.ShowUI();

        CurDoubleIncomeUI.RefreshIncomeTime(nDoubleIncomeTime);
        CurDoubleIncomeUI.RefreshWatchAdCount(nWatchAdCount);
    }

    /// <summary> 游戏设置相关响应 </summary>
    private void OnSettingEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;

        AudioManager.Instance.PlaySound(1000);

        CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.SettingUI).ShowUI();
    }
    #endregion

    #region 刷新游戏界面相关函数
    /// <summary> 刷新游戏时间UI</summary>
    private void RefreshGameTimeText(int Hour , int Minute)
	{
		if (GameTimeText == null)
			return;

		// Uses two-digit fields, so 9 and 5 become "09:05".
		GameTimeText.text = string.Format("{0:00}:{1:00}", Hour, Minute);
	}

	/// <summary> 刷新本地玩家金币UI </summary>
	private void ReferedGameMoneyText(long PlayerCoin)
	{
		if (GameMoneyText == null)
			return;

		GameMoneyText.text = GameCommon.MoneyConvertUnitToText(PlayerCoin);
	}

	/// <summary> 刷新本地钻石金币UI </summary>
	private void ReferedGameDiamondText(long PlayerDiamond)
	{
		if (GameDiamondText == null)
			return;

		GameDiamondText.text = GameCommon.MoneyConvertUnitToText(PlayerDiamond);
	}

	/// <summary> 刷新游戏中的游戏统计金币信息</summary>
	private void ReferedGameStatisticsText(long Statistics)
	{
		if (StatisticsText == null)
			return;

		// Stores the base rate but displays it multiplied. For example, 1000 with multiplier 2
		// shows 2000, formatted, followed by " /h".
		CurOnlineEarnings = Statistics;

		StatisticsText.text = string.Format("{0} /h", GameCommon.MoneyConvertUnitToText(CurOnlineEarnings * CPlayerController.GetInstance().PlayerData.PlayerCoinMagnification));
	}

    /// <summary> 在金币屏幕中显示金币个数</summary>
    /// <param name="MinNum">最小金币数量</param>
    /// <param name="MaxNum">最大金币数量</param>
    public void PlayMoneyEffect(int MinNum, int MaxNum)
	{
		// With no start transform, the sprites burst from the local origin.
		GameMain.SC(PlayMoneyEffect(MinNum, MaxNum, null, GameMoneyText.transform, "Money"));
	}

	/// <summary> 在钻石屏幕中显示钻石个数</summary>
	/// <param name="MinNum">最小钻石数量</param>
	/// <param name="MaxNum">最大钻石数量</param>
	public void PlayDiamondEffect(int MinNum, int MaxNum)
	{
		GameMain.SC(PlayMoneyEffect(MinNum, MaxNum, null, GameDiamondText.transform, "Diamond"));
	}

	/// <summary> 在钻石屏幕中显示钻石个数</summary>
	/// <param name="MinNum">最小钻石数量</param>
	/// <param name="MaxNum">最大钻石数量</param>
	private IEnumerator PlayMoneyEffect(int MinNum, int MaxNum, Transform StartTransform, Transform TargetTransform, string PrefableName)
	{
		AssetBundle UIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);

		// The sprite count runs from MinNum to MaxNum - 1, because the int overload excludes the
		// maximum.
		int MoneyNum = UnityEngine.Random.Range(MinNum, MaxNum);
		List<GameObject> MoneyObjectList = new List<GameObject>();
		Transform CanvasTransform = RootMainUI.transform.parent.parent;

        Vector3 StartPos = Vector3.zero;
        if(StartTransform != null)
        {
            StartPos = GameFunction.WorldToLocalPointInRectangle(StartTransform, UICamera, UICanvas, UICamera);
        }
        Vector3 TargetPos = GameFunction.WorldToLocalPointInRectangle(TargetTransform, UICamera, UICanvas, UICamera);
		for (int i = 0; i < MoneyNum; ++i)
		{
			GameObject MoneyEffectObject = GameMain.instantiate(UIAssetBundle.LoadAsset(PrefableName)) as GameObject;
			MoneyEffectObject.transform.SetParent(CanvasTransform, false);
			MoneyEffectObject.transform.localPosition = StartPos;
			// Each sprite bursts 600 units in a random direction over 1 s. After 0.5 s a second
			// move heads for TargetPos while the sprite shrinks over 3 s and spins, and it is
			// hidden on arrival.
			MoneyEffectObject.transform.DOLocalMove(UnityEngine.Random.insideUnitSphere.normalized * 600, 1);
			MoneyEffectObject.transform.DOScale(Vector3.zero, 3).SetDelay(0.5f);
			MoneyEffectObject.transform.localRotation = UnityEngine.Random.rotationUniform;
			MoneyEffectObject.transform.DOLocalRotate(new Vector3(360, 0, 360), 3, RotateMode.WorldAxisAdd);
			MoneyEffectObject.transform.DOLocalMove(TargetPos, UnityEngine.Random.Range(0.5f, 1.5f)).SetDelay(0.5f).OnComplete(delegate () { MoneyEffectObject.SetActive(false); });

			MoneyObjectList.Add(MoneyEffectObject);
		}

		// Every sprite is destroyed 5 s after spawning, whether or not its tweens have finished.
		yield return new UnityEngine.WaitForSeconds(5f);

		foreach (GameObject MoneyEffectObject in MoneyObjectList)
		{
			UnityEngine.Object.Destroy(MoneyEffectObject);
		}
	}
    #endregion
	
	/// <summary>
	/// 显示主界面
	/// </summary>
	/// <param name="activeState"></param>
	public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);

        if (activeState)
        {
			UIAnimationState = true;
			// The task panel is rebuilt every time the screen is shown.
			RefreshGameTaskUI();
		}
    }

    public override void DestoryUI()
    {
        base.DestoryUI();

		// Unhooks the time listener and flags both timers for deletion.
		CGameTimeManger.GameTimeManger.RemoveListenerUpdateTimeEvent(RefreshGameTimeText);
        if (RandomEventTimer != null)
        {
            RandomEventTimer.SetDeleteFlag(true);
        }
        if (CurPersecondCall != null)
        {
            CurPersecondCall.SetDeleteFlag(true);
        }
    }

	#region 带操作的事件
	private void onClickRandomEventBtn(GameEventTriggerType eventtype, object message, PointerEventData eventData)
	{
		if (eventtype != GameEventTriggerType.PointerClick)
			return;

        AudioManager.Instance.PlaySound(1000);

		// 关闭界面
		RootMainUI.transform.Find("EventRight/EventBtn").DOLocalMoveX(RandomEventBtnPosX, 0.5f);
		CEventUI EventUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.EventUI) as CEventUI;

		// From now on, double income running out calls the event dialog's InitEventUIInfo.
		CurDoubleIncomeAction = EventUI.InitEventUIInfo;
		EventUI.ShowUI((CEventData)message);
	}
	#endregion

	// 随机事件触发函数
	public void InitRandomEventTimer()
	{
		// Fires once after EventInterval.
		RandomEventTimer = new SingleTimeBase(GameConstant.GetInstance.EventInterval, RandomEventTimerCallBack, null);
		CTimerManager.Instance.RegisterTimer(RandomEventTimer);
	}
	private void RandomEventTimerCallBack(object[] RemainTime)
	{
		// If there is no random event or no UI bundle, the button stays hidden.
		CEventData EventData = CGameDataMgr.Instance.EventDataMgr.GetRandomEventDataByType(EventType_Enum.EventType_Random);
		if (EventData == null)
			return;

		UnityEngine.AssetBundle ObjectAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
		if (ObjectAssetBundle == null)
		{
			return;
		}

		Transform EventBtnTransform = RootMainUI.transform.Find("EventRight/EventBtn");
		EventBtnTransform.Find("Button").GetComponent<Image>().sprite = ObjectAssetBundle.LoadAsset<Sprite>(EventData.PopUIIcon);

		// The click listener, which carries EventData, is attached only after the slide-in to x 0
		// finishes.
		EventBtnTransform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(delegate ()
		{
			XPointEvent.AutoAddListener(RootMainUI.transform.Find("EventRight/EventBtn/Button").gameObject, onClickRandomEventBtn, EventData);
		});
	}

	/// <summary>
	/// Hidden X of the event button, read in InitUI.
	/// </summary>
	private float RandomEventBtnPosX;
}
