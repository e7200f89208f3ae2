// Stand-in for Unity's Time: game time scaled by timeScale. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Takes any value here; Unity refuses a timeScale below zero.
        /// </summary>
        public static float timeScale = 1;

        public static float time { get; private set; }

        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        public static int frameCount { get; internal set; }

        private static float levelLoadTime;

        internal static void Advance(float seconds)
        {
            time += seconds;
        }

        internal static void LevelLoaded()
        {
            levelLoadTime = time;
        }

        internal static void Reset()
        {
            time = 0;
            levelLoadTime = 0;
            deltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }
}
