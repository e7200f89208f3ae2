// Stand-in for Unity's Random: int Range excludes max, float Range includes it. The host may seed
// it. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Random
    {
        internal static System.Random source = new System.Random(1);

        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }
    }
}
