/*
 * Turns each native request into a one-line static call that passes an SDKTYPE and an optional
 * string to SDKFactory.Instance().GetFunction. The one check done locally is network reachability.
 */
using UnityEngine;
using SDKTYPE = Assests.SDKManager.Scripts.Services.SDKFactory.SDKTYPE;

namespace Assests.SDKManager.Scripts.Services
{
    /// <summary>
    /// Game-side calls into the native helper, each routed through SDKFactory.
    /// </summary>
    public static class UnityHelperFunc
    {
        /// <summary>
        /// True unless the device reports no network at all.
        /// </summary>
        public static bool CheckNetworks
        {
            // Wi-Fi and carrier data both count as connected; this only reads device reachability
            // and does not test that any server answers.
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// param defaults to null, so the parameterless Unity_ methods send null to GetFunction.
        /// </summary>
        private static void Call(SDKTYPE type, string param = null)
        {
            SDKFactory.Instance().GetFunction(type, param);
        }

        /// <summary>
        /// "2" reports the permissions granted, "1" refused.
        /// </summary>
        public static void Unity_PermissionsAllow(string allowed) { Call(SDKTYPE.PERMISSIONSALLOW, allowed); }
        public static void Unity_BillingPrice() { Call(SDKTYPE.BILLINGPRICE); }
        /// <summary>
        /// storeId is passed through as the SDK parameter string unchanged.
        /// </summary>
        public static void Unity_Billing(string storeId) { Call(SDKTYPE.BILLING, storeId); }
        public static void Unity_CheckHuaWeiPay() { Call(SDKTYPE.CHECKHUAWEIBILLING); }
        public static void Unity_Restore() { Call(SDKTYPE.RESTORE); }
        public static void Unity_CheckInterstitialReadyAds() { Call(SDKTYPE.CHECKINTERSTITIALADSREADY); }
        /// <summary>
        /// adTag is forwarded as the request parameter; the same pattern holds for
        /// Unity_PlayVideoAds.
        /// </summary>
        public static void Unity_InterstitialAds(string adTag) { Call(SDKTYPE.INTERSTITIALADS, adTag); }
        public static void Unity_BannerAds() { Call(SDKTYPE.BANNERADS); }
        public static void Unity_CloseBannerAds() { Call(SDKTYPE.CLOSEBANNERADS); }
        public static void Unity_NativeAds() { Call(SDKTYPE.NATIVEADS); }
        public static void Unity_NativeCloseAds() { Call(SDKTYPE.NATIVECLOSEADS); }
        public static void Unity_CheckVideoIsReadyAds() { Call(SDKTYPE.CHECKVIDEOADSISREADY); }
        public static void Unity_PlayVideoAds(string adTag) { Call(SDKTYPE.PLAYVIDEOADS, adTag); }
        public static void Unity_DebuggingAds() { Call(SDKTYPE.DEBUGGINGADS); }
    }
}
