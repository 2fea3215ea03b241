/*
 * Shows the offline-earnings popup. On show it converts the player's OfflineTime into capped game
 * hours, fills a progress bar, and prices the earnings as hourly map revenue times (1 + the
 * offline-revenue property) times hours. Closing, through the continue button or after a rewarded
 * ad, credits CurOfflineGameRevenue, destroys this UI through the UI manager and asks
 * PlayMoneyAction for a coin burst. The ad path credits the amount under a temporary multiplier of
 * 2 and zeroes it first, so the CloseUI grant adds nothing more.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DG.Tweening;
using XLua;

/// <summary>
/// 离线收益展示界面
/// </summary>
[Hotfix(HotfixFlag.Stateless)]
public class COfflineRevenue : CBaseUI
{
    private long CurOfflineGameRevenue;

    /// <summary>
    /// Cap on counted offline time in game hours. It is also the denominator of the progress fill.
    /// </summary>
    private float TotalOfflineTime = 6;
    private Image OfflineTimeImage;
    private Text OfflineRevenueText;
    private Text OfflineDescriptionText;

    private Transform WatchAdTransform;

    /// <summary>
    /// Invoked on close with a 30 to 50 range for the coin-burst effect.
    /// </summary>
    public UnityAction<int, int> PlayMoneyAction;

    public COfflineRevenue() : base(GameUIEnum.OffLineRevenueUI)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        InstantiateUI("OffLineMoney", "PromptUI");

        OfflineTimeImage = RootMainUI.transform.Find("Time/Image/TimeRate").GetComponent<Image>();
        OfflineRevenueText = RootMainUI.transform.Find("BG_Money/Money/Text").GetComponent<Text>();
        OfflineDescriptionText = RootMainUI.transform.Find("Time/Text").GetComponent<Text>();

        Button ConfirmBtn = RootMainUI.transform.Find("Button_continue").GetComponent<Button>();
        XPointEvent.AutoAddListener(ConfirmBtn.gameObject, OnOfflineContinueEvent, null);

        WatchAdTransform = RootMainUI.transform.Find("BG_Money/Btn_GetAdv");
        XPointEvent.AutoAddListener(WatchAdTransform.gameObject, OnWatchAdEvent, null);
    }

    /// <summary>
    /// Ten real minutes make one game hour and each remaining minute makes one game minute. For
    /// example, 3725 s is 62 minutes, giving Hour 6 and Minute 2.
    /// </summary>
    private void ConvertSecondsToOfflineGameTime(long Seconds, out int Hour, out int Minute)
    {
        long tempMinute = Seconds / 60;
        Hour = Mathf.FloorToInt(tempMinute / 10);
        Minute = Mathf.FloorToInt(tempMinute % 10);
    }

    private void RefreshOfflineRevenueUI()
    {
        int Hour, Minute;
        CLocalPlayerData PlayerLocalData = CPlayerController.GetInstance().PlayerData;

        ConvertSecondsToOfflineGameTime(PlayerLocalData.OfflineTime, out Hour, out Minute);
        // Beyond the cap the time is pinned to exactly 6:00, so Hour 9 becomes 6 with Minute 0.
        if (Hour > TotalOfflineTime)
        {
            Minute = 0;
            Hour = (int)TotalOfflineTime;
        }

        // 刷新离线时长
        if (OfflineTimeImage)
        {
            // Uses float division, so Hour 3 fills half the bar.
            OfflineTimeImage.fillAmount = Hour / TotalOfflineTime;
        }

        if (OfflineRevenueText)
        {
            CurOfflineGameRevenue = CGameMapManager.GetInstance().CalculationGameRevenue();
            // 计算玩家离线时长对应等级
            float OfflineTimeRate = PlayerLocalData.PlayerPropetyDictionary[PropertyType_Enum.OfflineRevenueType];

            // For example, 1000 per hour with a rate of 0.2 and Hour 3 gives 3600. Hour 0 gives no
            // revenue.
            CurOfflineGameRevenue = (long)(CurOfflineGameRevenue * (1 + OfflineTimeRate) * Hour);

            OfflineRevenueText.text = GameCommon.MoneyConvertUnitToText(CurOfflineGameRevenue);
        }

        if (OfflineDescriptionText)
        {
            // The label's current text is the template, with {0} for hours and {1} for minutes.
            OfflineDescriptionText.text = string.Format(OfflineDescriptionText.text, Hour, Minute);
        }
    }

    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);

        if (activeState)
        {
            UIAnimationState = true;
            RefreshOfflineRevenueUI();
            // Moves the popup in front of its siblings.
            RootMainUI.transform.SetAsLastSibling();
        }
    }

    public override void CloseUI()
    {
        // Credits whatever is left in CurOfflineGameRevenue, which is 0 after the ad reward.
        CPlayerController.GetInstance().PlayerData.ChangePlayerCoin(CurOfflineGameRevenue);
        CGameUIManager.GetInstance().DestoryGameUIOjbect(GameUIEnum.OffLineRevenueUI);

		if (PlayMoneyAction != null)
		{
			PlayMoneyAction(30, 50);
		}
	}

    /// <summary> 获得成功看广告事件 </summary>
    /// <param name="SueecssState"></param>
    public void OnSueecssWatchAdEvent(bool SueecssState)
    {
        if (!SueecssState)
        {
            return;
        }

        CLocalPlayerData PlayerData = CPlayerController.GetInstance().PlayerData;
        // Saves the multiplier, credits the revenue at 2, then restores it, so only this grant is
        // doubled.
        int PlayerCoinMagnification = PlayerData.PlayerCoinMagnification;
        PlayerData.PlayerCoinMagnification = 2;
        PlayerData.ChangePlayerCoin(CurOfflineGameRevenue);

        PlayerData.PlayerCoinMagnification = PlayerCoinMagnification;
        CurOfflineGameRevenue = 0;

        AudioManager.Instance.PlaySound(1001);

        CloseUI();
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }

    #region UI事件响应
    public void OnOfflineContinueEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }

        AudioManager.Instance.PlaySound(1000);

        CloseUI();
    }

    private void OnWatchAdEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
            return;

        AudioManager.Instance.PlaySound(1000);

        // The ad result returns through OnSueecssWatchAdEvent, and a failure leaves the popup
        // open.
        COhayooSDK.Inst.ShowRewardVideoAd(OnSueecssWatchAdEvent);
    }
    #endregion
}
