// Stand-in for the Unity engine: Random (one seeded System.Random; InitState seeds it for tests).
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // max is excluded; when max <= min, min is returned (so Range(0, 0) is 0).
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        // Both ends are included.
        public static float Range(float min, float max)
        {
            const int steps = 1 << 24;
            float t = s_Random.Next(steps + 1) / (float)steps;
            return min + (max - min) * t;
        }
    }
}
