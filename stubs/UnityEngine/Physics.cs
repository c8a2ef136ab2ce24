// Plain stand-in for the Unity engine (not Unity): colliders, rays and contacts. Boxes are axis-aligned;
// contacts come from overlaps each fixed step, and no collision response is simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal Rigidbody body {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		internal float worldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * worldRadius * 2); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint {
		public Vector3 point, normal;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics {
		internal static Dictionary<(Collider, Collider), Vector3> contacts = new Dictionary<(Collider, Collider), Vector3>();

		static List<Collider> Colliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.objects.ToArray())
				if (go.live) foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) {
			return Raycast(origin, direction, out RaycastHit hit, distance, layerMask);
		}

		// The nearest collider in the mask that the ray enters within the distance; one holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c is SphereCollider s ? RaySphere(origin, d, s.bounds.center, s.worldRadius) : RayBox(origin, d, c.bounds);
				if (t >= 0 && t <= distance && t < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = t, point = origin + d * t };
			}
			return hitInfo.collider != null;
		}

		static float RayBox(Vector3 o, Vector3 d, Bounds b) {
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++) {
				if (ds[i] == 0) {
					if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r) {
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r;
			if (q <= 0) return -1;
			float disc = b * b - q;
			if (disc < 0 || b > 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}

		// Overlap of a and b, with the normal pointing from a towards b.
		static bool Overlap(Collider a, Collider b, out Vector3 normal) {
			normal = Vector3.zero;
			Bounds ba = a.bounds, bb = b.bounds;
			if (a is SphereCollider sa && b is SphereCollider sb) {
				Vector3 d = bb.center - ba.center;
				normal = d.normalized;
				return d.magnitude < sa.worldRadius + sb.worldRadius;
			}
			if (a is SphereCollider || b is SphereCollider) {
				bool sphereIsA = a is SphereCollider;
				SphereCollider s = (SphereCollider)(sphereIsA ? a : b);
				Bounds box = sphereIsA ? bb : ba;
				Vector3 c = s.bounds.center;
				Vector3 p = new Vector3(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y), Mathf.Clamp(c.z, box.min.z, box.max.z));
				Vector3 toSphere = c - p;
				if (toSphere.magnitude >= s.worldRadius) return false;
				if (toSphere.magnitude > 0) {
					normal = sphereIsA ? -toSphere.normalized : toSphere.normalized;
					return true;
				}
			} else if (!ba.Intersects(bb) || ba.size == Vector3.zero || bb.size == Vector3.zero) {
				return false;
			}
			// Centres inside: the axis of least penetration.
			float[] pen = { Math.Min(ba.max.x - bb.min.x, bb.max.x - ba.min.x), Math.Min(ba.max.y - bb.min.y, bb.max.y - ba.min.y), Math.Min(ba.max.z - bb.min.z, bb.max.z - ba.min.z) };
			if (pen[0] <= 0 || pen[1] <= 0 || pen[2] <= 0) return false;
			int axis = pen[0] <= pen[1] && pen[0] <= pen[2] ? 0 : pen[1] <= pen[2] ? 1 : 2;
			Vector3 delta = bb.center - ba.center;
			float sign = (axis == 0 ? delta.x : axis == 1 ? delta.y : delta.z) >= 0 ? 1 : -1;
			normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
			return true;
		}

		// Each fixed step: the overlaps where one side has a Rigidbody give Enter, Stay and Exit messages.
		internal static void Step() {
			List<Collider> all = Colliders();
			Dictionary<(Collider, Collider), Vector3> now = new Dictionary<(Collider, Collider), Vector3>();
			for (int i = 0; i < all.Count; i++) {
				Rigidbody ri = all[i].body;
				for (int j = i + 1; j < all.Count; j++) {
					Rigidbody rj = all[j].body;
					if ((ri == null && rj == null) || ri == rj) continue;
					if (Overlap(all[i], all[j], out Vector3 n)) now[(all[i], all[j])] = n;
				}
			}
			foreach (KeyValuePair<(Collider, Collider), Vector3> p in now)
				Send(p.Key.Item1, p.Key.Item2, p.Value, contacts.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<(Collider, Collider), Vector3> p in contacts)
				if (!now.ContainsKey(p.Key) && p.Key.Item1 != null && p.Key.Item2 != null) Send(p.Key.Item1, p.Key.Item2, p.Value, "Exit");
			contacts = now;
		}

		static void Send(Collider a, Collider b, Vector3 normal, string phase) {
			if (a.isTrigger || b.isTrigger) {
				Deliver(a.gameObject, "OnTrigger" + phase, b);
				Deliver(b.gameObject, "OnTrigger" + phase, a);
				return;
			}
			// The single contact point is the midpoint of the two bounds centres, not a point on
			// the touching surfaces as Unity reports.
			Vector3 point = (a.bounds.center + b.bounds.center) / 2;
			Deliver(a.gameObject, "OnCollision" + phase, new Collision { collider = b, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
			Deliver(b.gameObject, "OnCollision" + phase, new Collision { collider = a, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
		}

		// Contact messages reach disabled behaviours too, as in Unity.
		static void Deliver(GameObject go, string message, object arg) {
			if (!go.live) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call(c, message, arg);
		}
	}
}
