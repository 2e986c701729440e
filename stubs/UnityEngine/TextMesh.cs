// Stand-in for UnityEngine's TextMesh: 3D text that keeps its text.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
}
