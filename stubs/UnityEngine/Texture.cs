// Stands in for the Unity engine: Texture (size and sampling settings as data), FilterMode, TextureWrapMode.
namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		internal int m_Width, m_Height;

		protected Texture() { }

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
		public float mipMapBias;
		public Vector2 texelSize { get { return new Vector2(m_Width == 0 ? 0 : 1f / m_Width, m_Height == 0 ? 0 : 1f / m_Height); } }
	}
}
