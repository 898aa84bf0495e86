// Stand-in for UnityEngine's Mathf (see README.md): the members the game's scripts use, behaving as Unity's.
using System;
using System.Globalization;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI * 2F / 360F;
		public const float Rad2Deg = 1F / Deg2Rad;

		// Unity's Epsilon is the smallest denormal float where denormals are kept (desktop).
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static float Asin(float f)
		{
			return (float)Math.Asin(f);
		}

		public static float Acos(float f)
		{
			return (float)Math.Acos(f);
		}

		public static float Atan(float f)
		{
			return (float)Math.Atan(f);
		}

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static int Abs(int value)
		{
			return Math.Abs(value);
		}

		public static float Min(float a, float b)
		{
			return a < b ? a : b;
		}

		public static float Min(params float[] values)
		{
			int len = values.Length;
			if (len == 0)
			{
				return 0;
			}
			float m = values[0];
			for (int i = 1; i < len; i++)
			{
				if (values[i] < m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static int Min(params int[] values)
		{
			int len = values.Length;
			if (len == 0)
			{
				return 0;
			}
			int m = values[0];
			for (int i = 1; i < len; i++)
			{
				if (values[i] < m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Max(params float[] values)
		{
			int len = values.Length;
			if (len == 0)
			{
				return 0;
			}
			float m = values[0];
			for (int i = 1; i < len; i++)
			{
				if (values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static int Max(params int[] values)
		{
			int len = values.Length;
			if (len == 0)
			{
				return 0;
			}
			int m = values[0];
			for (int i = 1; i < len; i++)
			{
				if (values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}

		public static float Exp(float power)
		{
			return (float)Math.Exp(power);
		}

		public static float Log(float f, float p)
		{
			return (float)Math.Log(f, p);
		}

		public static float Log(float f)
		{
			return (float)Math.Log(f);
		}

		public static float Log10(float f)
		{
			return (float)Math.Log10(f);
		}

		public static float Ceil(float f)
		{
			return (float)Math.Ceiling(f);
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		// Math.Round rounds halves to even, as Unity's Mathf.Round does: Round(2.5f) == 2.
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)Math.Ceiling(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		// 1 for positive numbers and zero, -1 for negative ones.
		public static float Sign(float f)
		{
			return (f >= 0F) ? 1F : -1F;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0F)
			{
				return 0F;
			}
			else if (value > 1F)
			{
				return 1F;
			}
			else
			{
				return value;
			}
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float LerpUnclamped(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat((b - a), 360);
			if (delta > 180)
			{
				delta -= 360;
			}
			return a + delta * Clamp01(t);
		}

		public static float InverseLerp(float a, float b, float value)
		{
			if (a != b)
			{
				return Clamp01((value - a) / (b - a));
			}
			else
			{
				return 0.0f;
			}
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float deltaAngle = DeltaAngle(current, target);
			if (-maxDelta < deltaAngle && deltaAngle < maxDelta)
			{
				return target;
			}
			target = current + deltaAngle;
			return MoveTowards(current, target, maxDelta);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2.0F * t * t * t + 3.0F * t * t;
			return to * t + from * (1F - t);
		}

		public static bool Approximately(float a, float b)
		{
			// Epsilon in this stub is always the smallest denormal float, so the lower bound of
			// the tolerance is 8 times that on every platform, whereas Unity uses 8 times the
			// smallest normal float where denormals are flushed to zero.
			return Abs(b - a) < Max(0.000001f * Max(Abs(a), Abs(b)), Epsilon * 8);
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0.0f, length);
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2F);
			return length - Abs(t - length);
		}

		// Formats a component for the ToString of the value types: invariant culture, and no sign on a value
		// that shows as zero ("0.0", not "-0.0"), as Unity's runtime prints them.
		internal static string FormatComponent(float f, string format)
		{
			string s = f.ToString(format, CultureInfo.InvariantCulture);
			if (s.Length > 1 && s[0] == '-' && !float.IsInfinity(f))
			{
				for (int i = 1; i < s.Length; i++)
				{
					if (s[i] >= '1' && s[i] <= '9')
					{
						return s;
					}
					if (s[i] == 'E' || s[i] == 'e')
					{
						break;
					}
				}
				return s.Substring(1);
			}
			return s;
		}

		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat((target - current), 360.0F);
			if (delta > 180.0F)
			{
				delta -= 360.0F;
			}
			return delta;
		}
	}
}
