// Stand-in for UnityEngine's Texture2D and TextureFormat: an image that holds its pixels.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal Color[] pixels;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			widthField = width;
			heightField = height;
			format = textureFormat;
			pixels = new Color[width * height];
		}

		internal override void AfterClone()
		{
			base.AfterClone();
			pixels = (Color[])pixels.Clone();
		}

		public Color GetPixel(int x, int y)
		{
			// Always clamps. Unity clamps or repeats according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, widthField - 1);
			y = Mathf.Clamp(y, 0, heightField - 1);
			return pixels[y * widthField + x];
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * widthField + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(colors, row * blockWidth, pixels, (y + row) * widthField + x, blockWidth);
		}

		/// <summary>
		/// Empty here. Unity uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public enum TextureFormat
	{
		RGBA32 = 4,
		ARGB32 = 5
	}
}
