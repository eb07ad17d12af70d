// Stand-in for the Unity engine: physics (Collider, BoxCollider, Rigidbody, HingeJoint, PhysicMaterial, LayerMask, Physics queries and trigger/collision events).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace UnityEngine {
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Collider : Component {
		/// <summary>
		/// A collider here is always enabled, and enabled cannot be set, unlike Unity, where
		/// disabling a collider takes it out of queries and contacts.
		/// </summary>
		public bool enabled { get; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// Any collider other than a box is handled as a unit cube centred on its object, unlike
		/// Unity, which tests spheres, capsules and meshes by their own shapes.
		/// </summary>
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class Rigidbody : Component {
		public float mass { get; set; } = 1f;
		/// <summary>
		/// Drag here is always 0 and cannot be set, unlike Unity's settable drag, so the damping
		/// factor in Integrate leaves velocity unchanged.
		/// </summary>
		public float drag { get; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		Vector3 accel, dv;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			switch (mode) {
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: dv += force / mass; break;
				default: dv += force; break;
			}
		}
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }
		internal void Integrate(float dt) {
			if (!isKinematic) {
				Vector3 v = velocity + dv + accel * dt;
				if (useGravity) v += Physics.gravity * dt;
				velocity = v * Math.Clamp(1f - drag * dt, 0f, 1f);
				transform.position += velocity * dt;
				if (freezeRotation) angularVelocity = Vector3.zero;
				float w = angularVelocity.magnitude;
				if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
			}
			accel = dv = Vector3.zero;
		}
	}

	public struct JointLimits { public float min, max, bounciness, contactDistance; }

	/// <summary>
	/// This joint only stores its settings and never constrains either body, unlike Unity's
	/// HingeJoint.
	/// </summary>
	public class HingeJoint : Component {
		public JointLimits limits { get; set; }
		public Rigidbody connectedBody { get; set; }
		public Vector3 connectedAnchor { get; set; }
	}

	public class PhysicMaterial : Object { }

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public struct ContactPoint {
		public Vector3 point { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	/// <summary>
	/// Only the other object and the contacts are filled, unlike Unity's Collision, which also
	/// gives the collider, rigidbody, relative velocity and impulse.
	/// </summary>
	public class Collision {
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct LayerMask {
		static readonly string[] names = Names();
		static string[] Names() {
			var n = new string[32];
			Array.Fill(n, "");
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			string[] user = { "PlayerCar", "Wheel", "CarIn", "CarOut", "Retract", "Ground", "NoCrash", "Trigger", "ParkingSpace", "Break" };
			user.CopyTo(n, 8);
			return n;
		}
		public int value { get; set; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(names, name); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity { get; } = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = default(RaycastHit);
			float len = direction.magnitude;
			if (len < 1e-8f) return false;
			Vector3 dir = direction / len;
			float best = maxDistance;
			foreach (var c in LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (RayBox(WorldBox(c), origin, dir, out t) && t <= best) {
					best = t;
					hitInfo = new RaycastHit { point = origin + dir * t, distance = t, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) {
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		// ---- the fixed step: the core's frame loop calls Step after each FixedUpdate pass ----
		sealed class Pair { public Collider a, b; public bool trigger; public Vector3 point; }
		static Dictionary<(Collider, Collider), Pair> pairs = new Dictionary<(Collider, Collider), Pair>(new RefEq());
		sealed class RefEq : IEqualityComparer<(Collider, Collider)> {
			public bool Equals((Collider, Collider) x, (Collider, Collider) y) { return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2); }
			public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2); }
		}

		/// <summary>
		/// Bodies move only by their velocity, added forces and gravity; overlapping colliders
		/// raise messages but are never pushed apart, unlike Unity, which resolves contacts.
		/// </summary>
		internal static void Step(float dt) {
			foreach (var go in LiveObjects())
				foreach (var rb in go.GetComponents<Rigidbody>()) rb.Integrate(dt);
			var cols = LiveColliders();
			var boxes = new Box[cols.Count];
			var bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { boxes[i] = WorldBox(cols[i]); bodies[i] = cols[i].attachedRigidbody; }
			var now = new Dictionary<(Collider, Collider), Pair>(new RefEq());
			var events = new List<(Pair, string)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null || ra != null && ReferenceEquals(ra, rb)) continue;
					bool trig = cols[i].isTrigger || cols[j].isTrigger;
					if (!trig && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (!Overlap(boxes[i], boxes[j])) continue;
					Pair p;
					var key = (cols[i], cols[j]);
					if (!pairs.TryGetValue(key, out p) && pairs.TryGetValue((cols[j], cols[i]), out p)) key = (cols[j], cols[i]);
					if (p != null && p.trigger != trig) { events.Add((p, p.trigger ? "OnTriggerExit" : "OnCollisionExit")); p = null; }
					bool stay = p != null;
					if (p == null) p = new Pair { a = key.Item1, b = key.Item2, trigger = trig };
					// Each pair gets one contact point, the midpoint between each box's point
					// nearest the other box's centre, where Unity can report several.
					p.point = (Closest(boxes[i], boxes[j].c) + Closest(boxes[j], boxes[i].c)) * 0.5f;
					now[key] = p;
					events.Add((p, (trig ? "OnTrigger" : "OnCollision") + (stay ? "Stay" : "Enter")));
				}
			foreach (var kv in pairs)
				if (!now.ContainsKey(kv.Key)) events.Add((kv.Value, kv.Value.trigger ? "OnTriggerExit" : "OnCollisionExit"));
			pairs = now;
			foreach (var (p, msg) in events) { Raise(p.a, p.b, msg, p); Raise(p.b, p.a, msg, p); }
		}

		// Unity sends the message to the collider's object and, when different, to its Rigidbody's object.
		static void Raise(Collider self, Collider other, string msg, Pair p) {
			if (self == null || !self.gameObject.activeInHierarchy) return;
			object arg = other;
			// As in Unity, an exit carries no contact points.
			if (!p.trigger) arg = new Collision { gameObject = other.gameObject, contacts = msg == "OnCollisionExit" ? new ContactPoint[0] : new[] { new ContactPoint { point = p.point, thisCollider = self, otherCollider = other } } };
			Engine.Message(self.gameObject, msg, arg);
			var rb = self.attachedRigidbody;
			if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) Engine.Message(rb.gameObject, msg, arg);
		}

		// ---- live objects: the active objects of the loaded scenes ----
		static List<GameObject> LiveObjects() { return Engine.LiveObjects().FindAll(Engine.IsLive); }
		static List<Collider> LiveColliders() {
			var l = new List<Collider>();
			foreach (var go in LiveObjects())
				foreach (var c in go.GetComponents<Collider>()) if (c.enabled) l.Add(c);
			return l;
		}

		// ---- oriented boxes: centre, three unit axes, half sizes ----
		struct Box { public Vector3 c; public Vector3[] a; public float[] h; }
		static Box WorldBox(Collider col) {
			Vector3 lc, ls, s = Vector3.one;
			col.LocalBox(out lc, out ls);
			Transform t = col.transform;
			for (var p = t; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
			Quaternion r = t.rotation;
			Vector3 hs = Vector3.Scale(s, ls) * 0.5f;
			return new Box {
				c = t.position + r * Vector3.Scale(s, lc),
				a = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
				h = new[] { Math.Abs(hs.x), Math.Abs(hs.y), Math.Abs(hs.z) }
			};
		}

		static float Radius(Box b, Vector3 axis) {
			float r = 0;
			for (int k = 0; k < 3; k++) r += b.h[k] * Math.Abs(Vector3.Dot(b.a[k], axis));
			return r;
		}

		// Separating-axis test: the boxes' own axes and their cross products; touching counts as overlap.
		static bool Overlap(Box A, Box B) {
			Vector3 d = B.c - A.c;
			float reach = new Vector3(A.h[0], A.h[1], A.h[2]).magnitude + new Vector3(B.h[0], B.h[1], B.h[2]).magnitude;
			if (d.sqrMagnitude > reach * reach + 1e-4f) return false;
			var axes = new List<Vector3>(A.a);
			axes.AddRange(B.a);
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(A.a[i], B.a[j]));
			foreach (var L in axes) {
				if (L.sqrMagnitude < 1e-8f) continue;
				if (Math.Abs(Vector3.Dot(d, L)) > Radius(A, L) + Radius(B, L) + 1e-5f) return false;
			}
			return true;
		}

		static Vector3 Closest(Box b, Vector3 p) {
			Vector3 q = b.c, d = p - b.c;
			for (int k = 0; k < 3; k++) q += b.a[k] * Math.Clamp(Vector3.Dot(d, b.a[k]), -b.h[k], b.h[k]);
			return q;
		}

		// Slab test; as in Unity, a ray starting inside a box does not hit it.
		static bool RayBox(Box b, Vector3 o, Vector3 dir, out float t) {
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 rel = o - b.c;
			t = 0;
			for (int k = 0; k < 3; k++) {
				float e = Vector3.Dot(rel, b.a[k]), f = Vector3.Dot(dir, b.a[k]);
				if (Math.Abs(f) < 1e-8f) { if (Math.Abs(e) > b.h[k]) return false; continue; }
				float t1 = (-b.h[k] - e) / f, t2 = (b.h[k] - e) / f;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			if (tmin > tmax || tmin < 0) return false;
			t = tmin;
			return true;
		}
	}
}
