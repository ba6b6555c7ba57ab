// Stands in for the Unity engine: Random (seedable xorshift128 generator with Unity's Range semantics).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int s_Seed;
		static uint s_X, s_Y, s_Z, s_W;

		static Random() { seed = Environment.TickCount ^ Guid.NewGuid().GetHashCode(); }

		/// <summary>Setting the seed restarts the sequence; the same seed gives the same numbers.</summary>
		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_X = (uint)value;
				s_Y = s_X * 1812433253u + 1u;
				s_Z = s_Y * 1812433253u + 1u;
				s_W = s_Z * 1812433253u + 1u;
			}
		}
		public static void InitState(int seed) { Random.seed = seed; }

		static uint Next()
		{
			uint t = s_X ^ (s_X << 11);
			s_X = s_Y; s_Y = s_Z; s_Z = s_W;
			return s_W = s_W ^ (s_W >> 19) ^ t ^ (t >> 8);
		}

		/// <summary>0..1, both ends included.</summary>
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		/// <summary>min..max, both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>min..max-1 (max excluded); min when max equals min.</summary>
		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + (long)(Next() % (uint)((long)max - min)));
			if (min > max) return (int)(min - (long)(Next() % (uint)((long)min - max)));
			return min;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Vector2 insideUnitCircle
		{
			get { float a = Range(0f, Mathf.PI * 2f), r = Mathf.Sqrt(value); return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a)); }
		}
		public static Quaternion rotation { get { return rotationUniform; } }
		public static Quaternion rotationUniform
		{
			get
			{
				float u1 = value, u2 = Range(0f, Mathf.PI * 2f), u3 = Range(0f, Mathf.PI * 2f);
				float a = Mathf.Sqrt(1f - u1), b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
