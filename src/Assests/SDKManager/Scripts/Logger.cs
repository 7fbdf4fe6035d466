using UnityEngine;

namespace Assests.SDKManager.Scripts
{
    /// <summary>
    /// SDK log lines: printed only while bDebug is set (it also shows the ads debug buttons).
    /// </summary>
    public static class Logger
    {
        public static bool bDebug;

        public static void LogError(string message)
        {
            if (bDebug)
            {
                Debug.LogError(message);
            }
        }

        public static void LogWarning(string message)
        {
            if (bDebug)
            {
                Debug.LogWarning(message);
            }
        }
    }
}
