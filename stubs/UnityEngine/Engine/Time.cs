// Stand-in for the Unity engine (host): game time, advanced by Engine.Frame in fixed steps.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        static double s_Unscaled;
        static float s_TimeScale = 1f;

        public static float time { get { return (float)s_Time; } }
        public static float fixedTime { get { return (float)s_Time; } }
        public static float deltaTime { get { return Engine.FrameStep * s_TimeScale; } }
        /// <summary>Unscaled time of the frames run so far (the player runs them in real time).</summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            s_Time += step * s_TimeScale;
            s_Unscaled += step;
            frameCount++;
        }

        internal static void Reset()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_TimeScale = 1f;
            frameCount = 0;
        }
    }
}
