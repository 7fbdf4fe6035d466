// Stands in for the phone's app activity and intents (the Java side of opening system screens).
using System.Collections.Generic;

namespace com.unity3d.player
{
    /// <summary>Holds the running activity.</summary>
    public static class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();
    }
}

namespace android.app
{
    /// <summary>The running app screen; opening another screen is recorded.</summary>
    public class Activity
    {
        /// <summary>Actions of every intent started, in order.</summary>
        public static readonly List<string> StartedActivities = new List<string>();

        public void startActivity(android.content.Intent intent)
        {
            StartedActivities.Add(intent.action);
            UnityEngine.Debug.Log("[phone] opened " + intent.action);
        }
    }
}

namespace android.content
{
    /// <summary>A request to open a system screen.</summary>
    public class Intent
    {
        public string action;

        public Intent(string action) { this.action = action; }
    }
}
