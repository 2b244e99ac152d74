// Stand-in for UnityEngine.Random: the engine's global random generator (System.Random underneath).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        // Stand-in only: makes the sequence repeatable (tests).
        public static void SetSeed(int seed) { rng = new System.Random(seed); }

        // Float range includes both ends; int range excludes max (returns min when max <= min).
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static float value => (float)rng.NextDouble();

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
