/*
 * Fixed calendar numbers for the game clock.
 */
using XLua;

[Hotfix]
public class Constants
{
    /// <summary>
    /// 一天的小时数
    /// </summary>
    public const int C_HOUR_PER_DAY = 24;
    /// <summary>
    /// 一小时的分钟数
    /// </summary>
    public const int C_MINUTE_PER_HOUR = 60;
}
