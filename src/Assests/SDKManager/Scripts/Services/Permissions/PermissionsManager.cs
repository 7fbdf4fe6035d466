using System;
using Assests.SDKManager.Scripts.Services.GameData;
using UnityEngine;
using UnityEngine.Android;

namespace Assests.SDKManager.Scripts.Services.Permissions
{
    /// <summary>
    /// The phone's runtime permissions, named "android.permission." + the enum name.
    /// </summary>
    public static class PermissionsManager
    {
        private static string GetName(AndroidPermission permission)
        {
            return "android.permission." + permission;
        }

        public static bool IsPermissionGranted(AndroidPermission permission)
        {
            return Permission.HasUserAuthorizedPermission(GetName(permission));
        }

        /// <summary>
        /// Marks each permission as requested and asks the phone; once every answer is in, the
        /// callback gets true only if all were granted.
        /// </summary>
        public static void GrantPermissions(AndroidPermission[] permissions, Action<bool> callback)
        {
            string[] names = new string[permissions.Length];
            for (int i = 0; i < permissions.Length; i++)
            {
                GameDataManager.Permissions.SetPermissionRequested(permissions[i]);
                names[i] = GetName(permissions[i]);
            }

            int answers = 0;
            bool allGranted = true;
            Action<string, bool> answer = (name, granted) =>
            {
                allGranted &= granted;
                if (++answers == names.Length && callback != null)
                {
                    callback(allGranted);
                }
            };
            var callbacks = new PermissionCallbacks();
            callbacks.PermissionGranted += name => answer(name, true);
            callbacks.PermissionDenied += name => answer(name, false);
            callbacks.PermissionDeniedAndDontAskAgain += name => answer(name, false);
            Permission.RequestUserPermissions(names, callbacks);
        }

        /// <summary>
        /// True when the phone would show why the permission is needed (after a plain refusal).
        /// </summary>
        public static bool ShouldShowPermissionsExplanation(AndroidPermission permission)
        {
            return Permission.ShouldShowRequestPermissionRationale(GetName(permission));
        }

        /// <summary>
        /// Opens this app's page in the phone's settings.
        /// </summary>
        public static void ShowAppSettings()
        {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("startActivity", new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS"));
        }
    }
}
