/*
 * Play turns on the camera's random movement and this object's audio. LateUpdate counts Timer down
 * and turns both off once it reaches zero.
 */
using UnityEngine;

public class ShakeEffectLoopClientObject : IVisualEffect
{
    /// <summary>
    /// Play does not reset this, so it has to be set before Play. A value at or below zero ends the
    /// loop on the next frame.
    /// </summary>
    public float Timer;

    /// <summary>
    /// Makes sure the stop happens only once after each Play.
    /// </summary>
    private bool IsStopped;

    [ContextMenu("Play")]
    public override void Play()
    {
        IsStopped = false;
        CameraRandomMovementAnimation.Instance.enabled = true;
        GetComponent<AudioSource>().Play();
    }

    void LateUpdate()
    {
        Timer -= Time.deltaTime;


        if (Timer <= 0 && !IsStopped)
        {
            IsStopped = true;
            GetComponent<AudioSource>().Stop();
            CameraRandomMovementAnimation.Instance.enabled = false;
        }
    }

}
