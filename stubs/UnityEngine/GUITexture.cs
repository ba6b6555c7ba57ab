// Stands in for the Unity engine: GUITexture (texture, colour and inset as data; nothing is drawn).
namespace UnityEngine
{
	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public int border;

		public bool HitTest(Vector3 screenPosition) { return false; }
		public Rect GetScreenRect() { return pixelInset; }
	}
}
