// Stand-in for UnityEngine's AnimationCurve/Keyframe (see README.md): the members the game's scripts use, behaving as Unity's.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = 0;
			m_OutTangent = 0;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time
		{
			get { return m_Time; }
			set { m_Time = value; }
		}

		public float value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		public float inTangent
		{
			get { return m_InTangent; }
			set { m_InTangent = value; }
		}

		public float outTangent
		{
			get { return m_OutTangent; }
			set { m_OutTangent = value; }
		}
	}

	// Keys are kept sorted by time. Evaluate interpolates between the two keys around the time with a cubic
	// Hermite spline using the left key's out tangent and the right key's in tangent (an infinite tangent makes
	// the step constant), and holds the first / last value before the first / after the last key.
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			SetKeys(keys);
		}

		public AnimationCurve()
		{
			m_Keys = new Keyframe[0];
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { SetKeys(value); }
		}

		public int length
		{
			get { return m_Keys.Length; }
		}

		public Keyframe this[int index]
		{
			get
			{
				if (index < 0 || index >= m_Keys.Length)
				{
					throw new IndexOutOfRangeException("Index " + index + " is out of range of '" + m_Keys.Length + "' Length.");
				}
				return m_Keys[index];
			}
		}

		private void SetKeys(Keyframe[] keys)
		{
			if (keys == null)
			{
				m_Keys = new Keyframe[0];
				return;
			}
			m_Keys = (Keyframe[])keys.Clone();
			// Stable insertion sort by time.
			for (int i = 1; i < m_Keys.Length; i++)
			{
				Keyframe key = m_Keys[i];
				int j = i - 1;
				while (j >= 0 && m_Keys[j].time > key.time)
				{
					m_Keys[j + 1] = m_Keys[j];
					j--;
				}
				m_Keys[j + 1] = key;
			}
		}

		// Inserts the key at its place by time; returns its index, or -1 if a key is already at that time.
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < m_Keys.Length && m_Keys[index].time < key.time)
			{
				index++;
			}
			if (index < m_Keys.Length && m_Keys[index].time == key.time)
			{
				return -1;
			}
			Keyframe[] newKeys = new Keyframe[m_Keys.Length + 1];
			Array.Copy(m_Keys, 0, newKeys, 0, index);
			newKeys[index] = key;
			Array.Copy(m_Keys, index, newKeys, index + 1, m_Keys.Length - index);
			m_Keys = newKeys;
			return index;
		}

		// Adds a key with smooth tangents: the slope to its neighbour, or the mean of the slopes to both.
		public int AddKey(float time, float value)
		{
			int index = AddKey(new Keyframe(time, value));
			if (index == -1 || m_Keys.Length < 2)
			{
				return index;
			}
			float slope;
			if (index == 0)
			{
				slope = SafeDiv(m_Keys[1].value - m_Keys[0].value, m_Keys[1].time - m_Keys[0].time);
			}
			else if (index == m_Keys.Length - 1)
			{
				slope = SafeDiv(m_Keys[index].value - m_Keys[index - 1].value, m_Keys[index].time - m_Keys[index - 1].time);
			}
			else
			{
				float m1 = SafeDiv(m_Keys[index].value - m_Keys[index - 1].value, m_Keys[index].time - m_Keys[index - 1].time);
				float m2 = SafeDiv(m_Keys[index + 1].value - m_Keys[index].value, m_Keys[index + 1].time - m_Keys[index].time);
				slope = 0.5F * m1 + 0.5F * m2;
			}
			m_Keys[index].inTangent = slope;
			m_Keys[index].outTangent = slope;
			return index;
		}

		private static float SafeDiv(float y, float x)
		{
			if (Math.Abs(x) > 0.0000001F)
			{
				return y / x;
			}
			return 0;
		}

		public float Evaluate(float time)
		{
			int count = m_Keys.Length;
			if (count == 0)
			{
				return 0;
			}
			if (count == 1 || time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[count - 1].time)
			{
				return m_Keys[count - 1].value;
			}
			int rhsIndex = 1;
			while (rhsIndex < count - 1 && m_Keys[rhsIndex].time < time)
			{
				rhsIndex++;
			}
			Keyframe lhs = m_Keys[rhsIndex - 1];
			Keyframe rhs = m_Keys[rhsIndex];

			float dx = rhs.time - lhs.time;
			float t;
			float m1;
			float m2;
			if (dx != 0.0F)
			{
				t = (time - lhs.time) / dx;
				m1 = lhs.outTangent * dx;
				m2 = rhs.inTangent * dx;
			}
			else
			{
				t = 0.0F;
				m1 = 0;
				m2 = 0;
			}
			if (float.IsInfinity(m1) || float.IsNaN(m1) || float.IsInfinity(m2) || float.IsNaN(m2))
			{
				return lhs.value;
			}
			return HermiteInterpolate(t, lhs.value, m1, m2, rhs.value);
		}

		private static float HermiteInterpolate(float t, float p0, float m0, float m1, float p1)
		{
			float t2 = t * t;
			float t3 = t2 * t;
			float a = 2.0F * t3 - 3.0F * t2 + 1.0F;
			float b = t3 - 2.0F * t2 + t;
			float c = t3 - t2;
			float d = -2.0F * t3 + 3.0F * t2;
			return a * p0 + b * m0 + c * m1 + d * p1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0.0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0.0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0.0f, 0.0f), new Keyframe(timeEnd, valueEnd, 0.0f, 0.0f));
		}
	}
}
