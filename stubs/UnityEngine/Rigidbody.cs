// Stands in for the Unity engine: Rigidbody (plain velocity + gravity motion, moved by Physics.Step).
using System;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		internal Vector3 m_Velocity;
		internal Vector3 m_AngularVelocity;
		internal bool m_Sleeping;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public float maxAngularVelocity = 7f;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; m_Sleeping = false; } }
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; m_Sleeping = false; } }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>
		/// Sets the transform at once; Unity moves the body there during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			// The velocity changes at once; Unity accumulates forces and applies them in the next
			// physics step.
			velocity += Change(force, mode);
		}

		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			angularVelocity += Change(torque, mode);
		}

		public void Sleep() { m_Sleeping = true; }
		public void WakeUp() { m_Sleeping = false; }
		public bool IsSleeping() { return m_Sleeping; }

		/// <summary>The velocity change a force gives over one fixed step, as PhysX integrates it.</summary>
		private Vector3 Change(Vector3 f, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / m;
				case ForceMode.VelocityChange: return f;
				default: return f * (Time.fixedDeltaTime / m);
			}
		}

		/// <summary>Moves the body by its velocity and gravity over dt (called by Physics.Step).</summary>
		internal void Integrate(float dt)
		{
			if (useGravity) m_Velocity += Physics.gravity * dt;
			if (drag > 0f) m_Velocity *= Mathf.Clamp01(1f - drag * dt);
			if (angularDrag > 0f) m_AngularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			m_AngularVelocity = Vector3.ClampMagnitude(m_AngularVelocity, maxAngularVelocity);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) m_Velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) m_Velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) m_Velocity.z = 0f;
			transform.position += m_Velocity * dt;
			float w = m_AngularVelocity.magnitude;
			// Any one frozen rotation axis stops all rotation here, whereas Unity freezes only the
			// axes that are named.
			if (w > 1e-6f && (constraints & RigidbodyConstraints.FreezeRotation) == 0)
				transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, m_AngularVelocity / w) * transform.rotation;
		}
	}
}
