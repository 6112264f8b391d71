// Stand-in for UnityEngine (engine core): Time — clocks advanced by EngineHost.Frame.
namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;
        internal static float fixedStepDelta = -1f;

        public static float deltaTime { get { return fixedStepDelta >= 0f ? fixedStepDelta : frameDelta; } }
        internal static float frameDelta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Set by the host here; Unity reads it from the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal static void Reset()
        {
            scale = 1f;
            fixedStepDelta = -1f;
            frameDelta = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            fixedDeltaTime = 0.02f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }
}
