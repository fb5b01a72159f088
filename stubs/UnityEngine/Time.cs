// Stand-in for the engine's UnityEngine.Time: advanced by the loop in fixed steps, so runs repeat.
namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; internal set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = Engine.FrameStep;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Changes only when set from within this assembly; Unity's value reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }

        internal static void Reset()
        {
            time = 0f;
            frameDelta = 0f;
            inFixedStep = false;
            unscaledDeltaTime = 0f;
            fixedDeltaTime = Engine.FrameStep;
            timeScale = 1f;
            frameCount = 0;
            realtimeSinceStartup = 0f;
        }
    }
}
