// Stand-in for UnityEngine's RenderTexture and RenderTextureFormat: a render target (nothing is drawn into it here).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			widthField = width;
			heightField = height;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}
}
