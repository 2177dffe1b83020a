// Stand-in for the Unity engine: Random (one seeded System.Random; InitState seeds it for tests; Range throws in a
// script's constructor or field initializer, as the engine's does).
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
            NotInConstructor("RandomRangeInt");
            return max <= min ? min : s_Random.Next(min, max);
        }

        // Both ends are included.
        public static float Range(float min, float max)
        {
            NotInConstructor("Range");
            const int steps = 1 << 24;
            float t = s_Random.Next(steps + 1) / (float)steps;
            return min + (max - min) * t;
        }

        private static void NotInConstructor(string name)
        {
            if (Object.s_Constructing)
            {
                throw new UnityException(name + " is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.");
            }
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
