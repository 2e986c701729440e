/*
 * Gives a Spine skeleton a random playback speed between MinSpeed and MaxSpeed on wake, and runs a
 * countdown that restarts at a random MinTimeToChangeSpeed–MaxTimeToChangeSpeed seconds whenever
 * it reaches zero.
 */
using UnityEngine;

public class AnimationVarietyController : MonoBehaviour {

    public Spine.Unity.SkeletonAnimation SkeletonAnimationRef;
    public float MinSpeed = 0.6f;
    public float MaxSpeed = 1f;

    public float MinTimeToChangeSpeed = 8;
    public float MaxTimeToChangeSpeed = 20f;
    /// <summary>
    /// Starts at 0, so the first Update draws a duration at once.
    /// </summary>
    float TimerCooldownToChangeSpeed = 0;
    // Use this for initialization
    void Awake () {
        SkeletonAnimationRef.timeScale = Random.Range(MinSpeed, MaxSpeed);
    }

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        TimerCooldownToChangeSpeed -= Time.deltaTime;
        if (TimerCooldownToChangeSpeed <= 0f)
        {
            TimerCooldownToChangeSpeed = Random.Range(MinTimeToChangeSpeed, MaxTimeToChangeSpeed);
        }
    }
}
