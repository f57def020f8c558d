// Plain stand-in for Unity's engine: Texture, Texture2D and RenderTexture holding pixels (8 bits a channel,
// row 0 at the bottom), Graphics.Blit, Sprite; PNG through BigGustave.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		internal int m_Width, m_Height;
		internal Color32[] m_Pixels;
		public int anisoLevel = 1;

		public int width => m_Width;
		public int height => m_Height;

		// the pixel store, made on first use
		internal Color32[] Pixels => m_Pixels ??= new Color32[m_Width * m_Height];
		internal void Resize(int w, int h) { m_Width = Math.Max(w, 0); m_Height = Math.Max(h, 0); m_Pixels = null; }

		internal Color32 Sample(int x, int y)
		{
			if (m_Width == 0 || m_Height == 0) return default;
			return Pixels[Mod(y, m_Height) * m_Width + Mod(x, m_Width)]; // repeat mode
		}
		internal static int Mod(int a, int n) => ((a % n) + n) % n;
	}

	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.RGBA32;

		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The mipmap argument is ignored in this stub, while Unity gives the texture a mip chain
		/// when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); this.format = format; }

		public Color GetPixel(int x, int y) => Sample(x, y);
		// wraps its coordinates, as Unity's default repeat mode
		public void SetPixel(int x, int y, Color c)
		{
			if (m_Width == 0 || m_Height == 0) return;
			Pixels[Mod(y, m_Height) * m_Width + Mod(x, m_Width)] = c;
		}
		/// <summary>
		/// In this stub Apply does nothing, unlike Unity, which uploads the changed pixels to the
		/// GPU. Here SetPixel already writes the one pixel store that Blit and EncodeToPNG read.
		/// </summary>
		public void Apply() { }

		// copies the rect of RenderTexture.active to (destX, destY)
		public void ReadPixels(Rect source, int destX, int destY)
		{
			// With no active RenderTexture this stub copies nothing, whereas Unity reads from the
			// screen.
			var src = RenderTexture.active;
			if (src == null) return;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
					if (fx < 0 || fy < 0 || fx >= src.width || fy >= src.height || tx < 0 || ty < 0 || tx >= m_Width || ty >= m_Height) continue;
					Color32 c = src.Pixels[fy * src.width + fx];
					if (format == TextureFormat.RGB24) c.a = 255;
					Pixels[ty * m_Width + tx] = c;
				}
		}

		public byte[] EncodeToPNG()
		{
			var png = PngBuilder.Create(Math.Max(m_Width, 1), Math.Max(m_Height, 1), format != TextureFormat.RGB24);
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = Pixels[y * m_Width + x];
					png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, m_Height - 1 - y);
				}
			return png.Save();
		}

		// reads a PNG; the texture takes the image's size
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { Resize(8, 8); for (int i = 0; i < Pixels.Length; i++) Pixels[i] = new Color32(255, 0, 255, 255); return false; }
			Resize(png.Width, png.Height);
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++)
				{
					Pixel p = png.GetPixel(x, m_Height - 1 - y);
					Pixels[y * m_Width + x] = new Color32(p.R, p.G, p.B, png.HasAlphaChannel ? p.A : (byte)255);
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public bool useMipMap;

		public RenderTexture(int width, int height, int depth) { Resize(width, height); this.depth = depth; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

		/// <summary>
		/// This stub always returns true and allocates nothing, because the pixel store is made on
		/// first use. Unity returns whether the texture could actually be created.
		/// </summary>
		public bool Create() { return true; }
		public void MarkRestoreExpected() { }
	}

	public static class Graphics
	{
		// copies src into dst (nearest sample when the sizes differ); the material draws nothing more
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (source == null || dest == null || dest.width == 0 || dest.height == 0) return;
			var to = dest.Pixels;
			int w = dest.width, h = dest.height, sw = source.width, sh = source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
					to[y * w + x] = sw == 0 || sh == 0 ? default : source.Pixels[(y * sh / h) * sw + x * sw / w];
		}
	}

	public class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot; // in pixels from the rect's corner
		float m_PixelsPerUnit;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		// pivot is normalised (0.5, 0.5 = the middle)
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite
		{
			m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit,
			name = texture != null ? texture.name : ""
		};

		public Rect textureRect => m_Rect;
		// local bounds: the rect in units around the pivot
		public Bounds bounds => new Bounds(
			new Vector3((m_Rect.width / 2f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height / 2f - m_Pivot.y) / m_PixelsPerUnit, 0),
			new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0));
	}
}
