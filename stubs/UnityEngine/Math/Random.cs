// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        public static void InitState(int seed)
        {
            sRandom = new System.Random(seed);
        }

        // The upper bound is exclusive for ints, as in Unity.
        public static int Range(int min, int max) => min < max ? sRandom.Next(min, max) : min;
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(sRandom.Next(0, 16777217) / 16777216.0);
    }
}
