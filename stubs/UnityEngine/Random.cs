// Stand-in for UnityEngine.Random (Unity engine is not here), seeded from Player.Seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng;
		static System.Random Rng { get { return rng ?? (rng = new System.Random(Player.Seed)); } }
		internal static void Reseed() { rng = new System.Random(Player.Seed); }

		// max excluded.
		public static int Range(int min, int max) { return max <= min ? min : min + Rng.Next(max - min); }

		// max included.
		public static float Range(float min, float max)
		{
			double u = Rng.Next() / (double)(int.MaxValue - 1);
			return (float)(min + (max - min) * u);
		}
	}
}
