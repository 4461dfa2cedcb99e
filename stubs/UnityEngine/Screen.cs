// Stand-in for Unity's Screen: a fixed-size window whose resolution and full-screen flag the
// scripts set and read back.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
            // Unity's SetResolution writes no log line; this stub logs each call.
            Debug.Log("Resolution " + width + " x " + height + (fullscreen ? " fullscreen" : " windowed"));
        }
    }
}
