// Stands in for the Unity engine: BoxCollider (a box of center and size in the transform's space).
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return LocalBoxToWorld(center, size); } }
	}
}
