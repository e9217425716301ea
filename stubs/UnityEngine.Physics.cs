// Stand-in for the Unity engine's physics (UnityEngine): minimal box physics in the fixed step. A non-kinematic
// Rigidbody moves by its velocity (with gravity); BoxColliders are axis-aligned boxes around their rotated extents;
// a rigidbody on a solid box is held on its top; contacts starting or ending send OnCollisionEnter/OnCollisionExit
// to both sides (OnTriggerEnter for a trigger); Raycast against boxes by layer mask, skipping boxes it starts in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		/// <summary>
		/// Stored only: Step never reads drag or angularDrag, so velocity is not damped, whereas
		/// Unity's drag slows a moving body.
		/// </summary>
		public float drag, angularDrag;
		public RigidbodyConstraints constraints;
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody)
						return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		// Centre and size scaled by the transform; the box's rotated extents, axis-aligned.
		public Bounds bounds {
			get {
				Vector3 e = Vector3.Scale (size, transform.lossyScale) * 0.5f;
				Quaternion q = transform.rotation;
				Vector3 ax = q * new Vector3 (e.x, 0, 0), ay = q * new Vector3 (0, e.y, 0), az = q * new Vector3 (0, 0, e.z);
				Vector3 ext = new Vector3 (Math.Abs (ax.x) + Math.Abs (ay.x) + Math.Abs (az.x), Math.Abs (ax.y) + Math.Abs (ay.y) + Math.Abs (az.y), Math.Abs (ax.z) + Math.Abs (ay.z) + Math.Abs (az.z));
				return new Bounds (transform.TransformPoint (center), ext * 2);
			}
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// A float applied to the y velocity alone, unlike Unity's Physics.gravity, which is a
		/// Vector3.
		/// </summary>
		public static float gravity = -9.81f;
		const float contactSlop = 0.05f;
		internal static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)> ();

		static bool Overlap (Bounds a, Bounds b, float slop)
		{
			return a.min.x <= b.max.x + slop && b.min.x <= a.max.x + slop && a.min.y <= b.max.y + slop && b.min.y <= a.max.y + slop
				&& a.min.z <= b.max.z + slop && b.min.z <= a.max.z + slop;
		}

		static bool Moving (Rigidbody r) { return r != null && !r.isKinematic; }

		internal static void Step ()
		{
			foreach (Rigidbody r in Engine.Live<Rigidbody> ())
				if (!r.isKinematic) {
					if (r.useGravity)
						r.velocity.y += gravity * Time.deltaTime;
					r.transform.position += r.velocity * Time.deltaTime;
				}
			List<BoxCollider> boxes = Engine.Live<BoxCollider> ().Where (b => b.enabled).ToList ();
			Dictionary<BoxCollider, Rigidbody> bodies = boxes.ToDictionary (b => b, b => b.attachedRigidbody);
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			foreach (BoxCollider a in boxes.Where (b => bodies [b] != null))
				foreach (BoxCollider b in boxes) {
					Rigidbody ra = bodies [a], rb = bodies [b];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra == rb || rb != null && boxes.IndexOf (b) < boxes.IndexOf (a) || !trigger && !Moving (ra) && !Moving (rb))
						continue;
					if (!trigger) {
						HoldOnTop (a, ra, b, rb);
						HoldOnTop (b, rb, a, ra);
					}
					if (Overlap (a.bounds, b.bounds, trigger ? 0 : contactSlop))
						now.Add ((a, b));
				}
			// Only solid pairs that part get OnCollisionExit; a trigger pair that parts sends
			// nothing here, whereas Unity sends OnTriggerExit.
			foreach ((BoxCollider a, BoxCollider b) in contacts.Where (p => !now.Contains (p) && p.Item1 && p.Item2 && !p.Item1.isTrigger && !p.Item2.isTrigger)) {
				Tell (a, a.attachedRigidbody, "OnCollisionExit", Hit (a, b));
				Tell (b, b.attachedRigidbody, "OnCollisionExit", Hit (b, a));
			}
			foreach ((BoxCollider a, BoxCollider b) in now.Where (p => !contacts.Contains (p)))
				if (a.isTrigger || b.isTrigger) {
					Tell (a, bodies [a], "OnTriggerEnter", b);
					Tell (b, bodies [b], "OnTriggerEnter", a);
				} else {
					Tell (a, bodies [a], "OnCollisionEnter", Hit (a, b));
					Tell (b, bodies [b], "OnCollisionEnter", Hit (b, a));
				}
			contacts = now;
		}

		// A moving body sinking into a solid box is put back on the box's top.
		static void HoldOnTop (BoxCollider a, Rigidbody ra, BoxCollider b, Rigidbody rb)
		{
			if (!Moving (ra) || Moving (rb))
				return;
			Bounds ba = a.bounds, bb = b.bounds;
			if (!Overlap (ba, bb, 0) || ba.min.y >= bb.max.y)
				return;
			ra.transform.position += Vector3.up * (bb.max.y - ba.min.y);
			if (ra.velocity.y < 0)
				ra.velocity.y = 0;
		}

		static Collision Hit (BoxCollider self, BoxCollider other)
		{
			// The single contact point is this box's bounds centre, not a point on the touching
			// surfaces as in Unity.
			return new Collision { gameObject = other.gameObject, contacts = new [] { new ContactPoint { point = self.bounds.center, thisCollider = self, otherCollider = other } } };
		}

		static void Tell (Collider c, Rigidbody r, string message, object arg)
		{
			GameObject target = r != null ? r.gameObject : c.gameObject;
			foreach (MonoBehaviour m in target.components.OfType<MonoBehaviour> ().ToList ())
				Engine.Send (m, message, arg);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = ~4)
		{
			hit = new RaycastHit ();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0)
				return false;
			float best = maxDistance;
			foreach (BoxCollider box in Engine.Live<BoxCollider> ()) {
				// Trigger boxes are skipped here for every call, whereas Unity's Raycast hits
				// triggers by default (queriesHitTriggers).
				if (box.isTrigger || !box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				Bounds b = box.bounds;
				if (Overlap (b, new Bounds (origin, Vector3.zero), 0))
					continue;
				float near = 0, far = float.MaxValue;
				bool miss = false;
				for (int k = 0; k < 3 && !miss; k++) {
					float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z, v = k == 0 ? d.x : k == 1 ? d.y : d.z;
					float lo = k == 0 ? b.min.x : k == 1 ? b.min.y : b.min.z, hi = k == 0 ? b.max.x : k == 1 ? b.max.y : b.max.z;
					if (Math.Abs (v) < 1e-8f) {
						miss = o < lo || o > hi;
					} else {
						float t1 = (lo - o) / v, t2 = (hi - o) / v;
						near = Math.Max (near, Math.Min (t1, t2));
						far = Math.Min (far, Math.Max (t1, t2));
						miss = near > far;
					}
				}
				if (!miss && near <= best) {
					best = near;
					hit = new RaycastHit { point = origin + d * near, distance = near, collider = box };
				}
			}
			return hit.collider != null;
		}
	}
}
