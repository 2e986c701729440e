// Stand-in for UnityEngine's Random: a seeded random source (int Range excludes max, float Range includes it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();

		public static void InitState(int seed) { source = new System.Random(seed); }

		/// <summary>
		/// Comes from NextDouble, so it lies in [0, 1) apart from rounding to float, whereas
		/// Unity's value includes 1.
		/// </summary>
		public static float value { get { return (float)source.NextDouble(); } }

		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : source.Next(minInclusive, maxExclusive);
		}

		public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
