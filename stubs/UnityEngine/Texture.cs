// Stand-in for UnityEngine's Texture, Texture2D and Font (Unity engine is not here). A Texture2D
// keeps its pixels (RGBA, 4 bytes a pixel in raw form) and can encode them as PNG.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Unity's TextureFormat has many more members; this one has only these three, and none of them
	/// changes how this stub stores pixels.
	/// </summary>
	public enum TextureFormat { RGBA32, ARGB32, RGB24 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Font : Object { }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(1f, 1f, 1f, 1f);
		}

		// Only mip level 0 is kept.
		public Color[] GetPixels(int miplevel) { return (Color[])pixels.Clone(); }
		/// <summary>
		/// A colour array of the wrong length is copied only as far as both arrays reach, where
		/// Unity rejects an array whose length does not match the texture.
		/// </summary>
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Does nothing, since pixels are read straight from the array; in Unity it uploads the
		/// changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		// Wraps around at the edges (Unity's default repeat mode).
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width - 0.5f, fy = v * height - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), tx), b = Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), tx);
			return Lerp(a, b, ty);
		}
		Color Pixel(int x, int y) { x = ((x % width) + width) % width; y = ((y % height) + height) % height; return pixels[y * width + x]; }
		static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }

		/// <summary>
		/// Always 4 bytes a pixel in RGBA order, whatever the format, while Unity gives the bytes
		/// in the texture's own format.
		/// </summary>
		public byte[] GetRawTextureData()
		{
			byte[] raw = new byte[pixels.Length * 4];
			for (int i = 0; i < pixels.Length; i++)
			{
				raw[i * 4] = ToByte(pixels[i].r); raw[i * 4 + 1] = ToByte(pixels[i].g);
				raw[i * 4 + 2] = ToByte(pixels[i].b); raw[i * 4 + 3] = ToByte(pixels[i].a);
			}
			return raw;
		}

		public void LoadRawTextureData(byte[] data)
		{
			for (int i = 0; i < pixels.Length && i * 4 + 3 < data.Length; i++)
				pixels[i] = new Color(data[i * 4] / 255f, data[i * 4 + 1] / 255f, data[i * 4 + 2] / 255f, data[i * 4 + 3] / 255f);
		}

		static byte ToByte(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }

		// 8-bit RGBA PNG; row 0 of the texture is the bottom row of the image.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			byte[] px = GetRawTextureData();
			for (int y = height - 1; y >= 0; y--) { raw.WriteByte(0); raw.Write(px, y * width * 4, width * 4); }
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, ~crc);
			s.Write(tail, 0, 4);
		}
	}
}
