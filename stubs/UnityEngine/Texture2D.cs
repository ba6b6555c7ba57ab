// Stands in for the Unity engine: Texture2D (real pixels in memory; nothing is uploaded or drawn), TextureFormat.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14,
		PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Full float colors whatever the format, so no precision or channel is lost the way
		/// Unity's formats such as RGB24 lose them.
		/// </summary>
		internal Color[] m_Pixels;
		internal TextureFormat m_Format;
		internal bool m_MipMap;

		Texture2D() : this(2, 2) { }

		/// <summary>A new texture; its pixels start white (a blank placeholder).</summary>
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			m_Format = format;
			m_MipMap = mipmap;
			Alloc(width, height);
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
		}

		void Alloc(int w, int h)
		{
			m_Width = Math.Max(0, w);
			m_Height = Math.Max(0, h);
			m_Pixels = new Color[m_Width * m_Height];
		}

		public override int width { get { return m_Width; } set { Resize(value, m_Height); } }
		public override int height { get { return m_Height; } set { Resize(m_Width, value); } }
		public TextureFormat format { get { return m_Format; } }
		/// <summary>
		/// Always 1, even for a mipmapped texture; Unity counts every mip level.
		/// </summary>
		public int mipmapCount { get { return 1; } }

		#region Pixels
		int Wrap(int v, int size)
		{
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
			v %= size;
			return v < 0 ? v + size : v;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0) return new Color(0, 0, 0, 0);
			return m_Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = color;
		}

		/// <summary>Bilinear sample at normalized coordinates (0..1).</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(a, b, ty);
		}

		public Color[] GetPixels() { return GetPixels(0); }
		/// <summary>
		/// The level is ignored: the whole base image comes back whatever level is asked, unlike
		/// Unity.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return (Color[])m_Pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return GetPixels(x, y, blockWidth, blockHeight, 0); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
				throw new ArgumentException("Texture2D.GetPixels: the block is outside the texture");
			Color[] r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(m_Pixels, (y + j) * m_Width + x, r, j * blockWidth, blockWidth);
			return r;
		}

		public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
		public void SetPixels(Color[] colors, int miplevel) { SetPixels(0, 0, m_Width, m_Height, colors, miplevel); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) { SetPixels(x, y, blockWidth, blockHeight, colors, 0); }
		/// <summary>
		/// miplevel is ignored here; Unity writes to the chosen mip level.
		/// </summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Texture2D.SetPixels: array size is wrong");
			if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
				throw new ArgumentException("Texture2D.SetPixels: the block is outside the texture");
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, m_Pixels, (y + j) * m_Width + x, blockWidth);
		}

		/// <summary>Nothing to upload: the pixels are already what GetPixels reads.</summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// makeNoLongerReadable is ignored, so the pixels stay readable afterwards, while Unity
		/// would refuse to read them.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Resizes; the pixels are undefined afterwards in Unity and start white here.</summary>
		public bool Resize(int width, int height)
		{
			Alloc(width, height);
			for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
			return true;
		}
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { m_Format = format; m_MipMap = hasMipMap; return Resize(width, height); }

		/// <summary>Copies from the active RenderTexture (or the screen); nothing is ever drawn there, so it reads transparent black.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture src = RenderTexture.active;
			int w = (int)source.width, h = (int)source.height, sx = (int)source.x, sy = (int)source.y;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
					SetPixel(destX + i, destY + j, src != null ? src.GetPixel(sx + i, sy + j) : new Color(0, 0, 0, 0));
		}
		#endregion
	}
}
