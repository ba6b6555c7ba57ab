// Stands in for the Unity engine: CapsuleCollider (bounds of a capsule of center, radius, height and axis in the transform's space).
using System;

namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		/// <summary>The capsule's axis: 0 = x, 1 = y, 2 = z.</summary>
		public int direction = 1;

		public override Bounds bounds { get { return CapsuleToWorld(center, radius, height, direction); } }
	}
}
