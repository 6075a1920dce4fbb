// Stand-in for Unity's 2D physics: gravity, Rigidbody2D motion, circle colliders, contact messages
// (OnCollisionEnter2D, or OnTriggerEnter2D when either collider is a trigger), a simple bounce,
// Raycast and OverlapAreaAll against circles with a layer mask, and LayerMask names.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		/// <summary>Degrees per second about z.</summary>
		public float angularVelocity;
		public float angularDrag;
		public float mass = 1;
		public bool isKinematic;
		internal Vector2 pendingForce;
		internal float pendingTorque;

		/// <summary>Applied at the next physics step for one fixed step of 0.02 s.</summary>
		public void AddForce(Vector2 force) { pendingForce += force; }
		public void AddTorque(float torque) { pendingTorque += torque; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		public Vector2 center;

		internal Vector2 worldCenter { get { return transform.TransformPoint(center); } }

		internal float worldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
			}
		}
	}

	public class Collision2D {
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemies", "Knights" };

		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float FixedStep = 0.02f;
		const float Bounciness = 0.8f;
		static HashSet<string> contacts = new HashSet<string>();
		static HashSet<int> ignoredLayerPairs = new HashSet<int>();

		/// <summary>The project's collision matrix: colliders on these two layers never touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			foreach (int key in new int[] { layer1 * 32 + layer2, layer2 * 32 + layer1 }) {
				if (ignore) ignoredLayerPairs.Add(key);
				else ignoredLayerPairs.Remove(key);
			}
		}

		static List<CircleCollider2D> Colliders(int layerMask) {
			List<CircleCollider2D> all = new List<CircleCollider2D>();
			foreach (GameObject go in Engine.Objects()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (CircleCollider2D c in go.GetComponents<CircleCollider2D>()) {
					if (c.enabled) all.Add(c);
				}
			}
			return all;
		}

		internal static void Simulate(float dt) {
			foreach (GameObject go in Engine.Objects()) {
				Rigidbody2D rb = go.rigidbody2D;
				if (rb == null || !go.activeInHierarchy) continue;
				// Forces reach kinematic bodies too, which in Unity ignore them; the torque on the
				// next line is divided by mass, where Unity divides by the body's rotational
				// inertia.
				rb.velocity += rb.pendingForce * (FixedStep / rb.mass);
				rb.angularVelocity += rb.pendingTorque * (FixedStep / rb.mass);
				rb.pendingForce = Vector2.zero;
				rb.pendingTorque = 0;
				if (!rb.isKinematic) rb.velocity += gravity * dt;
				rb.angularVelocity *= Mathf.Max(0, 1 - rb.angularDrag * dt);
				go.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) go.transform.Rotate(Vector3.forward, rb.angularVelocity * dt);
			}

			List<CircleCollider2D> all = Colliders(~0);
			HashSet<string> now = new HashSet<string>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					CircleCollider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb || ignoredLayerPairs.Contains(a.gameObject.layer * 32 + b.gameObject.layer)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynamic = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
					if (!(trigger ? ra != null || rb != null : dynamic)) continue;
					Vector2 d = b.worldCenter - a.worldCenter;
					float reach = a.worldRadius + b.worldRadius;
					if (d.sqrMagnitude >= reach * reach) continue;
					string key = a.GetInstanceID() + ":" + b.GetInstanceID();
					now.Add(key);
					// Only the first touching step sends a message; no Stay or Exit messages are
					// ever sent here, unlike Unity.
					if (contacts.Contains(key)) continue;
					if (trigger) {
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					} else {
						Bounce(ra, rb, d);
						a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = rb });
						b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = ra });
					}
				}
			}
			contacts = now;
		}

		// Reflects the approaching velocity along the contact normal; kinematic and static bodies
		// do not move.
		static void Bounce(Rigidbody2D a, Rigidbody2D b, Vector2 d) {
			Vector2 n = d.normalized;
			Vector2 va = a != null ? a.velocity : Vector2.zero, vb = b != null ? b.velocity : Vector2.zero;
			float approach = Vector2.Dot(va - vb, n);
			if (approach <= 0) return;
			bool ma = a != null && !a.isKinematic, mb = b != null && !b.isKinematic;
			// Each moving body takes half the change whatever the masses, and the restitution of
			// 0.8 always applies, whereas Unity weighs the bodies by mass and bounces only as far
			// as a physics material's bounciness allows, which is 0 by default.
			float share = ma && mb ? 0.5f : 1;
			if (ma) a.velocity -= n * ((1 + Bounciness) * approach * share);
			if (mb) b.velocity += n * ((1 + Bounciness) * approach * share);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D best = new RaycastHit2D();
			Vector2 dir = direction.normalized;
			foreach (CircleCollider2D c in Colliders(layerMask)) {
				Vector2 m = origin - c.worldCenter;
				float r = c.worldRadius;
				float bq = Vector2.Dot(m, dir), cq = m.sqrMagnitude - r * r;
				if (cq > 0 && bq > 0) continue;
				float disc = bq * bq - cq;
				if (disc < 0) continue;
				float t = Mathf.Max(0, -bq - Mathf.Sqrt(disc));
				if (t > distance || (best.collider != null && t >= best.distance)) continue;
				best.collider = c;
				best.distance = t;
				best.point = origin + dir * t;
			}
			return best;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask) {
			List<Collider2D> found = new List<Collider2D>();
			float minX = Mathf.Min(pointA.x, pointB.x), maxX = Mathf.Max(pointA.x, pointB.x);
			float minY = Mathf.Min(pointA.y, pointB.y), maxY = Mathf.Max(pointA.y, pointB.y);
			foreach (CircleCollider2D c in Colliders(layerMask)) {
				Vector2 p = c.worldCenter;
				Vector2 nearest = new Vector2(Mathf.Clamp(p.x, minX, maxX), Mathf.Clamp(p.y, minY, maxY));
				if ((p - nearest).sqrMagnitude <= c.worldRadius * c.worldRadius) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
