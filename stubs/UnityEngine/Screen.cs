// Stands in for UnityEngine.Screen (with ScreenOrientation, SleepTimeout): the screen size, set by the host, and orientation settings.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Writable fields here; in Unity width and height are read-only.
        /// </summary>
        public static int width = 960;
        public static int height = 640;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait;
        public static bool autorotateToPortraitUpsideDown;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        internal static void ResetState()
        {
            width = 960;
            height = 640;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToPortrait = false;
            autorotateToPortraitUpsideDown = false;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
