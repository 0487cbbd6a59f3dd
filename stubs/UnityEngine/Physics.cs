// Engine stand-in: UnityEngine.Physics. Each fixed step moves the rigidbodies, pushes the movable
// ones out of the solid colliders they run into, and sends the trigger and collision messages.
// Overlaps are tested between the colliders' world bounds boxes; raycasts test the real shapes.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		// Every layer but 2, "Ignore Raycast".
		internal const int DefaultRaycastLayers = ~(1 << 2);
		// Solid colliders this close count as touching (the engine's default contact offset).
		const float ContactOffset = 0.01f;
		// Most push-outs per body and step.
		const int MaxPushes = 8;

		struct Pair {
			internal Collider a, b;
			internal bool trigger;
		}

		internal static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		// Every collider and body made since the reset; the destroyed ones are dropped each step.
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		// The step's working sets: colliders and bodies taking part, solid pairs near a movable body.
		static readonly List<Collider> live = new List<Collider>();
		static readonly List<Rigidbody> awake = new List<Rigidbody>();
		static readonly List<Pair> solid = new List<Pair>();
		// Touching pairs of this step and the one before, for Enter, Stay and Exit.
		static Dictionary<(int, int, bool), Pair> touching = new Dictionary<(int, int, bool), Pair>();
		static Dictionary<(int, int, bool), Pair> touchingBefore = new Dictionary<(int, int, bool), Pair>();

		internal static void Reset() {
			gravity = new Vector3(0f, -9.81f, 0f);
			colliders.Clear();
			bodies.Clear();
			live.Clear();
			awake.Clear();
			solid.Clear();
			touching.Clear();
			touchingBefore.Clear();
		}

		// One fixed step of dt seconds, after FixedUpdate.
		internal static void Simulate(float dt) {
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			Dictionary<(int, int, bool), Pair> swap = touchingBefore;
			touchingBefore = touching;
			touching = swap;
			touching.Clear();
			solid.Clear();
			Integrate(dt);
			Gather();
			if (awake.Count > 0) {
				Pairs(false);
				Resolve();
				Pairs(true);
			}
			Dispatch();
		}

		// Moves the bodies: a pending MovePosition, then velocity with gravity.
		static void Integrate(float dt) {
			awake.Clear();
			foreach (Rigidbody rb in bodies) {
				if (!rb.gameObject.activeInHierarchy || !rb.gameObject.inScene) continue;
				awake.Add(rb);
				rb.parts.Clear();
				if (rb.moving) {
					rb.moving = false;
					rb.transform.position = rb.moveTarget;
				}
				if (!rb.isKinematic) {
					rb.velocity += (rb.useGravity ? gravity : Vector3.zero) * dt;
					if (rb.velocity.sqrMagnitude > 0f) rb.transform.position += rb.velocity * dt;
				}
			}
		}

		// The colliders that take part, each with its world box and body.
		static void Gather() {
			live.Clear();
			foreach (Collider c in colliders) {
				if (!c.Locate(true, out c.body)) continue;
				c.WorldBox(out c.wmin, out c.wmax);
				if (c.body != null) c.body.parts.Add(c);
				live.Add(c);
			}
		}

		static bool Movable(Collider c) {
			return c.body != null && !c.body.isKinematic;
		}

		// Colliders of one body hierarchy never push each other.
		static bool Related(Collider a, Collider b) {
			return a.body != null && b.transform.IsChildOf(a.body.transform) || b.body != null && a.transform.IsChildOf(b.body.transform);
		}

		// The boxes overlap, or come within margin of each other.
		static bool Overlap(Collider a, Collider b, float margin) {
			return a.wmin.x < b.wmax.x + margin && b.wmin.x < a.wmax.x + margin
				&& a.wmin.y < b.wmax.y + margin && b.wmin.y < a.wmax.y + margin
				&& a.wmin.z < b.wmax.z + margin && b.wmin.z < a.wmax.z + margin;
		}

		// Every pair with a body that is not one body's own, in the colliders' order: solid pairs near
		// a movable body, or overlapping pairs with a trigger.
		static void Pairs(bool triggers) {
			float margin = triggers ? 0f : ContactOffset;
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					if (a.body == b.body || (a.isTrigger || b.isTrigger) != triggers || !Overlap(a, b, margin)) continue;
					if (triggers) Touch(a, b, true);
					else if ((Movable(a) || Movable(b)) && !Related(a, b)) solid.Add(new Pair { a = a, b = b });
				}
		}

		// Pushes each movable body out of the solid colliders it overlaps, deepest overlap first, then
		// records the solid pairs still in contact.
		static void Resolve() {
			foreach (Rigidbody rb in awake) {
				if (rb.isKinematic) continue;
				for (int n = 0; n < MaxPushes; n++) {
					int best = -1, bestAxis = 0;
					float bestDepth = 0f;
					for (int i = 0; i < solid.Count; i++) {
						Pair p = solid[i];
						if (p.a.body != rb && p.b.body != rb) continue;
						int axis;
						float depth = Penetration(p.a, p.b, out axis);
						if (depth > bestDepth) {
							best = i;
							bestAxis = axis;
							bestDepth = depth;
						}
					}
					if (best < 0) break;
					Push(solid[best], bestAxis, bestDepth);
				}
			}
			foreach (Pair p in solid)
				if (Overlap(p.a, p.b, ContactOffset)) Touch(p.a, p.b, false);
		}

		// The smallest overlap of the two boxes over the three axes, 0 when apart.
		static float Penetration(Collider a, Collider b, out int axis) {
			axis = -1;
			float best = float.PositiveInfinity;
			for (int k = 0; k < 3; k++) {
				float depth = Math.Min(Collider.Axis(a.wmax, k), Collider.Axis(b.wmax, k)) - Math.Max(Collider.Axis(a.wmin, k), Collider.Axis(b.wmin, k));
				if (depth <= 0f) return 0f;
				if (depth < best) {
					best = depth;
					axis = k;
				}
			}
			return best;
		}

		// Separates the pair along the axis; two movable bodies share the push.
		static void Push(Pair p, int axis, float depth) {
			Collider a = p.a, b = p.b;
			float sign = Collider.Axis(a.wmin, axis) + Collider.Axis(a.wmax, axis) < Collider.Axis(b.wmin, axis) + Collider.Axis(b.wmax, axis) ? -1f : 1f;
			Vector3 n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			bool ma = Movable(a), mb = Movable(b);
			float share = ma && mb ? depth * 0.5f : depth;
			if (ma) Shift(a.body, n, share);
			if (mb) Shift(b.body, -n, share);
		}

		// Moves the body and its colliders' boxes along n and takes away its velocity against n.
		static void Shift(Rigidbody rb, Vector3 n, float distance) {
			Vector3 delta = n * distance;
			rb.transform.position += delta;
			foreach (Collider c in rb.parts) {
				c.wmin += delta;
				c.wmax += delta;
			}
			float into = Vector3.Dot(rb.velocity, n);
			if (into < 0f) rb.velocity -= n * into;
		}

		static void Touch(Collider a, Collider b, bool trigger) {
			int ia = a.GetInstanceID(), ib = b.GetInstanceID();
			if (ia > ib) {
				Collider c = a;
				a = b;
				b = c;
			}
			touching[(Math.Min(ia, ib), Math.Max(ia, ib), trigger)] = new Pair { a = a, b = b, trigger = trigger };
		}

		// Enter for the new pairs, Stay for the trigger pairs that go on, Exit for the trigger pairs
		// that ended while both colliders still exist.
		static void Dispatch() {
			foreach (KeyValuePair<(int, int, bool), Pair> e in touching) {
				Pair p = e.Value;
				if (p.a.destroyed || p.b.destroyed) continue;
				bool stay = touchingBefore.ContainsKey(e.Key);
				if (p.trigger) {
					string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
					Notify(p.a, p.a.body, message, p.b);
					Notify(p.b, p.b.body, message, p.a);
				} else if (!stay) {
					Notify(p.a, p.a.body, "OnCollisionEnter", new Collision(p.b));
					Notify(p.b, p.b.body, "OnCollisionEnter", new Collision(p.a));
				}
			}
			foreach (KeyValuePair<(int, int, bool), Pair> e in touchingBefore) {
				Pair p = e.Value;
				if (!p.trigger || touching.ContainsKey(e.Key) || p.a.destroyed || p.b.destroyed) continue;
				Notify(p.a, p.a.attachedRigidbody, "OnTriggerExit", p.b);
				Notify(p.b, p.b.attachedRigidbody, "OnTriggerExit", p.a);
			}
		}

		// To the scripts on the collider's object, and on its body's object when that is a parent;
		// disabled scripts receive these too, inactive objects do not.
		static void Notify(Collider self, Rigidbody rb, string message, object other) {
			SendTo(self.gameObject, message, other);
			if (rb != null && rb.gameObject != self.gameObject) SendTo(rb.gameObject, message, other);
		}

		static void SendTo(GameObject go, string message, object arg) {
			if (go.destroyed || !go.activeInHierarchy) return;
			List<Component> list = go.components;
			for (int i = 0; i < list.Count; i++) {
				MonoBehaviour mb = list[i] as MonoBehaviour;
				if (mb != null && !mb.destroyed) Messages.Send(mb, message, arg, false);
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			RaycastHit hit;
			return Cast(origin, direction, distance, layerMask, null, out hit);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(origin, direction, distance, layerMask, null, out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			return Cast(ray.origin, ray.direction, distance, layerMask, null, out hitInfo);
		}

		// Every collider on the ray, nearest first.
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) {
			List<RaycastHit> all = new List<RaycastHit>();
			RaycastHit nearest;
			Cast(origin, direction, distance, layerMask, all, out nearest);
			all.Sort((a, b) => a.distance.CompareTo(b.distance));
			return all.ToArray();
		}

		// Tests the colliders that take part and are on a layer of the mask, triggers too; a ray that
		// starts inside a collider does not hit it.
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, List<RaycastHit> all, out RaycastHit nearest) {
			nearest = new RaycastHit();
			float length = direction.magnitude;
			if (length < 1e-9f) return false;
			Vector3 dir = direction / length;
			bool found = false;
			for (int i = 0; i < colliders.Count; i++) {
				Collider c = colliders[i];
				int layer = c.gameObject.layer;
				if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0 || !c.live) continue;
				float distance;
				Vector3 normal;
				if (!c.Raycast(origin, dir, out distance, out normal) || distance > maxDistance) continue;
				RaycastHit hit = new RaycastHit(origin + dir * distance, normal, distance, c);
				if (all != null) all.Add(hit);
				if (!found || distance < nearest.distance) nearest = hit;
				found = true;
			}
			return found;
		}
	}
}
