using Xunit;

namespace GLib.Tests;

public class ValueTypeTests
{
    [Fact]
    public void DateParts_ConvertBothWays()
    {
        DateDay day = (byte)31;
        DateYear year = (ushort)2024;
        Assert.Equal((byte)31, (byte)day);
        Assert.Equal((ushort)2024, (ushort)year);
        Assert.Equal(new DateDay(31), day);
    }

    [Fact]
    public void TimeAndTimeSpan_ConvertCompareHashAndPrint()
    {
        Time time = 1_700_000_000;
        Assert.Equal(1_700_000_000, (int)time);
        Assert.True(time == new Time(1_700_000_000));
        Assert.True(time != new Time(1));
        Assert.Equal(new Time(1_700_000_000).GetHashCode(), time.GetHashCode());
        Assert.Equal("Time { }", time.ToString());

        GLib.TimeSpan span = 5_000_000_000L;
        Assert.Equal(5_000_000_000L, (long)span);
        Assert.True(span.Equals((object)new GLib.TimeSpan(5_000_000_000L)));
        Assert.False(span == new GLib.TimeSpan(4));
        Assert.Equal(new GLib.TimeSpan(5_000_000_000L).GetHashCode(), span.GetHashCode());
        Assert.Equal("TimeSpan { }", span.ToString());
    }
}
