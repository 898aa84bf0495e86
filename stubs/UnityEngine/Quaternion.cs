// Stand-in for UnityEngine's Quaternion (see README.md): the members the game's scripts and the engine core use, behaving as Unity's.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public const float kEpsilon = 0.000001F;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public void Set(float newX, float newY, float newZ, float newW)
		{
			x = newX;
			y = newY;
			z = newZ;
			w = newW;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0F, 0F, 0F, 1F); }
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x = rotation.x * 2F;
			float y = rotation.y * 2F;
			float z = rotation.z * 2F;
			float xx = rotation.x * x;
			float yy = rotation.y * y;
			float zz = rotation.z * z;
			float xy = rotation.x * y;
			float xz = rotation.x * z;
			float yz = rotation.y * z;
			float wx = rotation.w * x;
			float wy = rotation.w * y;
			float wz = rotation.w * z;

			Vector3 res;
			res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
			res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
			res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
			return res;
		}

		private static bool IsEqualUsingDot(float dot)
		{
			return dot > 1.0f - kEpsilon;
		}

		// Equal when they are (nearly) the same rotation.
		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return IsEqualUsingDot(Dot(lhs, rhs));
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// The angle in degrees between two rotations.
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1.0F);
			return IsEqualUsingDot(dot) ? 0.0f : Mathf.Acos(dot) * 2.0F * Mathf.Rad2Deg;
		}

		// The conjugate, as Unity returns it (the inverse of a unit quaternion).
		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public Quaternion normalized
		{
			get { return Normalize(this); }
		}

		// Rotation of angle degrees around axis.
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < 0.000001F)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half) / mag;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// Rotation of z degrees around the z axis, then x degrees around the x axis, then y degrees around the y axis.
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * (Math.PI / 180.0) * 0.5;
			double hy = y * (Math.PI / 180.0) * 0.5;
			double hz = z * (Math.PI / 180.0) * 0.5;
			double sx = Math.Sin(hx);
			double cx = Math.Cos(hx);
			double sy = Math.Sin(hy);
			double cy = Math.Cos(hy);
			double sz = Math.Sin(hz);
			double cz = Math.Cos(hz);
			// q = qy * qx * qz
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// Euler angles in degrees (z, then x, then y), each in 0..360 as Unity returns them.
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x;
				double qy = y;
				double qz = z;
				double qw = w;
				double sqrNorm = qx * qx + qy * qy + qz * qz + qw * qw;
				if (sqrNorm == 0.0)
				{
					return Vector3.zero;
				}
				double s = 2.0 / sqrNorm;
				// Elements of the rotation matrix R = Ry * Rx * Rz.
				double m00 = 1.0 - s * (qy * qy + qz * qz);
				double m02 = s * (qx * qz + qw * qy);
				double m10 = s * (qx * qy + qw * qz);
				double m11 = 1.0 - s * (qx * qx + qz * qz);
				double m12 = s * (qy * qz - qw * qx);
				double m20 = s * (qx * qz - qw * qy);
				double m22 = 1.0 - s * (qx * qx + qy * qy);
				// cos(x), from the two matrix elements it scales: more precise than Asin near +-90 degrees.
				double cosX = Math.Sqrt(m02 * m02 + m22 * m22);
				double ex = Math.Atan2(-m12, cosX);
				double ey;
				double ez;
				// Below this, x is +-90 degrees but for float rounding of the quaternion: only y - z or y + z is meaningful.
				if (cosX > 1e-5)
				{
					ey = Math.Atan2(m02, m22);
					ez = Math.Atan2(m10, m11);
				}
				else
				{
					// Gimbal lock: put all of y - z or y + z in y, z = 0, as Unity does.
					ey = Math.Atan2(-m20, m00);
					ez = 0.0;
				}
				double toDeg = 180.0 / Math.PI;
				return MakePositive(new Vector3((float)(ex * toDeg), (float)(ey * toDeg), (float)(ez * toDeg)));
			}
			set
			{
				this = Euler(value);
			}
		}

		private static Vector3 MakePositive(Vector3 euler)
		{
			float negativeFlip = -0.0001f * Mathf.Rad2Deg;
			float positiveFlip = 360.0f + negativeFlip;

			if (euler.x < negativeFlip)
			{
				euler.x += 360.0f;
			}
			else if (euler.x > positiveFlip)
			{
				euler.x -= 360.0f;
			}

			if (euler.y < negativeFlip)
			{
				euler.y += 360.0f;
			}
			else if (euler.y > positiveFlip)
			{
				euler.y -= 360.0f;
			}

			if (euler.z < negativeFlip)
			{
				euler.z += 360.0f;
			}
			else if (euler.z > positiveFlip)
			{
				euler.z -= 360.0f;
			}
			return euler;
		}

		// Normalized linear interpolation, along the shorter way, t clamped to 0..1.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			return LerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			Quaternion r;
			if (Dot(a, b) < 0.0F)
			{
				r = new Quaternion(
					a.x + t * (-b.x - a.x),
					a.y + t * (-b.y - a.y),
					a.z + t * (-b.z - a.z),
					a.w + t * (-b.w - a.w));
			}
			else
			{
				r = new Quaternion(
					a.x + t * (b.x - a.x),
					a.y + t * (b.y - a.y),
					a.z + t * (b.z - a.z),
					a.w + t * (b.w - a.w));
			}
			return Normalize(r);
		}

		// Spherical interpolation, along the shorter way, t clamped to 0..1.
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float dot = Dot(a, b);
			Quaternion target = b;
			if (dot < 0.0F)
			{
				dot = -dot;
				target = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			if (dot < 0.95F)
			{
				double angle = Math.Acos(dot);
				double sinInv = 1.0 / Math.Sin(angle);
				float wa = (float)(Math.Sin(angle * (1.0 - t)) * sinInv);
				float wb = (float)(Math.Sin(angle * t) * sinInv);
				return new Quaternion(
					a.x * wa + target.x * wb,
					a.y * wa + target.y * wb,
					a.z * wa + target.z * wb,
					a.w * wa + target.w * wb);
			}
			// Close rotations: a normalized lerp is accurate and avoids dividing by a tiny sine.
			return LerpUnclamped(a, target, t);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
			{
				return false;
			}
			return Equals((Quaternion)other);
		}

		public bool Equals(Quaternion other)
		{
			return x == other.x && y == other.y && z == other.z && w == other.w;
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return ToString("F1");
		}

		public string ToString(string format)
		{
			return "(" + Mathf.FormatComponent(x, format) + ", " + Mathf.FormatComponent(y, format) + ", " + Mathf.FormatComponent(z, format) + ", " + Mathf.FormatComponent(w, format) + ")";
		}
	}
}
