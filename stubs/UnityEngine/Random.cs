// Part of the stand-in for the Unity engine: the engine's random numbers, repeatable through seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		static int lastSeed;

		/// <summary>Setting the seed restarts the sequence, so a run can be repeated.</summary>
		public static int seed
		{
			get { return lastSeed; }
			set
			{
				lastSeed = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>A number in [0, 1).</summary>
		public static float value
		{
			get { return (float)generator.NextDouble(); }
		}

		/// <summary>A number between min and max.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>A whole number from min up to, not including, max (min when max is not above it).</summary>
		public static int Range(int min, int max)
		{
			return max > min ? generator.Next(min, max) : min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
				{
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
