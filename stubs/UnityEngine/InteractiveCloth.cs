// Stands in for the Unity engine: InteractiveCloth (a data holder; no cloth is simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class InteractiveCloth : Component
	{
		internal bool m_Enabled = true;
		internal List<Collider> m_Attached = new List<Collider>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public void AttachToCollider(Collider collider) { AttachToCollider(collider, false, false); }
		public void AttachToCollider(Collider collider, bool tearable) { AttachToCollider(collider, tearable, false); }
		/// <summary>
		/// Both flags are ignored here; Unity uses them for tearing and two-way coupling.
		/// </summary>
		public void AttachToCollider(Collider collider, bool tearable, bool twoWayInteraction)
		{
			if (collider != null && !m_Attached.Contains(collider)) m_Attached.Add(collider);
		}
		public void DetachFromCollider(Collider collider) { m_Attached.Remove(collider); }
	}
}
