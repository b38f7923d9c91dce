// Stand-in for the Unity engine: Time, advanced by the player loop (EngineHost.Frame) rather than a clock.
namespace UnityEngine
{
    public static class Time
    {
        private static double s_Time;
        private static double s_FixedTime;
        private static double s_Realtime;
        private static float s_DeltaTime;
        private static bool s_InFixedStep;

        /// <summary>The scaled length of this frame; inside the fixed step (FixedUpdate, physics messages) fixedDeltaTime.</summary>
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>The length of this frame, not scaled by timeScale.</summary>
        public static float unscaledDeltaTime { get; private set; }

        /// <summary>Scaled seconds since the start; inside the fixed step the time of that step.</summary>
        public static float time => (float)(s_InFixedStep ? s_FixedTime : s_Time);

        /// <summary>Scales deltaTime, time, the fixed steps and WaitForSeconds; 0 pauses them.</summary>
        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup => (float)s_Realtime;

        public static int frameCount { get; private set; }

        internal static long fixedStepCount { get; private set; }

        internal static void BeginFrame(float unscaledDeltaTime)
        {
            frameCount++;
            s_Realtime += unscaledDeltaTime;
            Time.unscaledDeltaTime = unscaledDeltaTime;
            s_DeltaTime = unscaledDeltaTime * timeScale;
            s_Time += s_DeltaTime;
        }

        /// <summary>Enters the next fixed step when the fixed time lags the frame time by a whole step; false when caught up.</summary>
        internal static bool BeginFixedStep()
        {
            s_InFixedStep = false;
            if (s_FixedTime + fixedDeltaTime > s_Time + 1e-6)
            {
                return false;
            }

            s_FixedTime += fixedDeltaTime;
            fixedStepCount++;
            s_InFixedStep = true;
            return true;
        }

        internal static void Reset()
        {
            s_Time = 0.0;
            s_FixedTime = 0.0;
            s_Realtime = 0.0;
            s_DeltaTime = 0f;
            unscaledDeltaTime = 0f;
            s_InFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            fixedStepCount = 0;
        }
    }
}
