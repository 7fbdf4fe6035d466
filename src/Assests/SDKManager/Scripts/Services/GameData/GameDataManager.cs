using Assests.SDKManager.Scripts.Services.Permissions;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.GameData
{
    /// <summary>
    /// SDK-side flags kept in PlayerPrefs (usable before the game's save data exists, e.g. on the splash).
    /// </summary>
    public static class GameDataManager
    {
        /// <summary>
        /// True once ads were removed by a purchase.
        /// </summary>
        public static bool GameNotAds
        {
            get { return PlayerPrefs.GetInt("GameNotAds", 0) == 1; }
            set { PlayerPrefs.SetInt("GameNotAds", value ? 1 : 0); }
        }

        public static readonly PermissionsData Permissions = new PermissionsData();

        /// <summary>
        /// Which permissions were asked for at least once (key "PERMISSION_REQUESTED_" + name).
        /// </summary>
        public class PermissionsData
        {
            public bool WasPermissionRequested(AndroidPermission permission)
            {
                return PlayerPrefs.GetInt("PERMISSION_REQUESTED_" + permission, 0) == 1;
            }

            public void SetPermissionRequested(AndroidPermission permission)
            {
                PlayerPrefs.SetInt("PERMISSION_REQUESTED_" + permission, 1);
            }
        }
    }
}
