// Stand-in for the game engine: plain rigid bodies (no collision response) and overlap tests that send trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>
	/// Unity's enum also has flags to freeze each position and rotation axis. Here only None
	/// exists, and Step never reads constraints.
	/// </summary>
	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Step never applies angularVelocity or angularDrag, so bodies never spin here; in Unity
		/// they rotate.
		/// </summary>
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyConstraints constraints;
		public bool detectCollisions = true;
		internal Vector3 pushed;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode) {
				case ForceMode.Force: pushed += force / mass * Time.deltaTime; break;
				case ForceMode.Acceleration: pushed += force * Time.deltaTime; break;
				case ForceMode.Impulse: pushed += force / mass; break;
				default: pushed += force; break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	/// <summary>Its radius is scaled by the largest scale axis.</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	/// <summary>Axis-aligned: size times scale, rotation ignored.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	/// <summary>
	/// This carries only the other object and its collider. Unity's Collision also gives contact
	/// points, relative velocity, rigidbody and transform.
	/// </summary>
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}

		internal static void Clear() { ignored.Clear(); contacts.Clear(); }

		static Rigidbody Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.rigidbody) return t.gameObject.rigidbody;
			return null;
		}

		static float Scale(Transform t) { return Math.Max(Math.Abs(t.localScale.x), Math.Max(Math.Abs(t.localScale.y), Math.Abs(t.localScale.z))); }

		static void Box(BoxCollider b, out Vector3 min, out Vector3 max)
		{
			Vector3 s = b.transform.localScale, c = b.transform.position + b.center;
			Vector3 h = new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)) / 2;
			min = c - h;
			max = c + h;
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider && b is SphereCollider) return Overlap(b, a);
			SphereCollider sa = a as SphereCollider;
			Vector3 ca = a.transform.position + (sa != null ? sa.center : Vector3.zero);
			float ra = sa != null ? sa.radius * Scale(a.transform) : 0;
			if (b is SphereCollider sb) {
				float rb = sb.radius * Scale(b.transform);
				return sa != null && Vector3.Distance(ca, b.transform.position + sb.center) < ra + rb;
			}
			Box((BoxCollider)b, out Vector3 min, out Vector3 max);
			if (sa == null) {
				Box((BoxCollider)a, out Vector3 amin, out Vector3 amax);
				return amin.x < max.x && amax.x > min.x && amin.y < max.y && amax.y > min.y && amin.z < max.z && amax.z > min.z;
			}
			Vector3 p = new Vector3(Mathf.Clamp(ca.x, min.x, max.x), Mathf.Clamp(ca.y, min.y, max.y), Mathf.Clamp(ca.z, min.z, max.z));
			return Vector3.Distance(p, ca) < ra;
		}

		/// <summary>Moves the bodies, then sends enter, stay and exit messages for the overlaps.</summary>
		internal static void Step()
		{
			float dt = Time.deltaTime;
			GameObject[] live = Engine.LiveObjects().Where(g => g.active).ToArray();
			foreach (Rigidbody rb in live.Select(g => g.rigidbody).Where(r => r)) {
				if (!rb.isKinematic) {
					rb.velocity += rb.pushed;
					if (rb.useGravity) rb.velocity += gravity * dt;
					rb.velocity *= 1 - rb.drag * dt;
					rb.transform.position += rb.velocity * dt;
				}
				rb.pushed = Vector3.zero;
			}
			Collider[] colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToArray();
			Rigidbody[] bodies = colliders.Select(Body).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++) {
				if (bodies[i] == null) continue;
				for (int j = 0; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (i == j || (bodies[j] != null && j < i) || bodies[i] == bodies[j]) continue;
					if (!bodies[i].detectCollisions || (bodies[j] != null && !bodies[j].detectCollisions)) continue;
					if (ignored.Contains((a, b)) || !Overlap(a, b)) continue;
					now.Add((a, b));
					bool trigger = a.isTrigger || b.isTrigger;
					if (contacts.ContainsKey((a, b))) {
						// Pairs that touch without a trigger get no stay message here, unlike
						// Unity, which sends OnCollisionStay every physics step.
						if (trigger) Tell(a, b, "OnTriggerStay", true);
					} else {
						contacts[(a, b)] = trigger;
						Tell(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger);
					}
				}
			}
			foreach (var pair in contacts.Keys.Where(k => !now.Contains(k)).ToArray()) {
				bool trigger = contacts[pair];
				contacts.Remove(pair);
				if (pair.Item1 && pair.Item2 && pair.Item1.gameObject.active && pair.Item2.gameObject.active)
					Tell(pair.Item1, pair.Item2, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger);
			}
		}

		static void Tell(Collider a, Collider b, string message, bool trigger)
		{
			foreach (Component c in a.gameObject.components.ToArray())
				Engine.Send(c, message, trigger ? b : new Collision { gameObject = b.gameObject, collider = b });
			foreach (Component c in b.gameObject.components.ToArray())
				Engine.Send(c, message, trigger ? a : new Collision { gameObject = a.gameObject, collider = a });
		}
	}
}
