// Stand-in for UnityEngine's Random (see README.md): the members the game's scripts use, behaving as Unity's, seedable so runs repeat exactly.
using System;

namespace UnityEngine
{
	// One System.Random serves every call; setting the seed (or InitState) replaces it, so the same seed
	// gives the same sequence. It starts from seed 0, so two runs of the game draw the same numbers.
	public static class Random
	{
		private static int s_Seed = 0;
		private static System.Random s_Random = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Random = new System.Random(seed);
		}

		// A number in [0, 1], both ends included.
		public static float value
		{
			get { return s_Random.Next(0, 16777217) / 16777216f; }
		}

		// A number in [minInclusive, maxInclusive].
		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return (float)(minInclusive + ((double)maxInclusive - minInclusive) * t);
		}

		// An int in [minInclusive, maxExclusive); min when the two are equal; in (max, min] when min > max, as Unity.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + s_Random.NextInt64((long)maxExclusive - minInclusive));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - s_Random.NextInt64((long)minInclusive - maxExclusive));
			}
			return minInclusive;
		}
	}
}
