// Stand-in for the Unity engine (UnityEngine): Random, a plain replacement over System.Random (repeatable after setting seed) so the game's scripts run here.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed = Environment.TickCount;
		static System.Random s_Generator = new System.Random(s_Seed);

		// Setting the seed restarts the sequence, so the same seed gives the same numbers.
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Generator = new System.Random(value);
			}
		}

		// A number in 0..1, both ends included.
		public static float value
		{
			get { return s_Generator.Next(0x1000001) / (float)0x1000000; }
		}

		// A float in min..max, both ends included.
		public static float Range(float min, float max)
		{
			var t = value;
			return t >= 1f ? max : min + (max - min) * t;
		}

		// An int in min..max-1 (max excluded); min when they are equal; when min > max, in max+1..min.
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return (int)(min + (long)(s_Generator.NextDouble() * ((long)max - min)));
			return (int)(min - (long)(s_Generator.NextDouble() * ((long)min - max)));
		}

		// A point on the sphere of radius 1, evenly spread.
		public static Vector3 onUnitSphere
		{
			get
			{
				var z = s_Generator.NextDouble() * 2.0 - 1.0;
				var angle = s_Generator.NextDouble() * 2.0 * Math.PI;
				var r = Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)), (float)z);
			}
		}

		// A point inside the ball of radius 1, evenly spread.
		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)Math.Pow(s_Generator.NextDouble(), 1.0 / 3.0); }
		}
	}
}
