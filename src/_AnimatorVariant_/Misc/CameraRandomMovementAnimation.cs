/*
 * Every DelayBetweenShakes seconds it snaps the world position to a random point within
 * shakeAmount of the origin on x and y, with z forced to 0.
 */
using UnityEngine;

public class CameraRandomMovementAnimation : SingletonMonoBehaviour<CameraRandomMovementAnimation> {

    public float shakeAmount = 0.4f;
    public float DelayBetweenShakes = 0.1f;
    private float Timer = 0;
    
    // Update is called once per frame
    void Update () {

        Timer -= Time.deltaTime;
        if(Timer <= 0)
        {
            var random = (Random.insideUnitSphere * shakeAmount);
            random.z = 0;
            Timer = DelayBetweenShakes;
            transform.position = random;
        }
    }
}
