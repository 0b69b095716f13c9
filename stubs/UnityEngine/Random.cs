// Stand-in for UnityEngine.Random (engine not available here): one reseedable System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Rnd = new System.Random(s_Seed);

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rnd = new System.Random(value); } }

		// [0, 1], both ends inclusive.
		public static float value { get { return s_Rnd.Next(0, 16777217) / 16777216f; } }

		// max exclusive; min when max == min.
		public static int Range(int min, int max)
		{
			if (max > min) return min + s_Rnd.Next(max - min);
			if (max < min) return max + 1 + s_Rnd.Next(min - max);
			return min;
		}

		// min and max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
