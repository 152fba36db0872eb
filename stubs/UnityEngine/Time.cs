// Stand-in for UnityEngine.Time: a fixed frame step in game time (Player.FrameTime), never the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, fixedNow;
        internal static int fixedStep;
        internal static bool inFixed;
        static float scale = 1f, frameDelta;

        public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta * scale; } }
        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float unscaledTime { get { return (float)unscaledNow; } }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Fixed at one third of a second with no setter, while in Unity this limit can be set.
        /// </summary>
        public static float maximumDeltaTime { get { return 1f / 3f; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            frameDelta = dt;
            now += dt * scale;
            unscaledNow += dt;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = 0;
            fixedStep = frameCount = 0;
            inFixed = false;
            scale = 1f;
            frameDelta = 0f;
            fixedDeltaTime = 0.02f;
        }
    }
}
