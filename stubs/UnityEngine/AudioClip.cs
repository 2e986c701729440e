// Stand-in for UnityEngine's AudioClip: a sound asset with a length (0 when unknown).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip() { }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { objectName = name, length = (float)lengthSamples / frequency };
		}
	}
}
