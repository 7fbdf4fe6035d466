/*
 * A ScriptableObject holds the global SDK configuration: a publisher index, on/off switches for
 * each service, and per-channel mode flags. Other code reads these flags to pick its behaviour;
 * for example, AdManager reads enableTapTapMode to choose its interstitial polling interval.
 * Instance loads the asset from Resources on first access and caches it. If no asset can be
 * loaded, it falls back to a new in-memory object.
 */
using UnityEngine;

namespace Assests.SDKManager.Scripts
{
    public class SDKManagerSetting : ScriptableObject
    {
        public int selectedPublisherIndex;
        //SDK模式，通过该值切换渠道模式
        
        [HideInInspector] public static string VERSION = "1.0.0";

        #region Three-party SDK switch configuration

        public bool enableUnityHelper;
        public bool enableAdManager;
        public bool enableAnalyticsManager;
        public bool enableSyncDataManager;
        public bool enablePromoteManager;
        public bool enablePushNotifications;
        public bool enableRedeemCodeManager;
        public bool enableSocialNetworksManager;
        public bool enableStoreManager;
        public bool enableHapticFeedbackManager;
        public bool enablePermissionsManager;

        /// <summary>
        /// Channel mode flags. They are plain booleans, so more than one can be true at once. Each
        /// reader decides on its own how to treat them.
        /// </summary>
        public bool enableTapTapMode;
        public bool enableHaweiMode;
        public bool enableNetEaseMode;
        public bool enableTencentMode;
        public bool enableOppoMode;
        public bool enableVivoMode;
        public bool enableBaiduMode;
        public bool enable360Mode;
        public bool enableAoRuanMode;
        public bool enableThreeFoueNineMode;
        public bool enableWuFanMode;
        public bool enableIntouch;
        public bool enableIOSHaptic;
        public bool enableAndroidHaptic;
        public bool enableUnbiasedTime;
        public bool enableAndroidRuntimePermissions;
        public bool enableUnityLogsReporter;

        #endregion

        #region Data access and Unity reflection

        private const string settingsAssetName = "SDKManagerSetting";
        private const string settingsPath = "SDKManager/Resources";
        private const string settingsAssetExtension = ".asset";

        private static SDKManagerSetting instance;

        public static SDKManagerSetting Instance
        {
            get
            {
                // Resources.Load searches every Resources folder for an asset with this name. The
                // `as` cast yields null when the asset is missing or is of another type.
                if (instance == null) instance = Resources.Load(settingsAssetName) as SDKManagerSetting;
                // The fallback object has every flag false and index 0. It is not saved as an
                // asset, but it stays cached, so every later call returns this same object with
                // its defaults.
                if (instance == null) instance = CreateInstance<SDKManagerSetting>();
                return instance;
            }
        }

        #endregion
    }
}
