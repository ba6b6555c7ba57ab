// Stands in for the Unity engine: Physics (box-bounds queries, plain rigidbody steps, trigger and collision messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		/// <summary>Share of the speed into a surface that a body keeps when it bounces off.</summary>
		internal const float Bounce = 0.6f;
		/// <summary>Slower impacts than this (m/s) don't bounce; the body comes to rest.</summary>
		internal const float BounceThreshold = 1f;
		/// <summary>Bodies this close (m) still count as touching.</summary>
		internal const float Skin = 0.01f;

		private static Vector3 s_Gravity = new Vector3(0f, -9.81f, 0f);
		private static int s_SolverIterationCount = 6;
		private static readonly HashSet<long> s_Ignored = new HashSet<long>();
		private static readonly int[] s_LayerIgnore = new int[32];
		private static Dictionary<long, Touch> s_Touching = new Dictionary<long, Touch>();

		/// <summary>A pair of colliders touching in one step: a trigger overlap or a contact of two solids (normal toward a).</summary>
		private class Touch
		{
			public Collider a, b;
			public bool trigger;
			public Vector3 relativeVelocity, point, normal;
		}

		public static Vector3 gravity { get { return s_Gravity; } set { s_Gravity = value; } }
		public static int solverIterationCount { get { return s_SolverIterationCount; } set { s_SolverIterationCount = value; } }

		#region Ignoring
		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			long k = Key(collider1, collider2);
			if (ignore) s_Ignored.Add(k); else s_Ignored.Remove(k);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (ignore) { s_LayerIgnore[layer1] |= 1 << layer2; s_LayerIgnore[layer2] |= 1 << layer1; }
			else { s_LayerIgnore[layer1] &= ~(1 << layer2); s_LayerIgnore[layer2] &= ~(1 << layer1); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_LayerIgnore[layer1] & (1 << layer2)) != 0; }

		/// <summary>True when the two colliders may meet: not the same, not an ignored pair, not on ignored layers.</summary>
		internal static bool CanMeet(Collider a, Collider b)
		{
			if (a == b || a.gameObject == b.gameObject) return false;
			if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) return false;
			return s_Ignored.Count == 0 || !s_Ignored.Contains(Key(a, b));
		}

		private static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { int t = x; x = y; y = t; }
			return ((long)x << 32) | (uint)y;
		}
		#endregion

		#region Ray and overlap queries
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			hitInfo = new RaycastHit();
			if (hits.Count == 0) return false;
			hitInfo = hits[0];
			foreach (RaycastHit h in hits) if (h.distance < hitInfo.distance) hitInfo = h;
			return true;
		}
		public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Linecast(start, end, out hit, layerMask);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in Live())
				if (InMask(c, layerMask) && SegmentBoxDistance(start, end, c.bounds) <= radius) return true;
			return false;
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return CheckCapsule(position, position, radius, layerMask);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Live())
				if (InMask(c, layerMask) && SegmentBoxDistance(position, position, c.bounds) <= radius) found.Add(c);
			return found.ToArray();
		}

		/// <summary>Every collider that counts: enabled, on an active object, not destroyed.</summary>
		internal static List<Collider> Live()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c != null && c.Counts) list.Add(c);
			}
			return list;
		}

		private static bool InMask(Collider c, int layerMask) { return ((1 << c.gameObject.layer) & layerMask) != 0; }

		/// <summary>Hits of a ray on the world boxes of the colliders in the mask; triggers are hit too, a box the ray starts in is not.</summary>
		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return hits;
			foreach (Collider c in Live())
			{
				if (!InMask(c, layerMask)) continue;
				float t; Vector3 n;
				if (RayBox(origin, dir, c.bounds, out t, out n) && t <= distance)
					hits.Add(new RaycastHit(c, origin + dir * t, n, t));
			}
			return hits;
		}

		/// <summary>Slab test of a ray (unit direction) against a box: the entry distance and the normal of the face entered.</summary>
		internal static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 n)
		{
			t = 0f; n = Vector3.zero;
			Vector3 mn = b.min, mx = b.max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity, sign = 0f;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i], s = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1f; }
				if (t1 > near) { near = t1; axis = i; sign = s; }
				if (t2 < far) far = t2;
				if (near > far) return false;
			}
			if (axis < 0 || near < 0f) return false;
			t = near;
			n[axis] = sign;
			return true;
		}

		private static float PointBoxDistance(Vector3 p, Bounds b)
		{
			return (Vector3.Min(Vector3.Max(p, b.min), b.max) - p).magnitude;
		}

		/// <summary>Least distance from a segment to a box (the distance is convex along the segment, so a ternary search finds it).</summary>
		internal static float SegmentBoxDistance(Vector3 a, Vector3 b, Bounds box)
		{
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (PointBoxDistance(Vector3.LerpUnclamped(a, b, m1), box) <= PointBoxDistance(Vector3.LerpUnclamped(a, b, m2), box)) hi = m2; else lo = m1;
			}
			return PointBoxDistance(Vector3.LerpUnclamped(a, b, (lo + hi) * 0.5f), box);
		}

		/// <summary>Overlap of two boxes on each axis (negative where they are apart).</summary>
		internal static Vector3 Overlap(Bounds a, Bounds b)
		{
			return Vector3.Min(a.max, b.max) - Vector3.Max(a.min, b.min);
		}

		/// <summary>The axis of least overlap and the unit normal on it pointing from b toward a.</summary>
		internal static int LeastAxis(Bounds a, Bounds b, Vector3 overlap, out Vector3 normal)
		{
			int axis = overlap.x <= overlap.y && overlap.x <= overlap.z ? 0 : (overlap.y <= overlap.z ? 1 : 2);
			normal = Vector3.zero;
			normal[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
			return axis;
		}
		#endregion

		#region Step
		/// <summary>One fixed step: moves the non-kinematic rigidbodies, resolves their contacts with solid colliders,
		/// and sends OnTrigger*/OnCollision* Enter/Stay/Exit to both sides.</summary>
		internal static void Step(float dt)
		{
			if (dt <= 0f) return;
			List<Collider> cols = new List<Collider>();
			List<Rigidbody> owners = new List<Rigidbody>();
			foreach (Collider c in Live())
			{
				Rigidbody rb = c.attachedRigidbody;
				if (rb != null && !rb.detectCollisions) continue;
				cols.Add(c);
				owners.Add(rb);
			}
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;
			Dictionary<long, Touch> now = new Dictionary<long, Touch>();

			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody rb = (Rigidbody)o;
				if (rb.isKinematic || rb.m_Sleeping) continue;
				MoveBody(rb, dt, cols, owners, bounds, now);
			}

			// Triggers: a trigger on either side and a Rigidbody or CharacterController on either side.
			for (int i = 0; i < cols.Count; i++)
			{
				bool iMoves = owners[i] != null || cols[i] is CharacterController;
				if (!iMoves) continue;
				for (int j = 0; j < cols.Count; j++)
				{
					if (j == i) continue;
					bool jMoves = owners[j] != null || cols[j] is CharacterController;
					if (jMoves && j < i) continue;
					if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
					if (owners[i] != null && owners[i] == owners[j]) continue;
					if (!CanMeet(cols[i], cols[j])) continue;
					Vector3 ov = Overlap(bounds[i], bounds[j]);
					if (ov.x < 0f || ov.y < 0f || ov.z < 0f) continue;
					long k = Key(cols[i], cols[j]);
					if (!now.ContainsKey(k)) now[k] = new Touch { a = cols[i], b = cols[j], trigger = true };
				}
			}

			Dictionary<long, Touch> before = s_Touching;
			s_Touching = now;
			foreach (KeyValuePair<long, Touch> kv in now)
				Send(kv.Value, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<long, Touch> kv in before)
				if (!now.ContainsKey(kv.Key) && kv.Value.a.Counts && kv.Value.b.Counts) Send(kv.Value, "Exit");
		}

		/// <summary>Moves one body over dt in enough sub-steps that it does not pass through things, pushing it out of
		/// solid colliders along the axis of least overlap and turning its velocity back on that axis with some loss.</summary>
		private static void MoveBody(Rigidbody rb, float dt, List<Collider> cols, List<Rigidbody> owners, Bounds[] bounds, Dictionary<long, Touch> now)
		{
			List<int> mine = new List<int>();
			float size = float.MaxValue;
			for (int i = 0; i < cols.Count; i++)
			{
				if (owners[i] != rb) continue;
				mine.Add(i);
				if (!cols[i].isTrigger) { Vector3 s = bounds[i].size; size = Mathf.Min(size, Mathf.Min(s.x, Mathf.Min(s.y, s.z))); }
			}
			int steps = 1;
			if (size < float.MaxValue)
				steps = Mathf.Clamp(Mathf.CeilToInt(rb.m_Velocity.magnitude * dt / Mathf.Max(0.05f, size * 0.5f)), 1, 16);
			float h = dt / steps;
			for (int s = 0; s < steps; s++)
			{
				rb.Integrate(h);
				Refresh(rb, cols, owners, bounds);
				foreach (int i in mine)
				{
					if (cols[i].isTrigger) continue;
					for (int j = 0; j < cols.Count; j++)
					{
						if (owners[j] == rb || cols[j].isTrigger) continue;
						CharacterController cc = cols[j] as CharacterController;
						if (cc != null && !cc.detectCollisions) continue;
						if (!CanMeet(cols[i], cols[j])) continue;
						Contact(rb, i, j, cols, owners, bounds, now);
					}
				}
			}
		}

		private static void Contact(Rigidbody rb, int i, int j, List<Collider> cols, List<Rigidbody> owners, Bounds[] bounds, Dictionary<long, Touch> now)
		{
			Vector3 ov = Overlap(bounds[i], bounds[j]);
			if (ov.x < -Skin || ov.y < -Skin || ov.z < -Skin) return;
			Vector3 n;
			int axis = LeastAxis(bounds[i], bounds[j], ov, out n);
			Rigidbody other = owners[j];
			bool otherMoves = other != null && !other.isKinematic;
			CharacterController cc = cols[j] as CharacterController;
			Vector3 vb = otherMoves ? other.m_Velocity : (cc != null ? cc.velocity : Vector3.zero);
			Vector3 rel = rb.m_Velocity - vb;
			float pen = ov[axis];
			if (pen > 0f)
			{
				float ma = Mathf.Max(rb.mass, 1e-4f), mb = otherMoves ? Mathf.Max(other.mass, 1e-4f) : 0f;
				if (otherMoves)
				{
					rb.transform.position += n * (pen * mb / (ma + mb));
					other.transform.position -= n * (pen * ma / (ma + mb));
					Refresh(other, cols, owners, bounds);
				}
				else rb.transform.position += n * pen;
				Refresh(rb, cols, owners, bounds);
				float vn = Vector3.Dot(rel, n);
				if (vn < 0f)
				{
					float e = -vn > BounceThreshold ? Bounce : 0f;
					float jImpulse = -(1f + e) * vn / (1f / ma + (otherMoves ? 1f / mb : 0f));
					rb.m_Velocity += n * (jImpulse / ma);
					if (otherMoves) { other.m_Velocity -= n * (jImpulse / mb); other.m_Sleeping = false; }
					// Some friction along the surface.
					Vector3 tangent = rb.m_Velocity - n * Vector3.Dot(rb.m_Velocity, n);
					rb.m_Velocity -= tangent * 0.02f;
				}
			}
			long k = Key(cols[i], cols[j]);
			if (!now.ContainsKey(k))
			{
				Vector3 lo = Vector3.Max(bounds[i].min, bounds[j].min), hi = Vector3.Min(bounds[i].max, bounds[j].max);
				now[k] = new Touch { a = cols[i], b = cols[j], relativeVelocity = rel, point = (lo + hi) * 0.5f, normal = n };
			}
		}

		/// <summary>Recomputes the cached boxes of a body's colliders after it moved.</summary>
		private static void Refresh(Rigidbody rb, List<Collider> cols, List<Rigidbody> owners, Bounds[] bounds)
		{
			for (int i = 0; i < cols.Count; i++) if (owners[i] == rb) bounds[i] = cols[i].bounds;
		}

		private static void Send(Touch t, string phase)
		{
			if (t.trigger)
			{
				Deliver(t.a, "OnTrigger" + phase, t.b);
				Deliver(t.b, "OnTrigger" + phase, t.a);
			}
			else
			{
				Deliver(t.a, "OnCollision" + phase, new Collision(t.b, t.relativeVelocity, new ContactPoint[] { new ContactPoint(t.point, t.normal, t.a, t.b) }));
				Deliver(t.b, "OnCollision" + phase, new Collision(t.a, -t.relativeVelocity, new ContactPoint[] { new ContactPoint(t.point, -t.normal, t.b, t.a) }));
			}
		}

		/// <summary>Sends a physics message to the collider's object and, when the body is on another object, to the body's too.</summary>
		private static void Deliver(Collider self, string message, object arg)
		{
			if (!self) return;
			GameObject go = self.gameObject;
			if (go && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody rb = self ? self.attachedRigidbody : null;
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Forgets everything a run left behind (ignored pairs, layer matrix, touching pairs, gravity); for Engine.Reset.</summary>
		internal static void Reset()
		{
			s_Gravity = new Vector3(0f, -9.81f, 0f);
			s_SolverIterationCount = 6;
			s_Ignored.Clear();
			Array.Clear(s_LayerIgnore, 0, s_LayerIgnore.Length);
			s_Touching = new Dictionary<long, Touch>();
		}
		#endregion
	}
}
