// Stands in for the Unity engine: RenderTexture (size, format and a blank pixel area nothing draws into), RenderTextureFormat.
namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, DefaultHDR = 9, RFloat = 14, RHalf = 15, R8 = 16 }

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public int depth;
		public RenderTextureFormat format;
		public bool useMipMap;
		public bool isPowerOfTwo;
		public bool isCubemap;
		internal bool m_Created;

		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		/// <summary>
		/// Only sets a flag; Unity allocates the texture on the GPU here.
		/// </summary>
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() { return m_Created; }
		public void DiscardContents() { }
		public void MarkRestoreExpected() { }

		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }
		/// <summary>
		/// Each call makes a new texture, while Unity reuses pooled ones given back through
		/// ReleaseTemporary.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			RenderTexture rt = new RenderTexture(width, height, depthBuffer, format);
			rt.Create();
			return rt;
		}
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }

		/// <summary>Nothing is drawn into a render texture: every pixel is transparent black.</summary>
		internal Color GetPixel(int x, int y) { return new Color(0, 0, 0, 0); }
	}
}
