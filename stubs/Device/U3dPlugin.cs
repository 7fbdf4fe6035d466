// Stands in for the native SDK helper (ads, billing, sign-in, platform services): records calls, answers a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.alvara.helper
{
    /// <summary>
    /// One static method per name the game calls through AndroidJavaClass. Every call is recorded; ads and
    /// billing answer at the start of the next frame through GameObject "UnityHelper".SendMessage.
    /// </summary>
    public static class U3dPlugin
    {
        /// <summary>Every call in order: method name and its string argument (null when none).</summary>
        public static readonly List<(string method, string arg)> Calls = new List<(string method, string arg)>();

        private static List<(string receiver, string payload)> m_pending = new List<(string receiver, string payload)>();

        static U3dPlugin() { EngineHost.BeforeUpdate += Deliver; }

        /// <summary>Forgets calls and pending answers.</summary>
        public static void Reset()
        {
            Calls.Clear();
            m_pending.Clear();
        }

        private static void Record(string method, string arg = null, string receiver = null, string payload = null)
        {
            Calls.Add((method, arg));
            if (receiver != null) m_pending.Add((receiver, payload));
        }

        /// <summary>Sends the answers queued before this frame (answers queued while sending wait a frame).</summary>
        private static void Deliver()
        {
            if (m_pending.Count == 0) return;
            var due = m_pending;
            m_pending = new List<(string receiver, string payload)>();
            foreach (var (receiver, payload) in due)
            {
                GameObject helper = GameObject.Find("UnityHelper");
                if (helper != null) helper.SendMessage(receiver, payload);
            }
        }

        #region Ads
        public static void Android_GetVideoAD() => Record("Android_GetVideoAD", null, "OnAdRewardedVideoAdReady", "2");
        public static void Android_PlayVideoAD(string tag) => Record("Android_PlayVideoAD", tag, "OnAdFinished", "2|" + tag);
        public static void Android_CheckInterstitialAd() => Record("Android_CheckInterstitialAd", null, "OnAdIntertialAdReady", "2");
        public static void Android_InterstitialAD(string tag) => Record("Android_InterstitialAD", tag, "OnIntertialFinished", "2|" + tag);
        public static void Android_BannerAD() => Record("Android_BannerAD");
        public static void Android_CloseBannerAD() => Record("Android_CloseBannerAD");
        public static void Android_NativeAd() => Record("Android_NativeAd");
        public static void Android_NativeCloseAd() => Record("Android_NativeCloseAd");
        public static void Android_DebuggingAds() => Record("Android_DebuggingAds");
        public static void Android_ShowRecommend() => Record("Android_ShowRecommend");
        public static void Android_RemoveRecommend() => Record("Android_RemoveRecommend");
        #endregion

        #region Billing
        public static void Android_Billing(string id) =>
            Record("Android_Billing", id, "OnStoreBilling", "1|" + id);
        public static void Android_Restore() => Record("Android_Restore", null, "OnStoreRestore", "1|");
        public static void Android_BillingPrice() => Record("Android_BillingPrice");
        public static void Android_CheckHuaWeiBilling() => Record("Android_CheckHuaWeiBilling");
        public static void Android_ConvertCode(string code) => Record("Android_ConvertCode", code);
        #endregion

        #region Platform
        public static void Android_GetPlatformType() => Record("Android_GetPlatformType");
        public static void Android_PermissionsAllow(string param) => Record("Android_PermissionsAllow", param);
        public static void Android_EventStatistics(string json) => Record("Android_EventStatistics", json);
        public static void Android_ExitApp() => Record("Android_ExitApp");
        public static void Android_GamePause() => Record("Android_GamePause");
        public static void Android_RatrPanel() => Record("Android_RatrPanel");
        #endregion

        #region Sign-in, achievements, leaderboards, friends, cloud files
        public static void Android_Login(string param) => Record("Android_Login", param);
        public static void Android_LoginOut(string param) => Record("Android_LoginOut", param);
        public static void Android_ShowAchievement() => Record("Android_ShowAchievement");
        public static void Android_IncrementAchievement(string param) => Record("Android_IncrementAchievement", param);
        public static void Android_UnLockAchievement(string param) => Record("Android_UnLockAchievement", param);
        public static void Android_ShowLeaderboards(string param) => Record("Android_ShowLeaderboards", param);
        public static void Android_CommitScore(string param) => Record("Android_CommitScore", param);
        public static void Android_GetFriends() => Record("Android_GetFriends");
        public static void Android_AddFriends() => Record("Android_AddFriends");
        public static void Android_CloudCheckFile(string param) => Record("Android_CloudCheckFile", param);
        public static void Android_CloudPostSaveFile(string param) => Record("Android_CloudPostSaveFile", param);
        public static void Android_CloudPostLoadFile(string param) => Record("Android_CloudPostLoadFile", param);
        #endregion
    }
}
