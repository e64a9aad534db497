// Stand-in for the Unity engine's UnityEngine.Time: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A controllable clock advanced by Host.Frame (never the wall clock).</summary>
    public static class Time
    {
        internal static double s_time;
        internal static double s_unscaledTime;
        private static double s_fixedTime;
        private static float s_deltaTime;
        private static float s_fixedDeltaTime = 0.02f;
        private static float s_timeScale = 1f;
        private static int s_frameCount;
        private static bool s_inFixedStep;

        /// <summary>Scaled time; inside FixedUpdate it is the fixed time.</summary>
        public static float time => (float)(s_inFixedStep ? s_fixedTime : s_time);

        public static float deltaTime => s_inFixedStep ? s_fixedDeltaTime : s_deltaTime;

        public static float unscaledTime => (float)s_unscaledTime;

        public static float realtimeSinceStartup => (float)s_unscaledTime;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        public static int frameCount => s_frameCount;

        public static int renderedFrameCount => s_frameCount;

        internal static void Reset()
        {
            s_time = 0;
            s_unscaledTime = 0;
            s_fixedTime = 0;
            s_deltaTime = 0f;
            s_fixedDeltaTime = 0.02f;
            s_timeScale = 1f;
            s_frameCount = 0;
            s_inFixedStep = false;
        }

        internal static void BeginFrame(float unscaledDeltaTime)
        {
            s_frameCount++;
            s_deltaTime = unscaledDeltaTime * s_timeScale;
            s_unscaledTime += unscaledDeltaTime;
            s_time += s_deltaTime;
        }

        /// <summary>Starts the next fixed step if the fixed clock is behind the frame clock.</summary>
        internal static bool BeginFixedStep()
        {
            if (s_fixedDeltaTime <= 0f || s_fixedTime + s_fixedDeltaTime > s_time + 1e-7)
            {
                return false;
            }
            s_fixedTime += s_fixedDeltaTime;
            s_inFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            s_inFixedStep = false;
        }
    }
}
