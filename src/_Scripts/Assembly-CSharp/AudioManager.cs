using System.Collections;
using UnityEngine;

/// <summary>
/// Class that represents the audio source we're working with to handle all music and sfx
/// 
/// Music and SFX have different audio sources, but are essentially the same.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager> {



    #region VARIABLES
    /// <summary>
    /// Place where we will play all our crowd sounds
    /// </summary>
    public AudioSource OneOffSourceForCrowds;

    /// <summary>
    /// Place where we will play all our sound effects in game
    /// </summary>
    public AudioSource OneOffSource;

    /// <summary>
    /// Place where we will play all of our footsteps
    /// </summary>
    public AudioSource FootstepsSource;

    /// <summary>
    /// Place where we play all of our music in game
    /// </summary>
    public AudioSource MusicSource;

    /// <summary>
    /// Place where we are playing thunderfx on the src.
    /// </summary>
    public AudioSource[] ThunderBoltSfxSources;

    private float LocalMusicVolume = 1;

    public AudioClip[] UISelectorMoveClip;
    public AudioClip[] UISelectAcceptClip;
    public AudioClip[] UIErrorClip;
    public float FoostepFrequency;
    public float RunFootstepFrequency;
    public float CrowdSourceVolumeAdjust;

    /// <summary>
    /// The running music fade routine, so a new track can replace it at any time.
    /// </summary>
    private Coroutine MusicRoutine;

    #endregion

    private void Update () {
        // Volumes are reapplied every frame, so option changes take effect at once. The music fade
        // in LocalMusicVolume scales on top of the user's setting.
        MusicSource.volume = GameSettings.Instance.Options.MusicVolume * LocalMusicVolume;
        FootstepsSource.volume = GameSettings.Instance.Options.FootstepsVolume;
        OneOffSource.volume = GameSettings.Instance.Options.SoundVolume;
        OneOffSourceForCrowds.volume = GameSettings.Instance.Options.SoundVolume * CrowdSourceVolumeAdjust;
    }

    public void PlaySfx (SoundFxId id) {
        if (GetClip (id) != null) {
            // GetClip picks at random on each call, so the clip played is drawn separately from
            // the one that was null-checked.
            PlaySfx (GetClip (id));
        }
    }

    public void PlaySfx (AudioClip clip) {
        if (clip != null) {
            OneOffSource.clip = clip;
            OneOffSource.PlayOneShot (clip);
        }
    }

    public void PlaySfx (AudioClip[] clipArray) {
        if (clipArray != null && clipArray.Length > 0) {
            var random = UnityEngine.Random.Range (0, clipArray.Length);
            var clip = clipArray[random];

            PlaySfx (clip);
        }
    }

    public void PlayFootstep (AudioClip clip) {
        if (clip != null) {
            FootstepsSource.PlayOneShot (clip);
        }
    }

    public void PlayCrowdSource (AudioClip clip) {
        if (clip != null) {
            OneOffSourceForCrowds.PlayOneShot (clip);
        }
    }

    public void PlayMusic (AudioClip clip, float delayToStart = 0, bool loop = false) {
        // The previous fade is stopped first so that two coroutines never adjust LocalMusicVolume
        // at the same time.
        if (MusicRoutine != null) {
            StopCoroutine (MusicRoutine);
        }

        MusicRoutine = StartCoroutine (FadeAndPlay (clip, delayToStart, loop));
    }

    private AudioClip GetClip (SoundFxId id) {
        switch (id) {
            case SoundFxId.UISelectorAccept:
                return (UISelectAcceptClip[UnityEngine.Random.Range (0, UISelectAcceptClip.Length)]);
            case SoundFxId.UISelectorMove:
                return (UISelectorMoveClip[UnityEngine.Random.Range (0, UISelectorMoveClip.Length)]);
            case SoundFxId.UIError:
                return (UIErrorClip[UnityEngine.Random.Range (0, UIErrorClip.Length)]);
            default:
                return null;
        }
    }

    IEnumerator FadeAndPlay (AudioClip newClip, float delayToStart, bool loop) {
        // Fades out at one volume unit per second, so about one second from full volume. It is
        // skipped if the music is already silent. A null clip just stops the music.
        while (LocalMusicVolume > 0) {
            LocalMusicVolume -= Time.deltaTime;

            if (LocalMusicVolume <= 0) {
                LocalMusicVolume = 0;
                MusicSource.Stop ();
                MusicSource.clip = null;

                if (newClip == null) {
                    yield break;
                }
                break;
            }

            yield return null;
        }


        // The delay only starts after the old track is silent.
        if (delayToStart > 0) {
            yield return new WaitForSeconds (delayToStart);
        }

        MusicSource.loop = loop;
        MusicSource.clip = newClip;
        MusicSource.Play ();

        // Fades in at 1.2 units per second, reaching full volume in about 0.83 seconds.
        while (LocalMusicVolume <= 1) {
            LocalMusicVolume += Time.deltaTime * 1.2f;
            if (LocalMusicVolume >= 1) {
                LocalMusicVolume = 1;
                yield break;
            }
            yield return null;
        }

        MusicRoutine = null;
    }
}
