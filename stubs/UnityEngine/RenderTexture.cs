// Stand-in for UnityEngine's RenderTexture and RenderTextureFormat: a render target (nothing is drawn into it here).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			widthField = width;
			heightField = height;
			this.depth = depth;
			this.format = format;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		Default = 7
	}
}
