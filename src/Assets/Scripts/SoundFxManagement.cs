using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class SoundFxManagement : MonoBehaviour
{
	public static SoundFxManagement Instance;

	public bool SoundFXEnabled;

	//enough sounds to be happy
	public int MaxPoolSize = 30;

	//An object which can be disable all on a per level or a per scene basis (so not touching the objects marked DontDestroyOnLoad()
	List<GameObject> FreeSoundClips;
	List<GameObject> UsedSoundClips;

	//Filled when we go through all the clips playing, tag them for removal so no need to search for them again
	List<GameObject> RemovalPool = new List<GameObject>(100);

	public AudioListener ListenerRef;

	void Awake()
	{
		Instance = this;

		// The pool size is fixed here; changing MaxPoolSize after Awake has no effect.
		UsedSoundClips = new List<GameObject>( MaxPoolSize );
		FreeSoundClips = new List<GameObject>( MaxPoolSize );

		// Add an audio source to each object here!
		for( int i = 0; i < MaxPoolSize; i++ )
		{
			GameObject InGame3dSoundInstance = new GameObject();
			InGame3dSoundInstance.name = "SoundInstance" + i;

			var audioComp = InGame3dSoundInstance.AddComponent<AudioSource>();
			audioComp.rolloffMode = AudioRolloffMode.Linear;

			audioComp.minDistance = 5; //This is how far an object can be apart from the listener before it lowers in volume, we are cheating here - use the listenerreference from a per level default set in the editor!
			audioComp.maxDistance = 30;
			audioComp.playOnAwake = false;
			FreeSoundClips.Add( InGame3dSoundInstance );
			InGame3dSoundInstance.transform.parent = gameObject.transform; // So we don't actually have to go 30 levels deep into the hierarchy!
		}
	}

	void OnDestroy()
	{
		Instance = null;
	}

	//----------------------------------------------------------------------------------------------
	void Update()
	{
		for( int i = 0; i < UsedSoundClips.Count; i++ )
		{
			if( UsedSoundClips[ i ].GetComponent<AudioSource>().isPlaying == false )
			{
				RemovalPool.Add( UsedSoundClips[ i ] );
				FreeSoundClips.Add( UsedSoundClips[ i ] );
			}
		}

		// Removal waits until after the scan so UsedSoundClips is never shrunk while indexed;
		// removing inside that loop would skip the entry after each one removed.
		for( int i = 0; i < RemovalPool.Count; i++ )
		{
			UsedSoundClips.Remove( RemovalPool[ i ] );
		}

		if( RemovalPool.Count > 0 )
		{
			RemovalPool.Clear();
		}
	}

	//----------------------------------------------------------------------------------------------	
	public void Play3D( AudioClip clip, Vector3 position )
	{
		if( !SoundFXEnabled ) return;

		if( clip == null )
			return;

		// When all MaxPoolSize sources are busy, the new sound is dropped rather than cutting
		// another off.
		if( FreeSoundClips.Count == 0 )
			return;

		// Taking the last entry lets RemoveAt below drop it without shifting the list.
		GameObject takeFree = FreeSoundClips[ FreeSoundClips.Count - 1 ];
		AudioSource src = takeFree.GetComponent<AudioSource>();

		// With linear rolloff a sound is silent beyond maxDistance (30), so it is skipped and the
		// source stays free. ListenerRef must be assigned.
		if( Vector3.Distance( position, ListenerRef.transform.position ) > src.maxDistance )
		{
			return;
		}

		takeFree.transform.position = position; //Reposition the sound!
		src.clip = clip;

		src.Play();

		UsedSoundClips.Add( takeFree );
		FreeSoundClips.RemoveAt( FreeSoundClips.Count - 1 );
	}


	//Played on the main camera thing
	public void Play2D( AudioClip clip )
	{
		if( !SoundFXEnabled ) return;

		if( clip == null )
		{
			return;
		}

		var source = GetComponent<AudioSource>();

		// PlayOneShot lets clips overlap on this one source.
		source.PlayOneShot( clip );
	}

}
