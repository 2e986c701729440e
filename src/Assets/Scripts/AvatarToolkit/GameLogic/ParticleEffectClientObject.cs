/*
 * A pooled particle effect that turns on one random child from Variations on each Play. Update
 * counts up to TimeLimit and then calls Stop to recycle it. OnEnable and OnDisable switch every
 * variation off, so at most one is active after each Play.
 */
using UnityEngine;

public class ParticleEffectClientObject : IVisualEffect
{
    public float TimeLimit = 3f;

    float Timer;

    public GameObject[] Variations;

    private void OnEnable()
    {
        if (Variations != null && Variations.Length > 0)
        {
            for (int i = 0; i < Variations.Length; ++i)
            {
                Variations[i].SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        if (Variations != null && Variations.Length > 0)
        {
            for (int i = 0; i < Variations.Length; ++i)
            {
                Variations[i].SetActive(false);
            }
        }
    }

    public override void Play()
    {
        Timer = 0f;

        if (Variations != null && Variations.Length > 0)
        {
            // Random.Range with integer arguments excludes the maximum, so every index from 0 to
            // Length − 1 can be picked.
            Variations[UnityEngine.Random.Range(0, Variations.Length)].SetActive(true);
        }
    }

    void Update()
    {
        // Play sets the timer back to zero. Example: with the default TimeLimit of 3, Stop is
        // called on the first frame where at least 3 seconds have built up.
        Timer += Time.deltaTime;

        if (Timer >= TimeLimit)
        {
            Stop();
        }
    }
}
