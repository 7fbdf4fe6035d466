using System.Collections.Generic;
using Assests.SDKManager.Scripts.Services.Extentions;

namespace Assests.SDKManager.Scripts.Services.Analytics
{
    /// <summary>
    /// Sends game events to the native helper's analytics.
    /// </summary>
    public class AnalyticsManager : MonoSingleton<AnalyticsManager>
    {
        /// <summary>
        /// One JSON string {"event": name, "properties": {...}} goes out as SDKTYPE.EVENT.
        /// </summary>
        public void UpLoadTDEvent(string eventName, Dictionary<string, string> properties)
        {
            var payload = new Dictionary<string, object> { { "event", eventName }, { "properties", properties } };
            SDKFactory.Instance().GetFunction(SDKFactory.SDKTYPE.EVENT, MiniJSON.Json.Serialize(payload));
        }
    }
}
