/*
 * Forwards game log lines to Debug.Log unconditionally, unlike the SDK Logger's bDebug gate.
 */
using UnityEngine;

namespace Core.Debugging
{
    public static class Debugger
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
