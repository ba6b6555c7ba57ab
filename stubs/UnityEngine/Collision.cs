// Stands in for the Unity engine: Collision and ContactPoint (what OnCollisionEnter/Stay/Exit receive).
using System;

namespace UnityEngine
{
	public struct ContactPoint
	{
		private Vector3 m_Point;
		private Vector3 m_Normal;
		private Collider m_This;
		private Collider m_Other;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			m_Point = point; m_Normal = normal; m_This = thisCollider; m_Other = otherCollider;
		}

		public Vector3 point { get { return m_Point; } }
		/// <summary>Points from the other collider toward this one.</summary>
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	public class Collision
	{
		private Collider m_Collider;
		private Vector3 m_RelativeVelocity;
		private ContactPoint[] m_Contacts;

		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			m_Collider = other; m_RelativeVelocity = relativeVelocity; m_Contacts = contacts;
		}

		/// <summary>The other collider.</summary>
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
		public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
		public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
		/// <summary>Velocity of this body relative to the other at the contact.</summary>
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}
}
