// Stand-in for the LightGame SDK's core (ByteDance.Union: LightGameSDK, LightGameConfig and its
// Builder, the init and privacy callbacks, the account service). No network: init
// succeeds at once, the user agrees to the privacy policy at once, and a login answers a frame later
// that no account server can be reached. Not the real SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>Answers the end of SDK initialisation.</summary>
    public interface ILGSdkInitCallback
    {
        void OnInitSuccess();
        void OniOSSdkInitSuccess(string deviceID, string installID, string ssID, string userUniqueID);
    }

    /// <summary>Asked once the user accepts the privacy policy; returns the permissions to request.</summary>
    public interface ILGPrivacyPolicyCallback
    {
        string[] onUserAgree();
    }

    /// <summary>A date of the privacy policy.</summary>
    public class PrivacyTime
    {
        public PrivacyTime(int year, int month, int day)
        {
            Year = year;
            Month = month;
            Day = day;
        }

        public int Year { get; }
        public int Month { get; }
        public int Day { get; }

        public override string ToString()
        {
            return string.Format("{0:D4}-{1:D2}-{2:D2}", Year, Month, Day);
        }
    }

    /// <summary>The carriers' one-key login keys.</summary>
    public class LGOneKeyLoginConfig
    {
        public string CMAppId, CMAppKey, CUAppId, CUAppKey, CTAppId, CTAppKey;

        public LGOneKeyLoginConfig setCMSetting(string appId, string appKey)
        {
            CMAppId = appId;
            CMAppKey = appKey;
            return this;
        }

        public LGOneKeyLoginConfig setCUSetting(string appId, string appKey)
        {
            CUAppId = appId;
            CUAppKey = appKey;
            return this;
        }

        public LGOneKeyLoginConfig setCTSetting(string appId, string appKey)
        {
            CTAppId = appId;
            CTAppKey = appKey;
            return this;
        }
    }

    /// <summary>The SDK's settings, made with a Builder.</summary>
    public class LightGameConfig
    {
        public enum LoginMode
        {
            NORMAL,
        }

        public string AppId { get; private set; }
        public string AppName { get; private set; }
        public string CompanyName { get; private set; }
        public PrivacyTime PrivacyPolicyTime { get; private set; }
        public PrivacyTime UserAgreementTime { get; private set; }
        public string CompanyRegisterAddress { get; private set; }
        public string ChannelName { get; private set; }
        public bool IsDebug { get; private set; }
        public LoginMode Login { get; private set; }
        public LGOneKeyLoginConfig OneKeyLoginConfig { get; private set; }
        public bool FloatBall { get; private set; }
        public bool DefaultLogo { get; private set; }
        public bool NickSystem { get; private set; }

        public class Builder
        {
            readonly LightGameConfig config = new LightGameConfig();

            public Builder AppID(string appId) { config.AppId = appId; return this; }
            public Builder AppName(string name) { config.AppName = name; return this; }
            public Builder AppCompanyName(string name) { config.CompanyName = name; return this; }

            public Builder AppPrivacyTime(PrivacyTime privacyPolicyTime, PrivacyTime userAgreementTime)
            {
                config.PrivacyPolicyTime = privacyPolicyTime;
                config.UserAgreementTime = userAgreementTime;
                return this;
            }

            public Builder AppCompanyRegisterAddress(string address) { config.CompanyRegisterAddress = address; return this; }
            public Builder Channel(string channel) { config.ChannelName = channel; return this; }
            public Builder Debug(bool debug) { config.IsDebug = debug; return this; }
            public Builder LoginMode(LightGameConfig.LoginMode mode) { config.Login = mode; return this; }
            public Builder OneKeyLogin(LGOneKeyLoginConfig oneKey) { config.OneKeyLoginConfig = oneKey; return this; }
            public Builder EnableFloatBall(bool enable) { config.FloatBall = enable; return this; }
            public Builder ShowDefaultLogo(bool show) { config.DefaultLogo = show; return this; }
            public Builder RequestNickSystem(bool request) { config.NickSystem = request; return this; }

            public LightGameConfig Build()
            {
                return config;
            }
        }
    }

    /// <summary>The SDK's entry point.</summary>
    public class LightGameSDK
    {
        static LightGameConfig config;
        static readonly List<ILGSdkInitCallback> waitingForInit = new List<ILGSdkInitCallback>();

        LGAbsAccountService accountService;
        AbsMediationAdService mediationAdService;

        /// <summary>The settings given to Init, or null before it.</summary>
        public static LightGameConfig Config
        {
            get { return config; }
        }

        /// <summary>Starts the SDK; it succeeds at once, and init callbacks already added hear so.</summary>
        public static void Init(LightGameConfig gameConfig)
        {
            if (gameConfig == null)
                throw new ArgumentNullException(nameof(gameConfig));
            config = gameConfig;
            UnityEngine.Debug.Log("[LightGameSDK] init: app " + config.AppId + ", channel " + config.ChannelName + ", debug " + config.IsDebug);
            ILGSdkInitCallback[] waiting = waitingForInit.ToArray();
            waitingForInit.Clear();
            foreach (ILGSdkInitCallback callback in waiting)
                callback.OnInitSuccess();
        }

        /// <summary>The stand-in has no privacy dialog: the user agrees at once.</summary>
        public void SetPrivacyPolicyCallback(ILGPrivacyPolicyCallback callback)
        {
            if (callback == null)
                return;
            string[] permissions = callback.onUserAgree() ?? new string[0];
            UnityEngine.Debug.Log("[LightGameSDK] privacy policy agreed; permissions: " + string.Join(", ", permissions));
        }

        /// <summary>Tells callback of a successful init: at once if Init has run, else when it runs.</summary>
        public void AddSdkInitCallback(ILGSdkInitCallback callback)
        {
            if (callback == null)
                return;
            if (config != null)
                callback.OnInitSuccess();
            else
                waitingForInit.Add(callback);
        }

        public LGAbsAccountService GetAccountService()
        {
            if (accountService == null)
                accountService = new AccountService();
            return accountService;
        }

        /// <summary>Starts a login; the account service answers on a later frame.</summary>
        public void NormalLogin()
        {
            ((AccountService)GetAccountService()).Login();
        }

        public AbsMediationAdService GetMediationAdService()
        {
            if (mediationAdService == null)
                mediationAdService = new MediationAdService();
            return mediationAdService;
        }
    }

    /// <summary>How a login was made.</summary>
    public enum LGApiLoginType
    {
        NormalLogin,
    }

    /// <summary>A logged-in user.</summary>
    public class LGUser
    {
        public string NickName { get; set; }
        public string OpenID { get; set; }
        public string Avatar { get; set; }
        public string Mobile { get; set; }
        public int LoginType { get; set; }
        public bool IsLogin { get; set; }
        public bool isRealNameVerified { get; set; }
        public bool isAdult { get; set; }
    }

    /// <summary>An error result.</summary>
    public class LGSDKBaseResult
    {
        public LGSDKBaseResult(int errno, string errMsg)
        {
            Errno = errno;
            ErrMsg = errMsg;
        }

        public int Errno { get; }
        public string ErrMsg { get; }
    }

    /// <summary>
    /// The account service. A login's outcome goes to the static delegates as they stand when it
    /// answers.
    /// </summary>
    public abstract class LGAbsAccountService
    {
        public static Action<LGUser, LGApiLoginType> Login_Success_Callback;
        public static Action<LGSDKBaseResult, LGApiLoginType> Login_Fail_Callback;

        /// <summary>Readies the service to pass login outcomes to the static delegates.</summary>
        public abstract void InitListener();
    }

    internal sealed class AccountService : LGAbsAccountService
    {
        /// <summary>The error number a login answers with: no account server can be reached.</summary>
        internal const int NoServerErrno = -1;

        bool listening;

        public override void InitListener()
        {
            listening = true;
        }

        internal void Login()
        {
            UnityEngine.Debug.Log("[LightGameSDK] login requested");
            SdkRunner.Later(() =>
            {
                if (!listening)
                    return;
                Action<LGSDKBaseResult, LGApiLoginType> fail = Login_Fail_Callback;
                if (fail != null)
                    fail(new LGSDKBaseResult(NoServerErrno, "no account server (offline stand-in)"), LGApiLoginType.NormalLogin);
            });
        }
    }
}
