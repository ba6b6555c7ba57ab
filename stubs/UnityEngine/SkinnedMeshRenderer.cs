// Stands in for the Unity engine: SkinnedMeshRenderer (a Renderer holding its mesh and bones; nothing is drawn).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public bool updateWhenOffscreen;

		internal override Bounds LocalBounds()
		{
			if (sharedMesh != null && sharedMesh.vertexCount > 0) return sharedMesh.bounds;
			return base.LocalBounds();
		}
	}
}
