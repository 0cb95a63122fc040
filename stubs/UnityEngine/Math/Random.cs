// Stand-in for the Unity engine (UnityEngine.Random): Range (int max excluded, float max included), value.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static float value { get { return generator.Next(0, 16777217) / 16777216f; } }
    }
}
