// Stands in for UnityEngine.Time: frame-stepped clocks advanced by EngineHost.
namespace UnityEngine
{
    /// <summary>
    /// Clocks move only by the seconds the host passes, unlike Unity's real elapsed time.
    /// </summary>
    public static class Time
    {
        internal static double s_time, s_realtime;

        public static float timeScale { get; set; } = 1f;
        /// <summary>Scaled seconds of the current frame.</summary>
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)s_realtime;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            s_time += deltaTime;
            s_realtime += seconds;
        }

        internal static void Reset()
        {
            s_time = s_realtime = 0;
            deltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
