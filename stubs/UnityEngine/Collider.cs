// Engine stand-in: UnityEngine.Collider and its box, sphere and capsule shapes, placed in the world
// through their transform (position, rotation, lossy scale), with world bounds and ray tests.
using System;

namespace UnityEngine {
	public abstract class Collider : Component {
		// A Collider is no Behaviour but has its own enabled flag.
		public bool enabled = true;
		public bool isTrigger;
		// Physics.Simulate's per-step state: the world box and the attached body.
		internal Vector3 wmin, wmax;
		internal Rigidbody body;

		protected Collider() {
			Physics.colliders.Add(this);
		}

		// Takes part in physics and raycasts: enabled, on an active object in the scene.
		internal bool live {
			get {
				Rigidbody rb;
				return Locate(false, out rb);
			}
		}

		// Whether the collider takes part, in one walk up the hierarchy that also finds the attached
		// body when asked.
		internal bool Locate(bool findBody, out Rigidbody rb) {
			rb = null;
			if (!enabled || destroyed) return false;
			Transform t = transform, root = t;
			for (; t != null; t = t.parent) {
				GameObject go = t.gameObject;
				if (!go.activeSelf) return false;
				root = t;
				if (findBody && rb == null)
					foreach (Component c in go.components)
						if (c is Rigidbody && !c.destroyed) {
							rb = (Rigidbody)c;
							break;
						}
			}
			return !root.gameObject.isAsset;
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// The world axis-aligned box; empty for a disabled collider or one on an inactive object.
		public Bounds bounds {
			get {
				if (!enabled || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min, max;
				WorldBox(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal abstract void WorldBox(out Vector3 min, out Vector3 max);

		// The entry distance and normal of a ray with a unit direction; no hit when the ray starts
		// inside the shape, as the engine.
		internal abstract bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);

		// The world centre of a local offset, the rotation and the lossy scale.
		internal Vector3 Frame(Vector3 center, out Quaternion rot, out Vector3 scale) {
			Transform t = transform;
			rot = t.rotation;
			scale = t.lossyScale;
			return t.position + rot * Vector3.Scale(center, scale);
		}

		internal static float Axis(Vector3 v, int k) {
			return k == 0 ? v.x : k == 1 ? v.y : v.z;
		}

		// Entry distance of a unit ray into a sphere, from outside it.
		internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t) {
			t = 0f;
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), cc = Vector3.Dot(m, m) - r * r;
			if (cc <= 0f || b > 0f) return false;
			float disc = b * b - cc;
			if (disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		Vector3 Frame(out Quaternion rot, out Vector3 half) {
			Vector3 scale;
			Vector3 c = Frame(center, out rot, out scale);
			Vector3 s = Vector3.Scale(size, scale);
			half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			return c;
		}

		internal override void WorldBox(out Vector3 min, out Vector3 max) {
			Quaternion rot;
			Vector3 half;
			Vector3 c = Frame(out rot, out half);
			// Each world extent sums the rotated half sizes: |rotation matrix| times half.
			float x2 = rot.x * 2f, y2 = rot.y * 2f, z2 = rot.z * 2f;
			float xx = rot.x * x2, yy = rot.y * y2, zz = rot.z * z2, xy = rot.x * y2, xz = rot.x * z2, yz = rot.y * z2;
			float wx = rot.w * x2, wy = rot.w * y2, wz = rot.w * z2;
			Vector3 e = new Vector3(
				Math.Abs(1f - yy - zz) * half.x + Math.Abs(xy - wz) * half.y + Math.Abs(xz + wy) * half.z,
				Math.Abs(xy + wz) * half.x + Math.Abs(1f - xx - zz) * half.y + Math.Abs(yz - wx) * half.z,
				Math.Abs(xz - wy) * half.x + Math.Abs(yz + wx) * half.y + Math.Abs(1f - xx - yy) * half.z);
			min = c - e;
			max = c + e;
		}

		// Slab test in the box's own frame; the normal is that of the face entered.
		internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) {
			distance = 0f;
			normal = Vector3.zero;
			Quaternion rot;
			Vector3 half;
			Vector3 c = Frame(out rot, out half);
			Quaternion inv = Quaternion.Inverse(rot);
			Vector3 lo = inv * (origin - c), ld = inv * dir;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity, side = 0f;
			int axis = -1;
			for (int k = 0; k < 3; k++) {
				float o = Axis(lo, k), d = Axis(ld, k), h = Axis(half, k);
				if (Math.Abs(d) < 1e-9f) {
					if (o < -h || o > h) return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d, s = -1f;
				if (t1 > t2) {
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1f;
				}
				if (t1 > tmin) {
					tmin = t1;
					axis = k;
					side = s;
				}
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0f) return false;
			distance = tmin;
			normal = rot * new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 Frame(out float r) {
			Quaternion rot;
			Vector3 s;
			Vector3 c = Frame(center, out rot, out s);
			r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return c;
		}

		internal override void WorldBox(out Vector3 min, out Vector3 max) {
			float r;
			Vector3 c = Frame(out r);
			Vector3 e = new Vector3(r, r, r);
			min = c - e;
			max = c + e;
		}

		internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) {
			float r;
			Vector3 c = Frame(out r);
			normal = Vector3.zero;
			if (!RaySphere(origin, dir, c, r, out distance)) return false;
			normal = (origin + dir * distance - c) / r;
			return true;
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		// The axis of the height: 0 x, 1 y, 2 z.
		public int direction = 1;

		// The segment between the centres of the two end spheres, and their radius.
		void Segment(out Vector3 a, out Vector3 b, out float r) {
			Quaternion rot;
			Vector3 s;
			Vector3 c = Frame(center, out rot, out s);
			float sx = Math.Abs(s.x), sy = Math.Abs(s.y), sz = Math.Abs(s.z);
			float along = direction == 0 ? sx : direction == 2 ? sz : sy;
			float across = direction == 0 ? Math.Max(sy, sz) : direction == 2 ? Math.Max(sx, sy) : Math.Max(sx, sz);
			r = Math.Abs(radius) * across;
			float half = Math.Max(Math.Abs(height) * along * 0.5f, r) - r;
			Vector3 axis = rot * (direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up);
			a = c - axis * half;
			b = c + axis * half;
		}

		internal override void WorldBox(out Vector3 min, out Vector3 max) {
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			min = new Vector3(Math.Min(a.x, b.x) - r, Math.Min(a.y, b.y) - r, Math.Min(a.z, b.z) - r);
			max = new Vector3(Math.Max(a.x, b.x) + r, Math.Max(a.y, b.y) + r, Math.Max(a.z, b.z) + r);
		}

		// The nearest entry into the two end spheres or the cylinder between them.
		internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal) {
			Vector3 a, b;
			float r;
			Segment(out a, out b, out r);
			distance = 0f;
			normal = Vector3.zero;
			Vector3 ab = b - a;
			float len = ab.magnitude;
			Vector3 u = len > 1e-9f ? ab / len : Vector3.zero;
			Vector3 m = origin - a;
			float along = Math.Max(0f, Math.Min(len, Vector3.Dot(m, u)));
			if ((origin - (a + u * along)).sqrMagnitude <= r * r) return false;
			float best = float.PositiveInfinity, t;
			if (RaySphere(origin, dir, a, r, out t) && t < best) {
				best = t;
				normal = (origin + dir * t - a) / r;
			}
			if (RaySphere(origin, dir, b, r, out t) && t < best) {
				best = t;
				normal = (origin + dir * t - b) / r;
			}
			if (len > 1e-9f) {
				Vector3 dp = dir - u * Vector3.Dot(dir, u), mp = m - u * Vector3.Dot(m, u);
				float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(mp, dp), qc = Vector3.Dot(mp, mp) - r * r;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f) {
					t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
					float s = Vector3.Dot(m + dir * t, u);
					if (t >= 0f && s >= 0f && s <= len && t < best) {
						best = t;
						normal = (mp + dp * t) / r;
					}
				}
			}
			if (float.IsPositiveInfinity(best)) return false;
			distance = best;
			return true;
		}
	}
}
