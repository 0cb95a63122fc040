// Stand-in for the Unity engine (UnityEngine.Time): simulated time; every frame lasts 0.02 s of
// unscaled time and 0.02 * timeScale of game time; fixed steps follow game time, fixedDeltaTime each.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 0.02f;
        internal static double now;
        static double fixedNow;

        public static float time { get { return (float)now; } }

        public static float deltaTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameLength * timeScale;
            now += deltaTime;
        }

        /// <summary>Takes the next fixed step if a whole fixedDeltaTime of game time has passed since the last.</summary>
        internal static bool TakeFixedStep()
        {
            if (fixedNow + fixedDeltaTime > now + 1e-6) return false;
            fixedNow += fixedDeltaTime;
            return true;
        }

        internal static void Reset()
        {
            now = 0;
            fixedNow = 0;
            deltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
