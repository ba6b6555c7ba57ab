// Stands in for the Unity engine: TextMesh (text and its settings as data; nothing is drawn), TextAnchor, TextAlignment.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public float offsetZ;
		public bool richText = true;
	}
}
