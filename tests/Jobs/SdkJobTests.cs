// The SDK: init and the first reward video load at start, the login and task reports,
// a reward video shown for the double income and reporting once, with no network a roll text and
// no ad, and a load that failed offline asked for again.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Jobs;

public class SdkJobTests
{
    [Fact]
    public void InitReportsAndRewardVideo_AndNoNetworkShowsARollTextInstead()
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            PlayerSteps.NewPlayerPastGuide();
            string user = "user " + GameRun.Player.PlayerID;
            Assert.Contains("[LightGameSDK] init: app", log.ToString());
            Assert.Contains("[LightGameSDK] reward video load requested", log.ToString());
            Assert.Contains("[LGGameReport] register: " + user + ", channel guest", log.ToString());
            PlayerSteps.UpgradeBedAndClaim();
            Assert.Contains("[LGGameReport] quest: " + user + ", id 1, type ", log.ToString());

            PlayerSteps.OpenDoubleIncome();
            log.GetStringBuilder().Clear();
            Assert.True(EngineHost.Click(PlayerSteps.AdButton));
            Assert.Contains("[LightGameSDK] reward video shown", log.ToString());
            Assert.Contains("[LightGameSDK] reward video load requested", log.ToString());
            Assert.Equal("1/5", GameRun.Text(PlayerSteps.AdCount));
            // A video watched to the end reports once, with true, whatever the close after it.
            EngineHost.Step();
            var results = new List<bool>();
            Assert.True(COhayooSDK.Inst.ShowRewardVideoAd(results.Add));
            Assert.Equal(new[] { true }, results);

            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            log.GetStringBuilder().Clear();
            Assert.True(EngineHost.Click(PlayerSteps.AdButton));
            Assert.Equal("当前网络异常,请检查", GameRun.Text("PromptUI/RollText(Clone)/Text"));
            Assert.DoesNotContain("reward video shown", log.ToString());
            Assert.Equal("1/5", GameRun.Text(PlayerSteps.AdCount));
            EngineHost.Wait(2);
            Assert.Null(EngineHost.Find("PromptUI/RollText(Clone)"));

            // The network back: the load asked for while it was off failed, so a tap asks again
            // and, the ad loaded, the next tap plays it.
            EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Assert.True(EngineHost.Click(PlayerSteps.AdButton));
            Assert.Equal("1/5", GameRun.Text(PlayerSteps.AdCount));
            EngineHost.Step();
            Assert.True(EngineHost.Click(PlayerSteps.AdButton));
            Assert.Equal("2/5", GameRun.Text(PlayerSteps.AdCount));
            // The one error: the tap that found no ad.
            Assert.Equal(new[] { "[LightGameSDK] 请先加载广告" }, GameRun.Errors);
        }
        finally
        {
            Console.SetOut(console);
            EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
