/*
 * When the arena starts, plays one clip picked at random from BackgroundMusic through
 * AudioManager, or calls PlayMusic with null, 0 and false when the array is null or empty.
 */
using UnityEngine;

public class ArenaSpecificAudio : SingletonMonoBehaviour<ArenaSpecificAudio>
{
    public AudioClip[] BackgroundMusic;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        if (BackgroundMusic != null && BackgroundMusic.Length > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index runs from 0
            // to Length - 1.
            SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(BackgroundMusic[UnityEngine.Random.Range(0, BackgroundMusic.Length)], 0.2f, true);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(null, 0, false);
        }
    }
}
