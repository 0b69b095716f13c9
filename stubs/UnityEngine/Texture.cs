// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat, FilterMode, TextureWrapMode (engine not available here): pixels kept in memory, nothing drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum FilterMode { Bilinear = 1 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		public TextureFormat format { get; private set; }

		void Resize(int w, int h)
		{
			width = Math.Max(w, 1); height = Math.Max(h, 1);
			m_Pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y) { return m_Pixels[Wrap(y, height) * width + Wrap(x, width)]; }

		int Wrap(int i, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return i < 0 ? 0 : (i >= size ? size - 1 : i);
			i %= size; return i < 0 ? i + size : i;
		}

		// u, v in 0..1 (texel centres at (i + 0.5) / size), filtered between the four nearest texels.
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width - 0.5f, fy = v * height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}

		// Level 0 is the image; a smaller mip level is sampled from it (nearest texel).
		public Color[] GetPixels(int miplevel)
		{
			if (miplevel <= 0) return (Color[])m_Pixels.Clone();
			int w = Math.Max(width >> miplevel, 1), h = Math.Max(height >> miplevel, 1);
			Color[] res = new Color[w * h];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					res[y * w + x] = m_Pixels[(y * height / h) * width + x * width / w];
			return res;
		}

		// Only level 0 is kept (smaller levels are not stored here).
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (miplevel != 0) return;
			if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Texture2D.SetPixels: array size does not match the texture (" + width + "x" + height + ")");
			Array.Copy(colors, m_Pixels, colors.Length);
		}

		public void Apply() { }

		// Nothing is rendered here, so the screen reads as opaque black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width, h = (int)source.height;
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + h, height); y++)
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + w, width); x++)
					m_Pixels[y * width + x] = Color.black;
		}

		// Not a real PNG: the raw pixels, 3 bytes a pixel for RGB24, 4 (RGBA) otherwise.
		public byte[] EncodeToPNG()
		{
			int n = format == TextureFormat.RGB24 ? 3 : 4;
			byte[] res = new byte[m_Pixels.Length * n];
			for (int i = 0; i < m_Pixels.Length; i++)
			{
				Color c = m_Pixels[i];
				res[i * n] = ToByte(c.r); res[i * n + 1] = ToByte(c.g); res[i * n + 2] = ToByte(c.b);
				if (n == 4) res[i * n + 3] = ToByte(c.a);
			}
			return res;
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
	}
}
