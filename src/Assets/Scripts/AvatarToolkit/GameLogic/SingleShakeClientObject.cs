/*
 * Play sets a countdown from TotalShakerTimer, and LateUpdate calls Stop, which recycles the
 * object, once it runs out.
 */
using UnityEngine;

public class SingleShakeClientObject : IVisualEffect
{
    private float Timer;

    public float shakeAmount = 0.4f;

    public float TotalShakerTimer = 0.6f;

    [ContextMenu("Play")]
    public override void Play()
    {
        Timer = TotalShakerTimer;
    }

    void LateUpdate()
    {
        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            Stop();
        }

        // Goes from 1 at Play down to 0. Example: with 0.6 total and 0.3 left, it is 0.5, which
        // gives 0.2 from a shakeAmount of 0.4.
        float percent = Timer / TotalShakerTimer;
        float x = Mathf.Lerp(0, shakeAmount, percent);

        var target = Random.insideUnitSphere;
        target.z = 0;        
    }
}
