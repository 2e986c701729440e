// Stand-in for UnityEngine's AudioListener: the ear of the scene.
namespace UnityEngine
{
	public sealed class AudioListener : Behaviour
	{
	}
}
