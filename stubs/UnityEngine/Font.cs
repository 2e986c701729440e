// Stand-in for UnityEngine's Font: a font asset.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
