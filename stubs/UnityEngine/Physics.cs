// Stand-in for the Unity engine's physics: no physics engine, only box colliders taken as world
// axis-aligned boxes, triggers and solid contacts, rigidbodies moved by their velocity, and the
// raycast the touch code uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Colliders here are world axis-aligned boxes, unlike Unity's physics, which tests a rotated
	/// box by its real shape rather than by the box that encloses it; only BoxCollider gives
	/// bounds, so other colliders never hit or touch anything.
	/// </summary>
	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		// host-facing (a Unity member the scripts don't use): a trigger reports overlaps only
		public bool isTrigger;

		internal virtual bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = Vector3.zero;
			return false;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public BoxCollider() { size = new Vector3(1, 1, 1); }

		/// <summary>
		/// The box's corners, scaled, rotated about z and placed in the world, as an axis-aligned box.
		/// </summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3(
					center.x + ((i & 1) == 0 ? -size.x : size.x) / 2,
					center.y + ((i & 2) == 0 ? -size.y : size.y) / 2,
					center.z);
				Vector3 w = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), w.z);
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), w.z);
			}
			float halfDepth = Math.Abs(size.z * transform.lossyScale.z) / 2;
			min.z -= halfDepth;
			max.z += halfDepth;
			return true;
		}
	}

	public sealed class WheelCollider : Collider
	{
		public float motorTorque { get; set; }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		// a kinematic body is moved only by its transform, never by velocity
		public bool isKinematic { get; set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Physics
	{
		struct Contact
		{
			public Collider a, b;
			public bool trigger;
		}

		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		static readonly Dictionary<Collider, long> ids = new Dictionary<Collider, long>();

		/// <summary>
		/// The ray's direction is ignored, unlike Unity: a collider is hit when the ray origin's x
		/// and y fall inside its box, and the nearest by z wins.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Active())
			{
				Vector3 min, max;
				if (!c.Bounds(out min, out max)) continue;
				if (ray.origin.x < min.x || ray.origin.x > max.x || ray.origin.y < min.y || ray.origin.y > max.y) continue;
				if (max.z < ray.origin.z) continue;
				float distance = Math.Max(0, min.z - ray.origin.z);
				if (distance <= nearest)
				{
					nearest = distance;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		static List<Collider> Active()
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Engine.Components<Collider>())
				if (c.enabled) found.Add(c);
			return found;
		}

		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
			{
				Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
				if (rb != null) return rb;
			}
			return null;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin, amax, bmin, bmax;
			if (!a.Bounds(out amin, out amax) || !b.Bounds(out bmin, out bmax)) return false;
			return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
		}

		static long Key(Collider a, Collider b)
		{
			long ia = Id(a), ib = Id(b);
			return ia < ib ? ia * 1000000 + ib : ib * 1000000 + ia;
		}

		static long Id(Collider c)
		{
			long id;
			if (!ids.TryGetValue(c, out id)) { id = ids.Count + 1; ids[c] = id; }
			return id;
		}

		/// <summary>
		/// One physics step: bodies move by their velocity and stop at solid colliders, then
		/// overlaps are compared with the last step to send the enter, stay and exit messages.
		/// </summary>
		internal static void Step()
		{
			List<Collider> colliders = Active();
			Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, Body);
			HashSet<long> blocked = new HashSet<long>();
			foreach (Rigidbody rb in Engine.Components<Rigidbody>())
			{
				// No gravity is applied, unlike a Unity rigidbody with useGravity on; a blocked
				// body goes back to its start and loses all its velocity.
				if (rb.isKinematic || rb.velocity == Vector3.zero) continue;
				Vector3 from = rb.transform.position;
				rb.transform.position = new Vector3(from.x + rb.velocity.x * Time.deltaTime,
					from.y + rb.velocity.y * Time.deltaTime, from.z + rb.velocity.z * Time.deltaTime);
				bool stopped = false;
				foreach (Collider own in colliders)
				{
					if (own.isTrigger || bodies[own] != rb) continue;
					foreach (Collider other in colliders)
						if (!other.isTrigger && bodies[other] != rb && Overlap(own, other))
						{
							blocked.Add(Key(own, other));
							stopped = true;
						}
				}
				if (stopped)
				{
					rb.transform.position = from;
					rb.velocity = Vector3.zero;
				}
			}

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject) continue;
					Rigidbody ra = bodies[a], rbb = bodies[b];
					if (ra == null && rbb == null || ra == rbb) continue;
					long key = Key(a, b);
					if (blocked.Contains(key) || Overlap(a, b))
						now[key] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
				}

			Dictionary<long, Contact> before = contacts;
			contacts = now;
			foreach (KeyValuePair<long, Contact> pair in now)
				Send(pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<long, Contact> pair in before)
			{
				Contact gone = pair.Value;
				if (now.ContainsKey(pair.Key) || gone.a == null || gone.b == null || !gone.a.enabled || !gone.b.enabled) continue;
				if (!gone.a.gameObject.active || !gone.b.gameObject.active) continue;
				Send(gone, "Exit");
			}
		}

		static void Send(Contact c, string phase)
		{
			if (c.trigger)
			{
				Engine.SendMessage(c.a.gameObject, "OnTrigger" + phase, c.b, true);
				Engine.SendMessage(c.b.gameObject, "OnTrigger" + phase, c.a, true);
			}
			else if (phase != "Stay")
			{
				Engine.SendMessage(c.a.gameObject, "OnCollision" + phase, new Collision { gameObject = c.b.gameObject }, true);
				Engine.SendMessage(c.b.gameObject, "OnCollision" + phase, new Collision { gameObject = c.a.gameObject }, true);
			}
		}
	}
}
