// Stand-in for the engine (UnityEngine): Time. Game time advances by a fixed 1/30 s per frame (times
// timeScale), so runs repeat; "real" time is the unscaled frame time, not the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 30f;

        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixedStep;
        static float s_timeScale = 1f;
        static float s_fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            s_time = 0; s_unscaledTime = 0; s_fixedTime = 0;
            s_deltaTime = 0f; s_unscaledDeltaTime = 0f;
            s_frameCount = 0; s_inFixedStep = false;
            s_timeScale = 1f; s_fixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame()
        {
            s_frameCount++;
            s_unscaledDeltaTime = FrameStep;
            s_deltaTime = FrameStep * s_timeScale;
            s_unscaledTime += FrameStep;
            s_time += s_deltaTime;
        }

        public static float time { get { return s_inFixedStep ? (float)s_fixedTime : (float)s_time; } }
        public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
        public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value > 0.0001f ? value : 0.0001f; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float timeScale
        {
            get { return s_timeScale; }
            set
            {
                // Only negative values are refused; values above 100 are stored here, although the
                // message and Unity reject them.
                if (value < 0f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
                s_timeScale = value;
            }
        }
    }
}
