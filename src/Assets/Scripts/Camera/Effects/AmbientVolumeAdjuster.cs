using UnityEngine;

public class AmbientVolumeAdjuster : MonoBehaviour {

    [Range(0,1)]
    public float MyVolumeModifier = 1f;
    private AudioSource SourceRef;

    // Use this for initialization
    void Start () {

        SourceRef = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
        // Reapplied every frame so option changes apply live. Nothing happens until GameSettings
        // exists. Example: ambient 0.8 times modifier 0.5 gives 0.4.
        if(SourceRef != null && GameSettings.Instance != null)
        {
            SourceRef.volume = GameSettings.Instance.Options.Ambient * MyVolumeModifier;
        }
	}
}
