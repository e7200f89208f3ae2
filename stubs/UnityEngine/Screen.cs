// Stand-in for Unity's Screen: the size the host sets. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 800;

        public static int height = 480;

        public static bool lockCursor;

        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }
}
