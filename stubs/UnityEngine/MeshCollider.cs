// Stands in for the Unity engine: MeshCollider (no mesh; its bounds are a unit box scaled, turned and placed by the transform).
using System;

namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public bool convex;
		public bool smoothSphereCollisions;

		public override Bounds bounds { get { return LocalBoxToWorld(Vector3.zero, Vector3.one); } }
	}
}
