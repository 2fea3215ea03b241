// Stand-in for the LightGame SDK's ad mediation (ByteDance.Union: AbsMediationAdService,
// AbsMediationRewardVideoAd, LGMediationRewardVideoAdDTO). No network and no ad content: a reward video
// load answers on a later frame, failing while the device is offline then, and showing the video plays
// it through at once. Not the real SDK.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>What a reward video request asks for.</summary>
    public class LGMediationRewardVideoAdDTO
    {
        public string android_AdId;
        public string ios_AdId;
        /// <summary>1 landscape, 2 portrait.</summary>
        public int videoPlayOrientation;
        public bool isExpressAd;
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
    }

    /// <summary>
    /// The ad service. A load's outcome goes to the static delegates as they stand when it answers:
    /// first the load delegate, then the cached delegate, with the same ad.
    /// </summary>
    public abstract class AbsMediationAdService
    {
        public static Action<int, string> Mediation_RewardVideoAd_OnError;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdLoad;
        public static Action<AbsMediationRewardVideoAd> Mediation_RewardVideoAd_OnRewardVideoAdCached;

        /// <summary>Requests a reward video; the answer comes on a later frame.</summary>
        public abstract void LoadRewardVideoAd(LGMediationRewardVideoAdDTO request);
    }

    internal sealed class MediationAdService : AbsMediationAdService
    {
        /// <summary>The error code for a request without an ad ID.</summary>
        internal const int NoAdIdCode = 40001;
        /// <summary>The error code for a load answered while the device is offline.</summary>
        internal const int NoNetworkCode = 40002;

        public override void LoadRewardVideoAd(LGMediationRewardVideoAdDTO request)
        {
            Debug.Log("[LightGameSDK] reward video load requested: " + (request == null ? "(no request)" : request.android_AdId));
            SdkRunner.Later(() =>
            {
                if (request == null || string.IsNullOrEmpty(request.android_AdId))
                {
                    Mediation_RewardVideoAd_OnError?.Invoke(NoAdIdCode, "reward video request without an ad ID");
                    return;
                }
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Mediation_RewardVideoAd_OnError?.Invoke(NoNetworkCode, "reward video load without a network");
                    return;
                }

                AbsMediationRewardVideoAd ad = new MediationRewardVideoAd(request);
                Action<AbsMediationRewardVideoAd> loaded = Mediation_RewardVideoAd_OnRewardVideoAdLoad;
                if (loaded != null)
                    loaded(ad);
                Action<AbsMediationRewardVideoAd> cached = Mediation_RewardVideoAd_OnRewardVideoAdCached;
                if (cached != null)
                    cached(ad);
            });
        }
    }

    /// <summary>
    /// A loaded reward video. Showing it calls, as the delegates stand at each call: the show delegate,
    /// then video complete, then reward verify (true, with the request's reward amount and name), then
    /// closed. An ad plays once; showing it again calls the video error delegate instead.
    /// </summary>
    public abstract class AbsMediationRewardVideoAd
    {
        public static Action MediationRewardAd_OnRewardedAdShow_Interaction;
        public static Action MediationRewardAd_OnRewardedAdClosed_Interaction;
        public static Action MediationRewardAd_OnVideoError_Interaction;
        public static Action<bool, float, string> MediationRewardAd_OnRewardVerify_Interaction;
        public static Action Android_MediationRewardAd_onSkippedVideo_Interaction;
        public static Action MediationRewardAd_OnRewardClick_Interaction;
        public static Action MediationRewardAd_OnVideoComplete_Interaction;

        public abstract void showRewardVideoAd();
    }

    internal sealed class MediationRewardVideoAd : AbsMediationRewardVideoAd
    {
        readonly LGMediationRewardVideoAdDTO request;
        bool shown;

        internal MediationRewardVideoAd(LGMediationRewardVideoAdDTO request)
        {
            this.request = request;
        }

        public override void showRewardVideoAd()
        {
            if (shown)
            {
                Debug.Log("[LightGameSDK] reward video already shown");
                Invoke(MediationRewardAd_OnVideoError_Interaction);
                return;
            }
            shown = true;
            Debug.Log("[LightGameSDK] reward video shown: " + request.android_AdId);
            Invoke(MediationRewardAd_OnRewardedAdShow_Interaction);
            Invoke(MediationRewardAd_OnVideoComplete_Interaction);
            Action<bool, float, string> verify = MediationRewardAd_OnRewardVerify_Interaction;
            if (verify != null)
                verify(true, request.rewardAmount, request.rewardName);
            Invoke(MediationRewardAd_OnRewardedAdClosed_Interaction);
        }

        static void Invoke(Action action)
        {
            if (action != null)
                action();
        }
    }
}
