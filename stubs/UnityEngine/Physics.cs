// Stand-in for Unity's physics (see README.md): colliders as boxes in the plane of the screen (x, y), trigger messages between overlapping ones
// (OnTriggerEnter/Stay/Exit, to every behaviour of both objects, disabled ones too, as Unity), and Raycast along the view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Trigger messages go to two overlapping colliders on different objects when either one is a
	/// trigger, with no Rigidbody needed on either, unlike Unity, which sends them only when at
	/// least one has a Rigidbody; Step keeps the last step's pairs to choose Enter or Stay and to
	/// send Exit.
	/// </summary>
	public class Collider : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
					{
						return r;
					}
				}
				return null;
			}
		}

		// Half the size of the box this collider takes in the world, around its centre.
		internal virtual Vector3 WorldCenter
		{
			get { return transform.position; }
		}

		internal virtual Vector3 WorldExtents
		{
			get { return Vector3.zero; }
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 a = WorldCenter;
			Vector3 b = other.WorldCenter;
			Vector3 ea = WorldExtents;
			Vector3 eb = other.WorldExtents;
			return Math.Abs(a.x - b.x) <= ea.x + eb.x && Math.Abs(a.y - b.y) <= ea.y + eb.y;
		}

		internal bool Contains(Vector3 point)
		{
			Vector3 c = WorldCenter;
			Vector3 e = WorldExtents;
			return Math.Abs(point.x - c.x) <= e.x && Math.Abs(point.y - c.y) <= e.y;
		}

		protected Vector3 AbsScale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal override Vector3 WorldExtents
		{
			get { return Vector3.Scale(AbsScale(), size) * 0.5f; }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 1f;
		public int direction = 1;

		internal override Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal override Vector3 WorldExtents
		{
			get
			{
				Vector3 e = new Vector3(radius, radius, radius);
				float half = Math.Max(height * 0.5f, radius);
				if (direction == 0)
				{
					e.x = half;
				}
				else if (direction == 1)
				{
					e.y = half;
				}
				else
				{
					e.z = half;
				}
				return Vector3.Scale(AbsScale(), e);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		internal override Vector3 WorldExtents
		{
			get { return AbsScale() * radius; }
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;

		/// <summary>
		/// Adds the force straight to velocity, ignoring mass and the time step; Unity's default
		/// ForceMode.Force changes velocity by the force divided by mass, times the fixed time
		/// step.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			velocity += force;
		}

		public void AddTorque(Vector3 torque)
		{
			angularVelocity += torque;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool fixedAngle;
		public bool isKinematic;
	}

	public class Collision2D
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}

	public static class Physics
	{
		static HashSet<Pair> touching = new HashSet<Pair>();

		struct Pair : IEquatable<Pair>
		{
			internal Collider a;
			internal Collider b;

			public bool Equals(Pair other)
			{
				return ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b);
			}

			public override int GetHashCode()
			{
				return a.GetHashCode() * 31 + b.GetHashCode();
			}
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col != null && col.enabled && !col.isDestroyed)
					{
						found.Add(col);
					}
				}
			}
			return found;
		}

		internal static void Forget(Collider c)
		{
			if (!ReferenceEquals(c, null))
			{
				touching.RemoveWhere(delegate(Pair p) { return ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c); });
			}
		}

		// One physics step: the trigger messages of the pairs that began, went on or ended touching.
		internal static void Step()
		{
			List<Collider> colliders = ActiveColliders();
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Overlaps(b))
					{
						Pair p = new Pair();
						p.a = a;
						p.b = b;
						now.Add(p);
					}
				}
			}
			foreach (Pair p in now)
			{
				string message = touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Deliver(p.a, p.b, message);
				Deliver(p.b, p.a, message);
			}
			foreach (Pair p in touching)
			{
				if (!now.Contains(p) && p.a != null && p.b != null && p.a.gameObject.activeInHierarchy && p.b.gameObject.activeInHierarchy && p.a.enabled && p.b.enabled)
				{
					Deliver(p.a, p.b, "OnTriggerExit");
					Deliver(p.b, p.a, "OnTriggerExit");
				}
			}
			touching = now;
		}

		static void Deliver(Collider to, Collider other, string message)
		{
			if (to == null || other == null || !to.gameObject.activeInHierarchy)
			{
				return;
			}
			SendTo(to.gameObject, other, message);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
			{
				SendTo(body.gameObject, other, message);
			}
		}

		static void SendTo(GameObject go, Collider other, string message)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.isDestroyed && mb.awoken)
				{
					mb.Message(message, other);
				}
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// The nearest collider along the view (the ray's z) whose box holds the ray's point on the screen.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in ActiveColliders())
			{
				if (!c.Contains(ray.origin))
				{
					continue;
				}
				// Measured to the collider's centre depth, not to its surface as in Unity, and the
				// hit point sits at that same depth.
				float distance = Math.Abs(c.WorldCenter.z - ray.origin.z);
				if (distance < best && distance <= maxDistance)
				{
					best = distance;
					hitInfo.collider = c;
					hitInfo.distance = distance;
					hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, c.WorldCenter.z);
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// The layer mask is ignored here; Unity hits only colliders on layers in the mask.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(ray, out hitInfo, maxDistance);
		}
	}
}
