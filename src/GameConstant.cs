/*
 * The game's settings, one shared instance made on first use. Times are in real seconds unless a
 * field says otherwise; the clock runs one game minute per TimeInterval seconds, so a game hour is
 * 600 seconds. ColorDataList holds the UI colours by index; ColorType names the indices that the
 * build buttons use for "too few coins" and "affordable".
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public class GameConstant
{
    private static GameConstant CurGameConstant = null;

    public static GameConstant GetInstance
    {
        get
        {
            if (CurGameConstant == null)
            {
                CurGameConstant = new GameConstant();
            }
            return CurGameConstant;
        }
    }

    /// <summary>
    /// 一游戏分钟的真实秒数: 10, as COfflineRevenue counts a game hour per 10 real minutes
    /// </summary>
    public float TimeInterval = 10.0f;
    /// <summary>
    /// 消防车出勤间隔, in game minutes
    /// </summary>
    public float FireTruckInterval = 120.0f;
    /// <summary>
    /// 头顶说话间隔
    /// </summary>
    public float TalkTimeInterval = 30.0f;
    /// <summary>
    /// 说话气泡显示时间
    /// </summary>
    public float TalkShowTime = 3.0f;
    /// <summary>
    /// 说话的提示ID范围, both ends included
    /// </summary>
    public int TalkMinID = 3000;
    public int TalkMaxID = 3004;
    /// <summary>
    /// 每次看广告增加的双倍收益时间, in minutes
    /// </summary>
    public int IncomeTime = 30;
    /// <summary>
    /// 双倍收益时间上限, in minutes
    /// </summary>
    public int IncomeMaxTime = 120;
    /// <summary>
    /// 奖励钻石所需的广告次数
    /// </summary>
    public int WatchAdMaxCount = 5;
    /// <summary>
    /// 看满广告奖励的钻石
    /// </summary>
    public int DiamondIncome = 10;
    /// <summary>
    /// 随机事件间隔
    /// </summary>
    public float EventInterval = 120.0f;
    /// <summary>
    /// 摄像机正交大小范围, the building panel zooms to FovMinValue
    /// </summary>
    public float FovMinValue = 6.0f;
    public float FovMaxValue = 12.0f;
    /// <summary>
    /// 双指缩放速度, orthographic size per second
    /// </summary>
    public float FovSpeed = 5.0f;
    /// <summary>
    /// 缩放动画时间
    /// </summary>
    public float FovTime = 0.3f;
    /// <summary>
    /// 摄像机对准目标时的偏移
    /// </summary>
    public Vector3 CameraOffset = Vector3.zero;

    /// <summary>
    /// 界面颜色: 0 selected icon, 1 built icon, 2 too few coins, 3 affordable, 4 item background
    /// and not upgradable, 5 built item background, 6 unbuilt icon.
    /// </summary>
    public List<ColorData> ColorDataList = new List<ColorData>()
    {
        new ColorData() { color = new Color(1.0f, 1.0f, 1.0f, 1.0f) },
        new ColorData() { color = new Color(0.8f, 0.8f, 0.8f, 1.0f) },
        new ColorData() { color = new Color(0.45f, 0.4f, 0.9f, 1.0f) },
        new ColorData() { color = new Color(0.3f, 0.8f, 0.3f, 1.0f) },
        new ColorData() { color = new Color(0.5f, 0.5f, 0.5f, 1.0f) },
        new ColorData() { color = new Color(1.0f, 0.95f, 0.8f, 1.0f) },
        new ColorData() { color = new Color(0.2f, 0.2f, 0.2f, 1.0f) },
    };
}

/// <summary>
/// 颜色数据
/// </summary>
[Hotfix]
public class ColorData
{
    public Color color;
}

/// <summary>
/// 颜色索引 into GameConstant.ColorDataList
/// </summary>
public enum ColorType
{
    BluePurple = 2,
    Green = 3,
}
