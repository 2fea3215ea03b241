// The message dispatcher: one handler per message type.
using System.Collections.Generic;
using USocket.Messages;
using Xunit;

public class DispatcherTests
{
    [Fact]
    public void Register_Replace_Remove_AndDispatchByType()
    {
        GameRun.Reset(GameRun.NewSaveFolder());
        var calls = new List<string>();
        var dispatcher = CMsgDispatcher.GetInstance();
        // GetInstance returns the same dispatcher on every call.
        Assert.Same(dispatcher, CMsgDispatcher.GetInstance());
        var msg = new UMessage();
        UMessage got = null;

        // A handler receives the message type and the message; the dispatches here never look at
        // the bool the handler returns.
        Assert.True(dispatcher.RegMsgDictionary(1, (t, m) => { calls.Add("first " + t); got = m; return true; }));
        dispatcher.RegMsgDictionary(2, (t, m) => { calls.Add("two " + t); return false; });
        dispatcher.MsgDispatch(1, msg);
        Assert.Same(msg, got);
        // Registering type 1 again replaces its handler; type 2 keeps its own.
        Assert.True(dispatcher.RegMsgDictionary(1, (t, m) => { calls.Add("second " + t); return true; }));
        dispatcher.MsgDispatch(1, msg);
        dispatcher.MsgDispatch(2, msg);
        // An unknown type does nothing.
        dispatcher.MsgDispatch(3, msg);
        Assert.True(dispatcher.UnRegMsgDictionary(1));
        dispatcher.MsgDispatch(1, msg);
        dispatcher.MsgDispatch(2, msg);
        // Unregistering type 7, which was never registered, still returns true.
        Assert.True(dispatcher.UnRegMsgDictionary(7));

        // Trace: "first 1" from the first dispatch, "second 1" after the replacement, "two 2",
        // nothing for type 3, nothing for type 1 once removed, then "two 2" again.
        Assert.Equal(new[] { "first 1", "second 1", "two 2", "two 2" }, calls);
        Assert.Empty(GameRun.Errors);
    }
}
