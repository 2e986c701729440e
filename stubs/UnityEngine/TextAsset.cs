// Stand-in for UnityEngine's TextAsset: a text file asset.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset() : this("") { }

		public TextAsset(string text) { this.text = text; }
	}
}
