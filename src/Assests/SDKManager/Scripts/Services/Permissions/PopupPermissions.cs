/*
 * Asks Android for write-external-storage and read-phone-state permissions and reports the outcome
 * through UnityHelperFunc.Unity_PermissionsAllow. RequestPermissions takes one of three paths. If
 * both permissions are already granted it reports "2" at once. If CheckSrorage and CheckReadPhone
 * both say the permission is blocked, it opens the app settings screen. Otherwise it requests both
 * and reports from the callback. The checks combine request history from
 * GameDataManager.Permissions with live state from PermissionsManager.
 */
using Assests.SDKManager.Scripts.Services.Extentions;
using Assests.SDKManager.Scripts.Services.GameData;
using System;
using UnityEngine;

namespace Assests.SDKManager.Scripts.Services.Permissions
{
    public class PopupPermissions : MonoSingleton<PopupPermissions>
    {
        private static Action<bool> permissionResultCallback;
        public PopupPermissions() { }
        /// <summary>
        /// 开始请求Android系统的权限
        /// </summary>
        public void RequestPermissions()
        {
            if (PermissionsManager.IsPermissionGranted(AndroidPermission.WRITE_EXTERNAL_STORAGE) && PermissionsManager.IsPermissionGranted(AndroidPermission.READ_PHONE_STATE)
              )
            {
                UnityHelperFunc.Unity_PermissionsAllow("2");

            }
            else
            {
                // Settings open only when both checks hold. If only one permission is blocked, for
                // example storage granted but phone state refused, CheckSrorage returns false
                // because storage is granted, so the dialog path runs again.
                if (CheckSrorage() && CheckReadPhone())
                {
                    PermissionsManager.ShowAppSettings();
                }
                else
                {
                    AndroidPermission[] permissionsToGrant = new AndroidPermission[] { AndroidPermission.WRITE_EXTERNAL_STORAGE, AndroidPermission.READ_PHONE_STATE };
                    PermissionsManager.GrantPermissions(permissionsToGrant, result =>
                    {
                        Debug.LogError("====== CheckPermissions " + result);
                        // True reports "2", the same value as the already-granted path; false
                        // reports "1".
                        if (result)
                        {
                            UnityHelperFunc.Unity_PermissionsAllow("2");
                        }
                        else
                        {
                            UnityHelperFunc.Unity_PermissionsAllow("1");
                        }
                    });
                }

            }
        }

        /// <summary>
        /// True only when a request was recorded earlier, the permission is still not granted, and
        /// no explanation is to be shown. A never-requested permission gives false, so a first
        /// attempt goes to the dialog.
        /// </summary>
        public bool CheckSrorage()
        {
            if (GameDataManager.Permissions.WasPermissionRequested(AndroidPermission.WRITE_EXTERNAL_STORAGE)
                && !PermissionsManager.IsPermissionGranted(AndroidPermission.WRITE_EXTERNAL_STORAGE)
                    && !PermissionsManager.ShouldShowPermissionsExplanation(AndroidPermission.WRITE_EXTERNAL_STORAGE)
                  )
            {
                return true;
            }
            return false;
        }

        public bool CheckReadPhone()
        {
            if (GameDataManager.Permissions.WasPermissionRequested(AndroidPermission.READ_PHONE_STATE)
                && !PermissionsManager.IsPermissionGranted(AndroidPermission.READ_PHONE_STATE)
                    && !PermissionsManager.ShouldShowPermissionsExplanation(AndroidPermission.READ_PHONE_STATE)
                   )
            {
                return true;
            }
            return false;
        }
    }
}
