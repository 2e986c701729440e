// Stand-in for UnityEngine's AnimatorUpdateMode: which clock an Animator runs on.
namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		UnscaledTime = 2
	}
}
