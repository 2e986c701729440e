// Stand-in for UnityEngine's AudioSource and AudioRolloffMode: keeps the playing state; time runs with unscaled time while playing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;
		float startOffset;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioRolloffMode rolloffMode { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		public bool isPlaying
		{
			get
			{
				if (playing && clip != null && clip.length > 0f && !loop && Time.unscaledTime - startTime + startOffset >= clip.length) playing = false;
				return playing;
			}
		}

		public float time
		{
			get
			{
				if (!isPlaying) return startOffset;
				float t = Time.unscaledTime - startTime + startOffset;
				return clip != null && clip.length > 0f && loop ? t % clip.length : t;
			}
			set
			{
				startOffset = value;
				startTime = Time.unscaledTime;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startTime = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
			startOffset = 0f;
		}

		/// <summary>
		/// Empty here; Unity plays the clip once on this source, over whatever is already playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public enum AudioRolloffMode
	{
		Linear = 1
	}
}
