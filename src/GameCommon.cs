/*
 * Text formats the UIs share: amounts shortened with a unit letter, and durations as a clock.
 */
using System;
using System.Globalization;
using XLua;

[Hotfix]
public class GameCommon
{
    /// <summary>
    /// 单位: each is a thousand times the one before.
    /// </summary>
    private static readonly string[] MoneyUnitArray = new string[] { "K", "M", "B", "T" };

    /// <summary>
    /// 金钱单位转换: below 1000 the plain number; otherwise two decimals, cut rather than rounded,
    /// and the largest unit that fits, so 1234 gives "1.23K", 999999 gives "999.99K" and 2500000
    /// gives "2.50M".
    /// </summary>
    public static string MoneyConvertUnitToText(long Money)
    {
        if (Money < 0)
        {
            return "-" + MoneyConvertUnitToText(-Money);
        }

        if (Money < 1000)
        {
            return Money.ToString(CultureInfo.InvariantCulture);
        }

        int UnitIndex = 0;
        decimal UnitValue = 1000m;
        while (UnitIndex + 1 < MoneyUnitArray.Length && Money >= UnitValue * 1000m)
        {
            UnitValue *= 1000m;
            UnitIndex++;
        }

        decimal ShowValue = Math.Floor(Money / UnitValue * 100m) / 100m;
        return ShowValue.ToString("0.00", CultureInfo.InvariantCulture) + MoneyUnitArray[UnitIndex];
    }

    /// <summary>
    /// 格式化时间 as hours, minutes and seconds: 5400 gives "01:30:00".
    /// </summary>
    public static string FormatTime(int Seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", Seconds / 3600, Seconds % 3600 / 60, Seconds % 60);
    }
}
