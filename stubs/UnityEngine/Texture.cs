// Stand-in for UnityEngine's Texture: the size of an image asset.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int widthField;
		internal int heightField;

		public int width { get { return widthField; } }
		public int height { get { return heightField; } }
	}
}
