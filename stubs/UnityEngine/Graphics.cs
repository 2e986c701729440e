// Stand-in for UnityEngine's Graphics: copies pixel regions between Texture2Ds.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void CopyTexture(Texture src, int srcElement, int srcMip, int srcX, int srcY, int srcWidth, int srcHeight, Texture dst, int dstElement, int dstMip, int dstX, int dstY)
		{
			// srcElement, srcMip, dstElement and dstMip are ignored here, unlike Unity.
			if (!(src is Texture2D from) || !(dst is Texture2D to)) return;
			for (int row = 0; row < srcHeight; row++)
				for (int col = 0; col < srcWidth; col++)
					to.pixels[(dstY + row) * to.widthField + dstX + col] = from.pixels[(srcY + row) * from.widthField + srcX + col];
		}
	}
}
