// Stand-in for the Unity engine (host): the screen size (a 720x1280 portrait screen) and settings.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        // The display's own size, which SetResolution does not change.
        public static Resolution currentResolution { get { return new Resolution { width = 720, height = 1280 }; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
