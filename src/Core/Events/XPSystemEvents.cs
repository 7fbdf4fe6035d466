using System;

namespace Core.Events
{
    public static class XPSystemEvents
    {
        /// <summary>
        /// Raised with the XP just given.
        /// </summary>
        public static event Action<int> XPUpdated;

        /// <summary>
        /// Raised when an XP bar has finished filling (goingToResults is false from the bar).
        /// </summary>
        public static event Action<bool> XPBarFinishedFilling;

        public static void SendXPUpdatedEvent(int xp)
        {
            if (XPUpdated != null)
            {
                XPUpdated.Invoke(xp);
            }
        }

        public static void SendXPBarFinishedFillingEvent(bool goingToResults)
        {
            if (XPBarFinishedFilling != null)
            {
                XPBarFinishedFilling.Invoke(goingToResults);
            }
        }
    }
}
