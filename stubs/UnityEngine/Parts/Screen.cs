// Stand-in for UnityEngine.Screen (Unity): the display's size, dpi and orientation; size and dpi are settable here (stand-in only).
namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        static ScreenOrientation requested;

        // A 1920 x 1080 tablet at 96 dpi unless the host or a test sets otherwise.
        public static int width { get; set; }
        public static int height { get; set; }
        public static float dpi { get; set; }

        static Screen() { ResetStandIn(); }

        // Under AutoRotation the orientation follows the screen's shape.
        public static ScreenOrientation orientation
        {
            get
            {
                if (requested != ScreenOrientation.AutoRotation) return requested;
                return width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            }
            set
            {
                requested = value;
                Debug.Log("[screen] orientation " + value);
            }
        }

        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static void ResetStandIn()
        {
            width = 1920; height = 1080; dpi = 96f;
            requested = ScreenOrientation.AutoRotation;
            autorotateToLandscapeLeft = autorotateToLandscapeRight = autorotateToPortrait = autorotateToPortraitUpsideDown = true;
        }
    }
}
