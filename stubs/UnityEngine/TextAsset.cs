// Stand-in for UnityEngine's TextAsset: a text file asset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }
	}
}
