using UnityEngine;

public class ShakeEffectLoopClientObject : IVisualEffect
{
    public float Timer;

    [ContextMenu("Play")]
    public override void Play()
    {
        CameraRandomMovementAnimation.Instance.enabled = true;
        GetComponent<AudioSource>().Play();
    }

    void LateUpdate()
    {
        Timer -= Time.deltaTime;


        if (Timer <= 0)
        {
            GetComponent<AudioSource>().Stop();
            CameraRandomMovementAnimation.Instance.enabled = false;
        }
    }

}
