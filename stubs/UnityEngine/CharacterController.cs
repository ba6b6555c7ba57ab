// Stands in for the Unity engine: CharacterController (an upright capsule collider; Move moves the transform and stops at solid colliders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public float slopeLimit = 45f;
		public float stepOffset = 0.3f;
		public bool detectCollisions = true;
		internal CollisionFlags m_Flags;
		internal Vector3 m_Velocity;
		internal float m_FallSpeed;

		public override Bounds bounds { get { return CapsuleToWorld(center, radius, height, 1); } }

		public bool isGrounded { get { return (m_Flags & CollisionFlags.Below) != 0; } }
		public CollisionFlags collisionFlags { get { return m_Flags; } }
		public Vector3 velocity { get { return m_Velocity; } }

		/// <summary>Moves by motion, then pushes out of every solid collider it overlaps along the axis of least
		/// overlap (colliders of moving rigidbodies are stepped over). Standing on something counts as Below.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!Counts) return CollisionFlags.None;
			Vector3 start = transform.position;
			transform.position = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> solids = new List<Collider>();
			foreach (Collider c in Physics.Live())
			{
				if (c == this || c.isTrigger || !Physics.CanMeet(this, c)) continue;
				Rigidbody rb = c.attachedRigidbody;
				if (rb != null && (!rb.isKinematic || !rb.detectCollisions)) continue;
				CharacterController cc = c as CharacterController;
				if (cc != null && !cc.detectCollisions) continue;
				solids.Add(c);
			}
			for (int pass = 0; pass < 3; pass++)
			{
				bool pushed = false;
				foreach (Collider c in solids)
				{
					Bounds a = bounds, b = c.bounds;
					Vector3 ov = Physics.Overlap(a, b);
					if (ov.x <= 0f || ov.y <= 0f || ov.z <= 0f) continue;
					Vector3 n;
					int axis = Physics.LeastAxis(a, b, ov, out n);
					// A ledge no higher than stepOffset above the feet is stepped onto.
					if (axis != 1 && b.max.y - a.min.y <= stepOffset && a.center.y > b.max.y) { axis = 1; n = Vector3.up; ov.y = b.max.y - a.min.y; }
					transform.position += n * ov[axis];
					flags |= axis != 1 ? CollisionFlags.Sides : (n.y > 0f ? CollisionFlags.Below : CollisionFlags.Above);
					pushed = true;
				}
				if (!pushed) break;
			}
			// Resting on a surface (within the skin) counts as grounded.
			if ((flags & CollisionFlags.Below) == 0)
			{
				Bounds a = bounds;
				foreach (Collider c in solids)
				{
					Bounds b = c.bounds;
					Vector3 ov = Physics.Overlap(a, b);
					if (ov.x > 0f && ov.z > 0f && Mathf.Abs(a.min.y - b.max.y) <= Physics.Skin && a.center.y > b.max.y) { flags |= CollisionFlags.Below; break; }
				}
			}
			m_Flags = flags;
			float dt = Time.deltaTime;
			m_Velocity = dt > 0f ? (transform.position - start) / dt : Vector3.zero;
			return flags;
		}

		/// <summary>Moves at speed (per second) on the ground plane, falling under gravity; true when grounded.</summary>
		public bool SimpleMove(Vector3 speed)
		{
			float dt = Time.deltaTime;
			m_FallSpeed = isGrounded ? 0f : m_FallSpeed + Physics.gravity.y * dt;
			Move(new Vector3(speed.x, m_FallSpeed, speed.z) * dt);
			return isGrounded;
		}
	}
}
