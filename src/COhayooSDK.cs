/*
 * Starts the LightGame SDK, keeps one rewarded video ad loaded and shows it on request, and sends
 * login and task events to the SDK's reporting helpers. SdkInitCallback's success handler fetches
 * the ad service and starts the first load. The load callbacks store the ad. The playback
 * callbacks release it, start the next load and pass the outcome to the callback given to
 * ShowRewardVideoAd. All state lives on the static Inst, which both the nested callback class and
 * the SDK's static delegates reach.
 */
using UnityEngine;
using ByteDance.Union;
using System;
using ByteDance.Game.Ob.Agent;
using Ohayoo.Event;
using ByteDance.Game.Ob.Event;
using ByteDance.Game.Ob.Agent.Report;
public class COhayooSDK
{
    public static COhayooSDK Inst = new COhayooSDK();
    // SDK对象
    LightGameSDK _lightGameSDK;
    // 广告聚合服务
    AbsMediationAdService _mediationAdService;
    // 是否正在加载广告
    bool isLoadingAd;
    // 激励广告
    AbsMediationRewardVideoAd _mediationRewardVideoAd;
    /// <summary>
    /// Set only by a successful ShowRewardVideoAd and invoked by the playback callbacks, with true
    /// for a completed video (then cleared) and false for a close or playback error.
    /// </summary>
    private Action<bool> PlayRewardADResultCallback;
    /// <summary>
    /// Set true only by LoginSuccessCallback; LoginEventLogReport reads it to report either an
    /// account login or a guest.
    /// </summary>
    private bool isOhayooLogin=false;


    #region 测试使用的appID参数
    // SDK通过appID来获取到正式的参数
    readonly string AppID = "YOUR_LIGHTGAME_APP_ID";
    readonly string AndRewardVideoId = "YOUR_ANDROID_REWARD_VIDEO_ID"; // 安卓激励广告id
    readonly string logappid = "YOUR_LOG_APP_ID";
    readonly string logurlscheme = "YOUR_LOG_URL_SCHEME";
    readonly string IOSRewardVideoId = "YOUR_IOS_REWARD_VIDEO_ID"; // 苹果激励视频广告id
    #endregion




    /// <summary>
    /// Only creates the SDK wrapper; nothing starts until SDKInit, and the ad fields stay null
    /// until the SDK reports a successful init.
    /// </summary>
    public COhayooSDK()
    {
        _lightGameSDK = new LightGameSDK();
        _mediationAdService = null;
        _mediationRewardVideoAd = null;
        isLoadingAd = false;
        isOhayooLogin = false;
    }


    /// <summary>
    /// SDK初始化
    /// </summary>
    public void SDKInit()
    {
        // Must run before any ad call, because the ad service is fetched and the first ad
        // requested only inside SdkInitCallback.OnInitSuccess, which is registered at the end of
        // this method.
        Debug.Log("Init Light Game SDK");
        string Channel = "jrtt";
        bool IsDebug = false;
        // SDK生命周期开始
        LightGameSDK.Init(new LightGameConfig.Builder()
            .AppID(AppID)                 // AppID是唯一的标识，申请的时候系统自动分配。
            .AppName("消防大英雄")        //设置出海语言展示的应用名称，如果没有可传null,默认英文名
            .AppCompanyName("星河互娱工作室")
            .AppPrivacyTime(new PrivacyTime(2021, 6, 1), new PrivacyTime(2021, 6, 1))
            .AppCompanyRegisterAddress("示例市")
            .Channel(Channel)            // 自定义渠道
            .Debug(IsDebug)             // 开启调试模式，上线前记得关闭
            .LoginMode(LightGameConfig.LoginMode.NORMAL)
            .OneKeyLogin(new LGOneKeyLoginConfig()
                          .setCMSetting("YOUR_CM_APP_ID", "YOUR_CM_APP_KEY")// 设置中国移动授权参数
                          .setCUSetting("YOUR_CU_APP_ID", "YOUR_CU_APP_KEY") // 设置中国联通授权参数
                          .setCTSetting("YOUR_CT_APP_ID", "YOUR_CT_APP_KEY"))   // 设置中国电信授权参数
            // 是否显示浮窗
            .EnableFloatBall(true)
            .ShowDefaultLogo(false)
            .RequestNickSystem(true)
            .Build());

        _lightGameSDK.SetPrivacyPolicyCallback(new LGPrivacyPolicyCallback());
        // 添加SDK初始化的回调
        _lightGameSDK.AddSdkInitCallback(new SdkInitCallback());
        ApmAgent.Init();
    }

    /// <summary>
    /// The static success and failure delegates are assigned before NormalLogin starts, so the
    /// login result reaches this class's handlers.
    /// </summary>
    private void OhayooAccoutLogin()
    {

        _lightGameSDK.GetAccountService().InitListener();
        LGAbsAccountService.Login_Success_Callback = LoginSuccessCallback;
        LGAbsAccountService.Login_Fail_Callback = LoginFailCallback;
        _lightGameSDK.NormalLogin();
    }
    /// <summary>
    /// 请求登录成功回调
    /// </summary>
    /// <param name="user"></param>
    /// <param name="apiLoginType"></param>
    private void LoginSuccessCallback(LGUser user, LGApiLoginType apiLoginType)
    {
        Log.D("demo_login onSuc:" + user.NickName + "," + user.OpenID + "," + user.Avatar + "," + user.Mobile + "," + user.LoginType + "," + user.IsLogin + "," + user.isRealNameVerified + "," + user.isAdult + ",apiLoginType = " + apiLoginType);
        isOhayooLogin = true;
    }

    /// <summary>
    /// 请求登录失败回调
    /// </summary>
    /// <param name="baseResult"></param>
    /// <param name="apiLoginType"></param>
    private void LoginFailCallback(LGSDKBaseResult baseResult, LGApiLoginType apiLoginType)
    {
        // A failure only logs and leaves isOhayooLogin as it was, so a later login report goes out
        // as guest unless an earlier login succeeded.
        Log.D("demo_login OnFail:{" + baseResult.Errno + "} | errorMsg:{" + baseResult.ErrMsg + "-- apiLoginType = " + apiLoginType + "}");
    }
    /// <summary>
    /// 初始化聚合广告模块
    /// </summary>
    private void InitLGAdManger()
    {
        if (_mediationAdService == null)
        {
            // 拿到DeveloperAgent
            _mediationAdService = _lightGameSDK.GetMediationAdService();
        }
    }


    /// <summary>
    /// 激励视频广告
    /// </summary>
    void LoadRewardAd()
    {
        // The handlers are static delegates assigned with =, so each load replaces the previous
        // handlers instead of adding more.
        AbsMediationAdService.Mediation_RewardVideoAd_OnError = (int code, string message) =>
        {
            // An error clears the loading flag but leaves the ad null, so the next ShowRewardVideoAd
            // asks for another load and refuses to play until one succeeds.
            isLoadingAd = false;
        };
        // A loaded ad is stored and becomes playable, but the playback callbacks are wired only
        // when the cached callback below fires.
        AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdLoad = (AbsMediationRewardVideoAd rewardVideoAd) =>
        {
            isLoadingAd = false;
            _mediationRewardVideoAd = rewardVideoAd;
        };
        AbsMediationAdService.Mediation_RewardVideoAd_OnRewardVideoAdCached = (AbsMediationRewardVideoAd rewardVideoAd) =>
        {
            isLoadingAd = false;
            _mediationRewardVideoAd = rewardVideoAd;
            // Playback handlers are set only on this path, once the ad's material is cached.
            RegisterRewardVideoAdInteractionListener();
        };
        // 创建请求广告需要相应参数
        LGMediationRewardVideoAdDTO mediationRewardVideoAdDTO = new LGMediationRewardVideoAdDTO();
        // 广告ID
        mediationRewardVideoAdDTO.android_AdId = AndRewardVideoId;
        mediationRewardVideoAdDTO.ios_AdId = IOSRewardVideoId;
        // 横屏1，竖屏2
        mediationRewardVideoAdDTO.videoPlayOrientation = 1;
        // 是否渲染广告
        mediationRewardVideoAdDTO.isExpressAd = false;
        mediationRewardVideoAdDTO.userID = "user123"; // 可选参数 用户id,透传服务端
        mediationRewardVideoAdDTO.rewardName = "金币"; // 可选参数 奖励物品的名称
        mediationRewardVideoAdDTO.rewardAmount = 5;   // 可选参数 奖励的数量
        mediationRewardVideoAdDTO.mediaExtra = "media_extra"; // 可选参数 额外参数,透传服务端
        /// 发起广告加载
        _mediationAdService.LoadRewardVideoAd(mediationRewardVideoAdDTO);
        // Set after the request is issued; any of the three load callbacks clears it.
        isLoadingAd = true;
    }

    /// <summary>
    /// Returns false without playing and without replacing the stored callback when the device is
    /// offline, while a load is in flight, or when no ad is held. True means playback started and
    /// the result arrives later. A call right after a finished video sees isLoadingAd true, because
    /// the release already started the next load.
    /// </summary>
    public bool ShowRewardVideoAd(Action<bool> RewardAdCallback)
    {

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            CRollTextUI.Instance.AddVerticalRollText("当前网络异常,请检查");
            return false;
        }
        if (isLoadingAd == true)
        {
            CRollTextUI.Instance.AddVerticalRollText("广告正在加载中...");
            return false;
        }
        // Null before the first load finishes, after a load error and after every release; this
        // case shows nothing to the player and, once the ad service is up, asks for a new ad.
        if (_mediationRewardVideoAd == null)
        {
            Log.E("请先加载广告");
            if (_mediationAdService != null)
            {
                LoadRewardAd();
            }
            return false;
        }

        // Stored before showing, so the playback callbacks find the caller's callback when they
        // fire.
        PlayRewardADResultCallback = RewardAdCallback;
        _mediationRewardVideoAd.showRewardVideoAd();
        return true;
    }

    /// <summary>
    /// Assigns static delegates on AbsMediationRewardVideoAd, so each cached ad replaces the
    /// handlers of the one before.
    /// </summary>
    void RegisterRewardVideoAdInteractionListener()
    {
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdShow_Interaction = onRewardedAdShow;
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardedAdClosed_Interaction = onRewardedAdClosed;
        AbsMediationRewardVideoAd.MediationRewardAd_OnVideoError_Interaction = onVideoError;
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardVerify_Interaction = onRewardVerify;
        AbsMediationRewardVideoAd.Android_MediationRewardAd_onSkippedVideo_Interaction = Android_onSkippedVideo;
        AbsMediationRewardVideoAd.MediationRewardAd_OnRewardClick_Interaction = Android_onRewardClick;
        AbsMediationRewardVideoAd.MediationRewardAd_OnVideoComplete_Interaction = onVideoComplete;
    }



    /// <summary>
    /// 激励广告展示时回调
    /// </summary>
    void onRewardedAdShow()
    {
        PrintD("onRewardedAdShow");
    }
    /// <summary>
    /// 激励广告视频素材广告点击事件回调
    /// </summary>
    void Android_onRewardClick()
    {
        PrintD("onRewardClick");
    }
    /// <summary>
    /// 激励广告关闭时回调
    /// </summary>
    void onRewardedAdClosed()
    {
        PrintD("onRewardedAdClosed");
        // The ad is released and the next load started before the caller's callback runs.
        ReleaseAdObject();
        PlayRewardADResultCallback?.Invoke(false);
    }
    /// <summary>
    /// 开发者需要进行奖励发放，广告已达到有效激励条件
    /// </summary>
    void onVideoComplete()
    {
        PrintD("onVideoComplete");
        ReleaseAdObject();
        PlayRewardADResultCallback(true);
        // The close that follows a completed video reports nothing more.
        PlayRewardADResultCallback = null;
    }

    /// <summary>
    /// 视频展示失败
    /// </summary>
    void onVideoError()
    {
        PrintD("onVideoError");
        ReleaseAdObject();
        PlayRewardADResultCallback(false);
    }
    /// <summary>
    /// 下发奖励后回调
    /// </summary>
    /// <param name="rewardVerify">是否有效</param>
    /// <param name="rewardAmount">用户获得的奖励数量</param>
    /// <param name="rewardName">奖励名称</param>
    void onRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
    {
        string print_msg = "onFullVideoAdShow : rewardVerify = " + rewardVerify + "--rewardAmount = " + rewardAmount + "--rewardName = " + rewardName;
        PrintD(print_msg);
        // Releases without calling the result callback; the caller hears only from the complete,
        // close or error callbacks.
        ReleaseAdObject();
    }
    //视频跳过回调
    void Android_onSkippedVideo()
    {
        PrintD("onSkippedVideo");
        ReleaseAdObject();
    }
    /// <summary>
    /// 释放广告对象
    /// </summary>
    public void ReleaseAdObject()
    {
        // Clears the played ad and at once requests a new one, which sets isLoadingAd; every
        // playback callback that calls this starts its own load request.
        _mediationRewardVideoAd = null;

        LoadRewardAd();
    }

    void PrintD(string msg)
    {

    }
    void PrintE(string msg)
    {

    }

    #region sdk 日志上传接口
    /// <summary>
    /// 仅在App启动时候调用一次
    /// </summary>
    /// <param name="userId"></param>
    public void InitLGLogManager(uint userId)
    {
        LGLogManager.SetUserUniqueID(userId.ToString());
    }

    /// <summary>
    /// 上报一次手机归因登录
    /// OhayooSDK: 手机ohayoosdk
    /// 游客:guest
    /// </summary>
    public void LoginEventLogReport()
    {
        // Sends the channel name "ohayoosdk" after a successful SDK login, otherwise "guest".
        if (isOhayooLogin == true)
        {
            LGGameReportHelper.OnEventRegister("ohayoosdk", true); // 上报登录账户
        }
        else
        {
            LGGameReportHelper.OnEventRegister("guest", true); // 上报登录账户
        }
    }
    /// <summary>
    /// id int64型 代表任务ID
    /// Type 任务类型 0-Achievement、1-Day、2-Weekly、3-LifeTime、4-Settlement、5-Fever、9-NewbieTask
    /// Name 中文名     Title/MainName
    /// docId 文档ID    Id
    /// isSuccess 是否成功
    /// extra 备注信息  Description
    /// </summary>
    /// <param name="taskId"></param>
    public void TaskEventLogReport(ushort taskId)
    {
        CTaskData taskdata = null;
        CGameDataMgr.Instance.TaskDataMgr.GetTaskData(taskId, out taskdata);
        if (taskdata == null)
        {
            return;
        }

        // The task id's text is sent as the quest id and the task's Type as text, and the success
        // flag is always true.
        LGGameReportHelper.OnEventQuest(taskId.ToString(), taskdata.Type.ToString(), taskdata.Name, taskdata.ID, true, taskdata.Description);
    }

    public void CommonEventLogReport()
    {
    }

    #endregion


    #region 回调

    // 添加SDK初始化的回调
    class SdkInitCallback : ILGSdkInitCallback
    {
        /// <summary>
        /// Runs when the SDK reports a successful init; the nested class has no outer reference, so
        /// it goes through COhayooSDK.Inst.
        /// </summary>
        public void OnInitSuccess()
        {
            Log.D("LightGameSdk init success");
            COhayooSDK.Inst.InitLGAdManger();
            COhayooSDK.Inst.LoadRewardAd();
        }

        public void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID)
        {
            Debug.Log("iOS LightGameSdk init success");
            Debug.Log("deviceID : " + deviceID + " installID : " + installID + " ssID : " + ssID + " userUniqueID : " + userUniqueID);
        }
    }

    class LGPrivacyPolicyCallback : ILGPrivacyPolicyCallback
    {
        /// <summary>
        /// Returns the Android permission names handed back to the SDK once the user accepts the
        /// privacy policy.
        /// </summary>
        public String[] onUserAgree()
        {
            Debug.Log("onUserAgree");
            return new string[]{
                "android.permission.READ_PHONE_STATE",
                "android.permission.WRITE_EXTERNAL_STORAGE",
                "android.permission.READ_EXTERNAL_STORAGE",
                "android.permission.ACCESS_COARSE_LOCATION",
                "android.permission.ACCESS_FINE_LOCATION"
            };
        }
    }
    #endregion

}
