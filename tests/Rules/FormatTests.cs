// The money and time texts the UIs show.
using Xunit;

public class FormatTests
{
    [Fact]
    public void MoneyUnits_AndClockTime()
    {
        Assert.Equal("999", GameCommon.MoneyConvertUnitToText(999));
        // Below 1000 the number is shown as is; from 1000 it takes two decimals and a unit.
        Assert.Equal("1.00K", GameCommon.MoneyConvertUnitToText(1000));
        // The value is cut, not rounded: 999999 gives 999.99K, not 1000.00K, and 1239999999 gives
        // 1.23B, not 1.24B.
        Assert.Equal("999.99K", GameCommon.MoneyConvertUnitToText(999999));
        Assert.Equal("2.50M", GameCommon.MoneyConvertUnitToText(2500000));
        Assert.Equal("1.23B", GameCommon.MoneyConvertUnitToText(1239999999));
        // T is the largest unit, so 5×10^15 shows as 5000.00T.
        Assert.Equal("5000.00T", GameCommon.MoneyConvertUnitToText(5000000000000000));
        Assert.Equal("-1.50K", GameCommon.MoneyConvertUnitToText(-1500));
        Assert.Equal("00:00:59", GameCommon.FormatTime(59));
        Assert.Equal("01:30:00", GameCommon.FormatTime(5400));
        // Hours are neither wrapped nor limited to two digits: 360001 s is 100 h, 0 min and 1 s.
        Assert.Equal("100:00:01", GameCommon.FormatTime(360001));
    }
}
