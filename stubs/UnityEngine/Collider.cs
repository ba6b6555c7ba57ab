// Stands in for the Unity engine: Collider (base of the colliders; world bounds, enabled, trigger flag, ray test against the bounds).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		/// <summary>The world axis-aligned box of this collider; every query of the stand-in works on it.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The Rigidbody on this object or the nearest parent, else null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t; Vector3 n;
			if (!Physics.RayBox(ray.origin, ray.direction.normalized, bounds, out t, out n) || t > distance) return false;
			hitInfo = new RaycastHit(this, ray.origin + ray.direction.normalized * t, n, t);
			return true;
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			return Vector3.Min(Vector3.Max(position, b.min), b.max);
		}

		/// <summary>True when the collider takes part in physics: not destroyed, enabled and on an object active in the hierarchy.</summary>
		internal bool Counts { get { return this && m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

		/// <summary>World box of a local box (center, size) of this transform: the box of its eight transformed corners.</summary>
		internal Bounds LocalBoxToWorld(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Vector3 h = size * 0.5f;
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>World box of a capsule (local center, radius, height, axis 0/1/2 = x/y/z) of this transform.</summary>
		internal Bounds CapsuleToWorld(Vector3 center, float radius, float height, int direction)
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			float sa = Mathf.Abs(s[direction]);
			float sr = 0f;
			for (int i = 0; i < 3; i++) if (i != direction) sr = Mathf.Max(sr, Mathf.Abs(s[i]));
			float r = radius * sr;
			float half = Mathf.Max(0f, height * 0.5f * sa - r);
			Vector3 axis = Vector3.zero;
			axis[direction] = 1f;
			Vector3 c = t.TransformPoint(center);
			Vector3 d = t.TransformDirection(axis) * half;
			Vector3 min = Vector3.Min(c - d, c + d) - Vector3.one * r;
			Vector3 max = Vector3.Max(c - d, c + d) + Vector3.one * r;
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
