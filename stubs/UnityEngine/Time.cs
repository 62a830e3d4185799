// Stand-in for Unity's Time; advanced by EngineHost.Step with the host's delta time.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_FixedTime;
        internal static float s_Delta;
        internal static bool s_InFixed;
        static float s_Scale = 1f;

        public static float time => (float)(s_InFixed ? s_FixedTime : s_Time);
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledTime => (float)s_Unscaled;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        public static float timeScale { get => s_Scale; set => s_Scale = value < 0f ? 0f : value; }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_FixedTime = 0;
            s_Delta = 0f;
            s_InFixed = false;
            s_Scale = 1f;
            frameCount = 0;
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            // Unity caps deltaTime at maximumDeltaTime; here the host's step is only scaled, never
            // capped.
            s_Delta = dt * s_Scale;
            s_Unscaled += dt;
            s_Time += s_Delta;
        }
    }
}
