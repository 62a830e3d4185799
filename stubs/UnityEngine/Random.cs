// Stand-in for Unity's Random (UnityEngine.Random).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) => s_Rng = new System.Random(seed);

        // Max is exclusive for ints; min is returned when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive > maxExclusive) return maxExclusive + 1 + s_Rng.Next(minInclusive - maxExclusive);
            return s_Rng.Next(minInclusive, maxExclusive);
        }

        // Both ends are inclusive for floats.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * value;

        public static float value => (float)(s_Rng.Next(0, 16777217) / 16777216.0);
    }
}
