// Stand-in for the Unity engine: the seedable random number generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        // Max exclusive; equal bounds give min, and reversed bounds give (max, min], as in Unity.
        public static int Range(int min, int max)
        {
            if (min < max)
                return rng.Next(min, max);
            if (min == max)
                return min;
            return max + 1 + rng.Next(min - max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)rng.NextDouble();
        }
    }
}
