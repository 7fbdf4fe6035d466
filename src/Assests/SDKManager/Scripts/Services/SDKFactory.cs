/*
 * Routes game-side SDK requests to a native Android plugin. GetFunction takes an SDKTYPE and one
 * optional string and picks the matching wrapper. Every wrapper except LanguageTypeCall logs a
 * line and passes a fixed Android_-prefixed method name, plus at most that one string, to
 * AndroidPlugin. AndroidPlugin builds the Java class object and calls the method either statically
 * or on the class's currentActivity object, as the static bIsPlugin flag decides. Exceptions
 * raised there are caught and logged, and no value ever comes back to the caller.
 */
using Assests.SDKManager.Scripts.Services;
using System;
using UnityEngine;



namespace Assests.SDKManager.Scripts.Services
{
    public class SDKFactory
    {
        /// <summary>
        /// Shared instance; it stays null until the first Instance call creates it.
        /// </summary>
        static SDKFactory Singleton = null;

        public SDKFactory() { }

        /// <summary>
        /// Creates the shared object on first call and returns that same object on every later
        /// call. All fields of the class are static, so a separately constructed instance behaves
        /// exactly like the shared one.
        /// </summary>
        public static SDKFactory Instance()
        {
            if (Singleton == null)
            {
                Singleton = new SDKFactory();
            }
            return Singleton;
        }

        /// <summary>
        /// Builds a fresh AndroidJavaClass on every call, and the using declaration disposes it
        /// when the try block ends, even if the call throws. Both branches catch any exception and
        /// only log it, so callers continue as if the call had worked. That holds for a misspelled
        /// funcName too, because method names are matched against the Java side by text.
        /// </summary>
        public static void AndroidPlugin(string funcName, params object[] args)
        {
            // With bIsPlugin false (its default) funcName runs as a static Java method of the
            // class; otherwise it runs as an instance method on the object read from the class's
            // static currentActivity field.
            if (!bIsPlugin)
            {
                try
                {
                    using AndroidJavaClass jc = new AndroidJavaClass("com.alvara.helper.U3dPlugin");
                    if (jc != null)
                    {
                        // args becomes the Java argument list. With no extra arguments it is empty,
                        // so the target method must take none.
                        jc.CallStatic(funcName, args);
                    }

                }
                catch (Exception e)
                {
                    // Logs only the message here; the other branch logs the full exception text,
                    // including the stack trace.
                    Logger.LogError("Unity Call Android: " + e.Message);
                }
            }
            else
            {
                try
                {
                    using AndroidJavaClass jc = new AndroidJavaClass("com.alvara.helper.U3dPlugin");
                    using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                    // The activity object is disposed together with the class when the try block
                    // ends, so neither Java reference is kept between calls.
                    jo.Call(funcName, args);

                }
                catch (Exception e)
                {
                    Debug.LogError("error:" + e.ToString());
                }
            }
        }

        /// <summary>
        /// Static, so one setting applies to every instance and every call routed through
        /// AndroidPlugin.
        /// </summary>
        private static bool bIsPlugin;
        /// <summary>
        /// For BILLING, CONVERT, EVENT, INCREMENTUNLOCKACHIEVEMENT, UNLOCKACHIEVEMENT,
        /// SHOWLEADERBOAEDS and LEADERBOAEDSSCORE, a null strParam skips the native call entirely.
        /// Other string cases, such as LOGIN, PLAYVIDEOADS or the cloud calls, forward null, and it
        /// reaches AndroidPlugin as a one-element args array holding null. A value with no case,
        /// such as CLOUDREMOVEFILE, does nothing. Cases that take no string ignore strParam.
        /// </summary>
        public void GetFunction(SDKTYPE sdktype, String strParam)
        {
            switch (sdktype)
            {
                case SDKTYPE.PLATFORMTYPE:
                    GetPlatformType();
                    break;
                case SDKTYPE.LANGUAGETYPE:
                    LanguageTypeCall();
                    break;
                case SDKTYPE.PERMISSIONSALLOW:
                    PermissionsAllow(strParam);
                    break;
                case SDKTYPE.BILLINGPRICE:
                    BillingPrice();
                    break;
                case SDKTYPE.BILLING:
                    if (strParam != null)
                    {
                        Billing(strParam);
                    }
                    break;
                case SDKTYPE.CHECKHUAWEIBILLING:
                    CheckHuaWeiBilling();
                    break;
                case SDKTYPE.RESTORE:
                    Restore();
                    break;
                case SDKTYPE.CONVERT:
                    if (strParam != null)
                    {
                        ConvertCode(strParam);
                    }
                    break;
                case SDKTYPE.PROMOTEHT:
                    PromoteHT();
                    break;
                case SDKTYPE.REMOVEPROMOTEHT:
                    RemovePromoteHT();
                    break;
                case SDKTYPE.CHECKINTERSTITIALADSREADY:
                    CheckInterstitialAd();
                    break;
                case SDKTYPE.INTERSTITIALADS:
                    // InterstitialAD and PlayVideoAD forward strParam without the null check that
                    // some other cases apply.
                    InterstitialAD(strParam);
                    break;
                case SDKTYPE.BANNERADS:
                    BannerAD();
                    break;
                case SDKTYPE.CLOSEBANNERADS:
                    CloseBannerAD();
                    break;
                case SDKTYPE.NATIVEADS:
                    NativeAd();
                    break;
                case SDKTYPE.NATIVECLOSEADS:
                    NativeCloseAd();
                    break;
                case SDKTYPE.CHECKVIDEOADSISREADY:
                    GetVideoAD();
                    break;
                case SDKTYPE.PLAYVIDEOADS:
                    PlayVideoAD(strParam);
                    break;
                case SDKTYPE.DEBUGGINGADS:
                    DebuggingAds();
                    break;
                case SDKTYPE.EVENT:
                    if (strParam != null)
                    {
                        EventStatistics(strParam);
                    }
                    break;
                case SDKTYPE.EXITAPP:
                    ExitApp();
                    break;
                case SDKTYPE.LOGIN:
                    Login(strParam);
                    break;
                case SDKTYPE.LOGINOUT:
                    LoginOut(strParam);
                    break;
                case SDKTYPE.GAMEPAUSE:
                    GamePause();
                    break;
                case SDKTYPE.SHOWACHIEVEMENT:
                    GetShowAchievement();
                    break;
                case SDKTYPE.INCREMENTUNLOCKACHIEVEMENT:
                    if (strParam != null)
                    {
                        GetIncrementAchievement(strParam);
                    }
                    break;
                case SDKTYPE.UNLOCKACHIEVEMENT:
                    if (strParam != null)
                    {
                        GetUnLockAchievement(strParam);
                    }
                    break;
                case SDKTYPE.SHOWLEADERBOAEDS:
                    if (strParam != null)
                    {
                        GetLeaderboards(strParam);
                    }
                    break;
                case SDKTYPE.LEADERBOAEDSSCORE:
                    if (strParam != null)
                    {
                        GetLeaderboardsScore(strParam);
                    }
                    break;
                case SDKTYPE.GETFRIEND:
                    GetFriends();
                    break;
                case SDKTYPE.ADDFRIEND:
                    AddFriends();
                    break;
                case SDKTYPE.REVIEWS:
                    ReviewsPanel();
                    break;
                case SDKTYPE.CLOUDCHECKFILE:
                    CloudCheckFile(strParam);
                    break;
                case SDKTYPE.CLOUDPOSTSAVEFILE:
                    CloudPostSaveFile(strParam);
                    break;
                case SDKTYPE.CLOUDPOSTLOADFILE:
                    CloudPostLoadFile(strParam);
                    break;
            }
        }

        // 判断平台类型
        private void GetPlatformType()
        {
            Logger.LogError("Unity Call Android GetPlatformType");

            // AndroidPlugin already catches exceptions from the Java call, so this catch only sees
            // something thrown outside that call.
            try
            {
                Logger.LogError("GetPlatformType");
                AndroidPlugin("Android_GetPlatformType");

            }
            catch (Exception e)
            {
                Logger.LogError("Unity Call WP8: " + e.Message);
            }
        }

        //语言类型
        private void LanguageTypeCall()
        {
            // Only writes a log line; LANGUAGETYPE reaches no native method.
            Logger.LogError("---------------IOS_LanguageType():");
        }

        // 系统的权限
        private void PermissionsAllow(String strParam)
        {
            Logger.LogError("---------------Unity Call Android_PermissionsAllow():");
            AndroidPlugin("Android_PermissionsAllow", strParam);

        }

        // 计费价格
        private void BillingPrice()
        {
            Logger.LogError("---------------Unity Call Android_Billing():");
            AndroidPlugin("Android_BillingPrice");
        }

        // 计费
        private void Billing(String strID)
        {
            Logger.LogError("---------------Unity Call Android_Billing():" + strID);
            // Runs only with a non-null strID, because GetFunction filters null for BILLING. strID
            // is the single Java argument.
            AndroidPlugin("Android_Billing", strID);

        }

        // 华为计费话下
        private void CheckHuaWeiBilling()
        {
            Logger.LogError("---------------Unity Call Android_CheckHuaWeiBilling():");
            AndroidPlugin("Android_CheckHuaWeiBilling");
        }
        // 恢复
        private void Restore()
        {
            Logger.LogError("------Restore-------");
            AndroidPlugin("Android_Restore");



        }

        // 兑换码
        private void ConvertCode(String strCode)
        {
            Logger.LogError("Unity Call Android ConvertCode");
            AndroidPlugin("Android_ConvertCode", strCode);
        }

        // 推荐墙
        private void PromoteHT()
        {
            Logger.LogError("---------------PromoteHT():");
            // The OK line is logged whenever AndroidPlugin returns, including after it has caught
            // and logged a Java error, so it does not show that the call worked.
            try
            {
             AndroidPlugin("Android_ShowRecommend");
              Logger.LogError("OK  Android_ShowRecommend");

            }
            catch (Exception e)
            {
                Logger.LogError("Unity Call ANDROID: " + e.Message);
            }
        }

        // 移除推荐墙
        private void RemovePromoteHT()
        {
            Logger.LogError("---------------RemovePromoteHT():");
            try
            {
                // Same pattern as PromoteHT, so the OK line does not show that the call worked
                // here either.
                AndroidPlugin("Android_RemoveRecommend");
                Logger.LogError("OK  Android_RemoveRecommend");

            }
            catch (Exception e)
            {
                Logger.LogError("Unity Call ANDROID: " + e.Message);
            }
        }

        //插屏广告
        private void CheckInterstitialAd()
        {
            Logger.LogError("Unity Call Android CheckInterstitialAd");
            // AndroidPlugin returns void, so this check gives its caller no readiness value, and
            // InterstitialAD below does not wait for one.
            AndroidPlugin("Android_CheckInterstitialAd");
        }

        private void InterstitialAD(String strPrarm)
        {
            Logger.LogError("Unity Call Android PopAD");

            AndroidPlugin("Android_InterstitialAD", strPrarm);
        }

        //Banner广告
        private void BannerAD()
        {
            Logger.LogError("Unity Call Android BannerAD");
            // No state here tracks whether a banner is showing, so repeated open or close requests
            // all reach Java unchanged.
            AndroidPlugin("Android_BannerAD");
        }

        private void CloseBannerAD()
        {
            Logger.LogError("Unity Call Android BannerAD Close");
            AndroidPlugin("Android_CloseBannerAD");
        }

        //原生广告
        private void NativeAd()
        {
            Logger.LogError("Unity Call Android NativeAd");
            AndroidPlugin("Android_NativeAd");
        }

        private void NativeCloseAd()
        {
            Logger.LogError("Unity Call Android NativeCloseAd");
            AndroidPlugin("Android_NativeCloseAd");
        }
        //视频广告
        private void GetVideoAD()
        {
            Logger.LogError("Unity Call Android VideoAD");
            // Returns nothing despite the name; like CheckInterstitialAd, it only starts the
            // native call.
            AndroidPlugin("Android_GetVideoAD");
        }

        private void PlayVideoAD(String strParam)
        {
            Logger.LogError("Unity Call Android PlayVideoAD");
            AndroidPlugin("Android_PlayVideoAD", strParam);
        }

        private void DebuggingAds()
        {
            Logger.LogError("Unity Call Android DebuggingAds");
            AndroidPlugin("Android_DebuggingAds");
        }

        // 事件统计
        private void EventStatistics(String strEvent)
        {
            Logger.LogError("Unity Call Android EventStatistics:" + strEvent);
            // GetFunction has already dropped null events, so strEvent is non-null here when
            // called through it.
            AndroidPlugin("Android_EventStatistics", strEvent);

        }

        // 退出应用
        private void ExitApp()
        {
            Logger.LogError("Unity Call Android ExitApp");
            // Only the native side is asked to exit; nothing in this method stops Unity itself.
            AndroidPlugin("Android_ExitApp");

        }

        //登录
        public void Login(String strParam)
        {
            Logger.LogError("Unity Call Android Login");
            // Public, like LoginOut, GamePause, GetLeaderboardsScore, GetFriends, AddFriends and
            // ReviewsPanel, so it can also be called directly on an instance without going through
            // GetFunction.
            AndroidPlugin("Android_Login", strParam);
        }

        //登出
        public void LoginOut(String strParam)
        {
            Logger.LogError("Unity Call Android LoginOut");
            AndroidPlugin("Android_LoginOut", strParam);
        }

        public void GamePause()
        {
            Logger.LogError("Unity Call Android LoginOut");
            AndroidPlugin("Android_GamePause");
        }

        //成就
        private void GetShowAchievement()
        {
            Logger.LogError("Unity Call GetShow Achievement");

            // Sends an empty argument list, while the increment and unlock calls below send
            // strParam as their only argument.
            AndroidPlugin("Android_ShowAchievement");
        }

        private void GetIncrementAchievement(String strParam)
        {
            Logger.LogError("Unity Call GetIncrementAchievement()");

            AndroidPlugin("Android_IncrementAchievement", strParam);
        }

        private void GetUnLockAchievement(String strParam)
        {
            Logger.LogError("Unity Call GetUnLockAchievement");


            AndroidPlugin("Android_UnLockAchievement", strParam);
        }

        //排行榜
        private void GetLeaderboards(string strParam)
        {
            Logger.LogError("-----Unity Call GetLeaderboards ---");
            AndroidPlugin("Android_ShowLeaderboards", strParam);
        }

        /// <summary>
        /// Public, so a direct call skips the null check that GetFunction applies for
        /// LEADERBOAEDSSCORE.
        /// </summary>
        public void GetLeaderboardsScore(string strParam)
        {
            Logger.LogError("-----Unity Call GetLeaderboardsScore ------");

            // strParam is the whole payload, so any score and board data must already be packed
            // into that one string.
            AndroidPlugin("Android_CommitScore", strParam);
        }

        //获得好友信息
        public void GetFriends()
        {
            Logger.LogError("Unity Call Android LoginOut");
            // Returns nothing; whatever the native side produces does not come back through this
            // method.
            AndroidPlugin("Android_GetFriends");
        }

        //添加好友
        public void AddFriends()
        {
            Logger.LogError("Unity Call Android LoginOut");
            AndroidPlugin("Android_AddFriends");
        }


        //评论
        public void ReviewsPanel()
        {
            Logger.LogError("Unity Call Android RatrPanel");

            // The Java method is looked up by this exact text, so it has to match the Java name as
            // spelled, not the C# method name.
            AndroidPlugin("Android_RatrPanel");

        }

        //云文档判定
        private void CloudCheckFile(String strParam)
        {
            Logger.LogError("Unity Call Android CloudCheckFile");

            AndroidPlugin("Android_CloudCheckFile", strParam);
        }

        //云文档保存
        private void CloudPostSaveFile(String strParam)
        {
            Logger.LogError("Unity Call Android CloudPostSaveFile");

            AndroidPlugin("Android_CloudPostSaveFile", strParam);
        }

        //云文档读取
        private void CloudPostLoadFile(String strParam)
        {
            Logger.LogError("Unity Call Android CloudPostLoadFile");

            // Like the other two cloud calls, this forwards strParam unchecked. CLOUDREMOVEFILE
            // has an enum value but no wrapper of its own.
            AndroidPlugin("Android_CloudPostLoadFile", strParam);
        }

        /// <summary>
        /// Values are fixed explicitly from 0 to 35, so reordering the members leaves each number
        /// unchanged. RESTORE is 5 and CHECKHUAWEIBILLING is 6, though GetFunction lists them the
        /// other way round.
        /// </summary>
        public enum SDKTYPE
        {
            PLATFORMTYPE = 0,
            LANGUAGETYPE = 1,
            PERMISSIONSALLOW = 2,
            BILLINGPRICE = 3,
            BILLING = 4,
            RESTORE = 5,
            CHECKHUAWEIBILLING = 6,
            CONVERT = 7,
            PROMOTEHT = 8,
            REMOVEPROMOTEHT = 9,
            CHECKINTERSTITIALADSREADY = 10,
            INTERSTITIALADS = 11,
            BANNERADS = 12,
            CLOSEBANNERADS = 13,
            NATIVEADS = 14,
            NATIVECLOSEADS = 15,
            CHECKVIDEOADSISREADY = 16,
            PLAYVIDEOADS = 17,
            DEBUGGINGADS = 18,
            EVENT = 19,
            EXITAPP = 20,
            LOGIN = 21,
            LOGINOUT = 22,
            GAMEPAUSE = 23,
            SHOWACHIEVEMENT = 24,
            INCREMENTUNLOCKACHIEVEMENT = 25,
            UNLOCKACHIEVEMENT = 26,
            SHOWLEADERBOAEDS = 27,
            LEADERBOAEDSSCORE = 28,
            GETFRIEND = 29,
            ADDFRIEND = 30,
            REVIEWS = 31,
            CLOUDCHECKFILE = 32,
            CLOUDPOSTSAVEFILE = 33,
            CLOUDPOSTLOADFILE = 34,
            CLOUDREMOVEFILE = 35,


        }

    }
}
