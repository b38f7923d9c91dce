// Stand-in for the Unity engine: Random, seeded the same at start and on EngineHost.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random(0);

        /// <summary>A float in [minInclusive, maxInclusive].</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float)_random.NextDouble();
        }

        /// <summary>An int in [minInclusive, maxExclusive); minInclusive when the range is empty.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? _random.Next(minInclusive, maxExclusive) : minInclusive;
        }

        internal static void Reset()
        {
            _random = new System.Random(0);
        }
    }
}
