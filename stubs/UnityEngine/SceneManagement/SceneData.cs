// Stand-in for the engine's record of one loaded scene (what UnityEngine.SceneManagement.Scene points at).
namespace UnityEngine.SceneManagement
{
	internal sealed class SceneData
	{
		internal readonly string name;

		internal SceneData(string name) { this.name = name; }
	}
}
