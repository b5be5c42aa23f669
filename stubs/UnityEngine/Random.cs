// Stand-in for Unity's Random: a shared System.Random behind Unity's static calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        // Starts the sequence again from a seed, as Unity's Random.seed does.
        public static int seed
        {
            set { rng = new System.Random(value); }
        }

        // Integer range: the maximum is excluded; equal bounds give min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return rng.Next(min, max);
            }
            if (min == max)
            {
                return min;
            }
            return max + 1 + rng.Next(min - max);
        }

        // Float range: both bounds are included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static float value
        {
            get { return rng.Next(0, 16777217) / 16777216f; }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = rng.NextDouble() * 2.0 * System.Math.PI;
                double radius = System.Math.Sqrt(rng.NextDouble());
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }
    }
}
