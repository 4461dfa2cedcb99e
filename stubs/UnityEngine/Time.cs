// Stand-in for UnityEngine.Time: each frame the host runs lasts EngineHost.FrameStep seconds,
// scaled by timeScale; unscaled time counts the same frames without the scale.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = EngineHost.FrameStep;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameStep;
            deltaTime = EngineHost.FrameStep * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            fixedDeltaTime = EngineHost.FrameStep;
        }
    }
}
