// Stand-in for UnityEngine.Random (Unity 4): a seedable pseudo-random generator; fixed default seed (reset by Engine.Reset) so runs repeat.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		private const int DefaultSeed = 12345;
		private static int s_Seed;
		private static uint s_X, s_Y, s_Z, s_W;

		static Random()
		{
			seed = DefaultSeed;
			Engine.ResetHooks += delegate { seed = DefaultSeed; };
		}

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				unchecked
				{
					s_X = (uint)value;
					s_Y = s_X * 1812433253u + 1u;
					s_Z = s_Y * 1812433253u + 1u;
					s_W = s_Z * 1812433253u + 1u;
				}
				for (int i = 0; i < 8; i++)
					Next();
			}
		}

		private static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y;
			s_Y = s_Z;
			s_Z = s_W;
			s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
			return s_W;
		}

		// In [0, 1], both ends included.
		public static float value
		{
			get { return (Next() & 0x7FFFFFu) / 8388607f; }
		}

		// In [0, 1).
		private static double NextDouble()
		{
			return Next() / 4294967296.0;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			long span = (long)max - min;
			return (int)(min + (long)(NextDouble() * span));
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				double angle = NextDouble() * 2.0 * Math.PI;
				float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = NextDouble() * 2.0 * Math.PI;
				float r = (float)Math.Sqrt(value);
				return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
			}
		}
	}
}
