// The timers the manager ticks: when they fire, what they pass, and their removal.
using System.Collections.Generic;
using Xunit;

public class TimerTests
{
    [Fact]
    public void Circulate_FiresOncePerIntervalAndTick_UntilFlaggedForDeletion()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        var manager = CTimerManager.Instance;
        int calls = 0;
        var timer = new CTimerCirculateCall(1f, args => calls++);
        manager.RegisterTimer(timer);
        manager.RegisterTimer(timer);
        manager.Update(0.6f);
        Assert.Equal(0, calls);
        manager.Update(0.6f);   // 1.2: fires, 0.2 carried over
        Assert.Equal(1, calls);
        manager.Update(0.7f);   // 0.9
        Assert.Equal(1, calls);
        manager.Update(0.1f);   // 1.0
        Assert.Equal(2, calls);
        manager.Update(2.5f);   // one call a tick at most
        Assert.Equal(3, calls);
        timer.SetDeleteFlag(true);
        manager.Update(5f);
        Assert.Equal(3, calls);
        // Dropped by the manager: clearing the flag alone does not bring it back.
        timer.SetDeleteFlag(false);
        manager.Update(5f);
        Assert.Equal(3, calls);
        manager.RegisterTimer(timer);
        manager.Update(0.1f);
        Assert.Equal(4, calls);
    }

    [Fact]
    public void PerSecond_PassesSecondsLeft_AndSingle_FiresOnceWithItsArguments()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        var manager = CTimerManager.Instance;
        var left = new List<float>();
        var countdown = new CTimerPersecondCall(2.5f, args => left.Add((float)args[0]));
        object[] got = null;
        int singleCalls = 0;
        var single = new SingleTimeBase(1f, args => { singleCalls++; got = args; }, "event", 2);
        manager.RegisterTimer(countdown);
        manager.RegisterTimer(single);
        for (int i = 0; i < 5; i++)
            manager.Update(0.5f);   // 0.5 .. 2.5 seconds
        Assert.Equal(new[] { 1.5f, 0.5f }, left);
        Assert.Equal(1, singleCalls);
        Assert.Equal(new object[] { "event", 2 }, got);
        Assert.True(single.bFlagDelete);
        Assert.False(countdown.bFlagDelete);
        for (int i = 0; i < 4; i++)
            manager.Update(0.5f);
        Assert.Equal(new[] { 1.5f, 0.5f, 0f }, left);
        Assert.True(countdown.bFlagDelete);
        Assert.Equal(1, singleCalls);

        // A timer registered by a callback is first ticked on the next frame.
        int later = 0;
        manager.RegisterTimer(new SingleTimeBase(0f, args => manager.RegisterTimer(new SingleTimeBase(0f, a => later++))));
        manager.Update(0.1f);
        Assert.Equal(0, later);
        manager.Update(0.1f);
        Assert.Equal(1, later);
    }
}
