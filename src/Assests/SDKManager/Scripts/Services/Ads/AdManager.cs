/*
 * Decides when ads can be shown and passes ad results back to game code. InitAdsAvailability must
 * be called first: it sets the polling intervals from game settings and starts two coroutines.
 * While an ad type is not ready, its coroutine keeps asking the helper to check readiness. Helper
 * readiness events set the availability flags, and each loop stops once its flag is true. Finish
 * events clear the flags, restart polling, and split the "status|tag" payload. They then raise the
 * public events with the tag, or with null when the status is not a success. Debug buttons drawn
 * in OnGUI change the saved level and add coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assests.SDKManager.Scripts.GameConfig;
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.Analytics;
using Core.XP;
using DrawItServerObject;
using Evrario;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.Ads
{
    //广告管理器的job是让广告在适当的时间出现，并在适当的时间引导向用户反馈。
    public class AdManager : MonoSingleton<AdManager>
    {
        #region Variable Settings

        // Whether Ad is available
        private bool VideoIsAvailable = false;

        /// <summary>
        /// Set only by the helper's interstitial-ready event. Cleared whenever either ad type
        /// finishes.
        /// </summary>
        private bool InterstitialAdAvailable;
        /// <summary>
        /// Intervals in seconds between readiness checks, read from game settings in
        /// InitAdsAvailability. They stay 0 until that method runs.
        /// </summary>
        private float RewardVideoTime;
        private float InterstitialTime;

        #endregion

        #region

        /// <summary>
        /// 激活激励视频成功之后，可以在此事件中获得了广告观看完成之后的回调
        /// 我们可以在这个回调中给玩家相应的奖励
        /// </summary>
        public static event Action<string> AdRewardVideoFinished;
        /// <summary>
        /// 激活插屏广告成功之后，可以在此事件中获得了广告观看完成之后的回调
        /// </summary>
        public static event Action<string> InstertitalFinished;

        /// <summary>
        /// 横幅广告被点击之后，可以在此事件中获得点击的回调
        /// </summary>
        public static event Action<string> AdBannerClickFinished;

        #endregion

        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// 初始化所有关于广告可用性轮寻机制 需要在开始的时候调用
        /// </summary>
        public void InitAdsAvailability()
        {
            DrawItGameSettings drawItGameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
            RewardVideoTime = drawItGameSettings.adsSettings.RewardVideoTime;
            InterstitialTime = drawItGameSettings.adsSettings.InterstitialAdsTime;
            // In TapTap mode the interstitial poller uses the TapTap interval instead.
            if (SDKManagerSetting.Instance.enableTapTapMode)
                InterstitialTime = drawItGameSettings.adsSettings.TapTapInterstitialAdsTime;
            // The two coroutines run independently, so a rewarded video and an interstitial can
            // become ready at different times.
            StartCoroutine(CheckRewardedVideoAvailability());
            StartCoroutine(CheckIntertitialAvailability());
        }

        private void OnGUI()
        {
            // The debug buttons are drawn only while Logger.bDebug is true.
            if (Logger.bDebug)
            {
                GUIStyle guiStyle = new GUIStyle(GUI.skin.button);
                guiStyle.fontSize = 20;
                if (GUI.Button(new Rect(200, 80, 150, 40), "AdsDebug", guiStyle))
                {
                    UnityHelperFunc.Unity_DebuggingAds();
                }

                if (GUI.Button(new Rect(200, 150, 150, 40), "Uplevel", guiStyle))
                {
                    int level = Core.Utils.SaveDataManager.GetInt("level", 1);
                    // A level below 4 jumps straight to 4; otherwise it goes up by one. A missing
                    // key reads as 1, so it becomes 4, and 4 then becomes 5.
                    if (level < 4)
                    {
                        level = 4;
                    }
                    else
                    {
                        level = level + 1;
                    }

                    Core.Utils.SaveDataManager.SetInt("level", level);
                }

                if (GUI.Button(new Rect(200, 200, 150, 40), "AddCoin", guiStyle))
                {
                    // Adds 500 to the "coin" balance, with "results_coins" as the source label.
                    Core.Utils.MonoSingleton<MutationHistoryManager>.Instance.DoBankTransaction(
                        "coin",
                        500, "results_coins");
                }
            }
        }

        #region AdMob || Admx Unity

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means a disabled or destroyed manager
        /// stops receiving the helper's static events.
        /// </summary>
        private void OnEnable()
        {
            UnityHelper.AdIntertialAdReady += AdInterstitialAdReady;
            UnityHelper.AdRewardedVideoAdReady += AdRewardedVideoAdReady;
            UnityHelper.AdFinished += RewardedVideoFinished;
            UnityHelper.IntertialFinished += IntertialFinished;
            UnityHelper.AdBannerClick += AdBannerClick;
        }

        private void OnDisable()
        {
            UnityHelper.AdIntertialAdReady -= AdInterstitialAdReady;
            UnityHelper.AdRewardedVideoAdReady -= AdRewardedVideoAdReady;
            UnityHelper.AdFinished -= RewardedVideoFinished;
            UnityHelper.IntertialFinished -= IntertialFinished;
            UnityHelper.AdBannerClick -= AdBannerClick;
        }

        /// <summary>
        /// 检查视频广告是否可用
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckRewardedVideoAvailability()
        {
            while (!VideoIsAvailable)
            {
                // The loop waits before it checks, so the first check happens one full interval
                // after start. Real-time waiting keeps the interval independent of Time.timeScale.
                yield return new WaitForSecondsRealtime(RewardVideoTime);
                // With no network the check is skipped, but the loop keeps running and tries again
                // after the next interval.
                if (UnityHelperFunc.CheckNetworks)
                {
                    Logger.LogError("开始检测视频是否加载成功 =" + RewardVideoTime);
                    UnityHelperFunc.Unity_CheckVideoIsReadyAds();
                }
            }
        }

        /// <summary>
        /// 检查插屏广告是否可用
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckIntertitialAvailability()
        {
            while (!InterstitialAdAvailable)
            {
                yield return new WaitForSecondsRealtime(InterstitialTime);
                if (UnityHelperFunc.CheckNetworks)
                {
                    Logger.LogError("开始检测视频是否加载成功 =" + InterstitialTime);
                    UnityHelperFunc.Unity_CheckInterstitialReadyAds();
                }
            }
        }

        /// <summary>
        /// 激活视频广告是否准备好
        /// </summary>
        public bool IsRewardVideoAdReady
        {
            // Reflects only the last readiness event and reads false until the helper reports
            // success.
            get { return VideoIsAvailable; }
        }

        /// <summary>
        /// 插屏广告是否准备好
        /// </summary>
        public bool IsInterstitialAdReady
        {
            get { return InterstitialAdAvailable; }
        }

        public void ShowBannerAd()
        {
            UnityHelperFunc.Unity_BannerAds();
        }

        public void CloseBannerAd()
        {
            UnityHelperFunc.Unity_CloseBannerAds();
        }

        public void ShowNativeAD()
        {
            UnityHelperFunc.Unity_NativeAds();
        }

        public void CloseNativeAd()
        {
            UnityHelperFunc.Unity_NativeCloseAds();
        }

        /// <summary>
        /// 激活插屏广告
        /// </summary>
        public void ShowInterstitialAd(string adTag)
        {
            Dictionary<string, string> prop = new Dictionary<string, string>();
            // The analytics event carries the current XP level and is sent before the ad is
            // requested, so it is recorded even if no ad appears.
            prop.Add("Levels", Core.Utils.MonoSingleton<XPManager>.Instance.GetLevel().ToString());
            MonoSingleton<AnalyticsManager>.Instance.UpLoadTDEvent("Interstitial_ads", prop);
            UnityHelperFunc.Unity_InterstitialAds(adTag);
        }

        /// <summary>
        /// 激活视频广告
        /// </summary>
        public void ShowRewardedAd(string adTag)
        {
            // All game audio is muted while the rewarded video plays. RewardedVideoFinished sets
            // the volume back to 1.
            AudioListener.volume = 0;
            UnityHelperFunc.Unity_PlayVideoAds(adTag);
        }

        /// <summary>
        /// 横幅广告被点击
        /// </summary>
        /// <param name="isClick"></param>
        private void AdBannerClick(string isClick)
        {
            // The helper's string is forwarded unchanged to subscribers.
            AdBannerClickFinished?.Invoke(isClick);
        }

        /// <summary>
        /// 激活视频广告准备好了
        /// </summary>
        /// <param name="isReady"></param>
        private void AdRewardedVideoAdReady(string isReady)
        {
            // Any value other than GameGlobalConfig.isSucc sets the flag false. Setting it false
            // here does not restart a polling loop that has already ended; only the finish
            // handlers start new loops.
            VideoIsAvailable = isReady.Equals(GameGlobalConfig.isSucc);
        }

        /// <summary>
        /// 激活广告观看完成
        /// </summary>
        /// <param name="isSuccess"></param>
        private void RewardedVideoFinished(string isSuccess)
        {
            AudioListener.volume = 1;
            // Both flags are cleared and both pollers restarted. Neither ad type reports ready
            // again until a fresh readiness event arrives.
            VideoIsAvailable = false;
            InterstitialAdAvailable = false;
            StartCoroutine(CheckRewardedVideoAvailability());
            StartCoroutine(CheckIntertitialAvailability());
            // The payload must hold a '|'; without one, result[1] throws IndexOutOfRangeException.
            // For "S|shop", where S equals GameGlobalConfig.isSucc, subscribers get "shop". Any
            // other status gives them null, which means no reward.
            string[] result = isSuccess.Split('|');
            string isAdShow = result[0];
            string adTag = result[1];
            if (isAdShow.Equals(GameGlobalConfig.isSucc))
            {
                AdRewardVideoFinished?.Invoke(adTag);
            }
            else
            {
                AdRewardVideoFinished?.Invoke(null);
            }
        }

        /// <summary>
        /// 插屏广告是否准备好
        /// </summary>
        /// <param name="isReady"></param>
        private void AdInterstitialAdReady(string isReady)
        {
            InterstitialAdAvailable = isReady.Equals(GameGlobalConfig.isSucc);
        }

        /// <summary>
        /// 插屏广告观看完成
        /// </summary>
        /// <param name="isSuccess"></param>
        private void IntertialFinished(string isSuccess)
        {
            // The volume is set back to 1 here as well, even though showing an interstitial does
            // not mute audio.
            AudioListener.volume = 1;
            // Only the interstitial flag is cleared, so rewarded-video readiness is kept.
            InterstitialAdAvailable = false;
            StartCoroutine(CheckIntertitialAvailability());
            string[] result = isSuccess.Split('|');
            string isAdShow = result[0];
            string adTag = result[1];
            if (isAdShow.Equals(GameGlobalConfig.isSucc))
            {
                InstertitalFinished?.Invoke(adTag);
            }
            else
            {
                InstertitalFinished?.Invoke(null);
            }
        }

        #endregion
    }
}
