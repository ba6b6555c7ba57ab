// Stands in for the Unity engine: MeshRenderer (a Renderer drawing its MeshFilter's mesh; nothing is drawn).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
