/*
 * Flags collisions that happen while this object's Creature is being knocked back.
 */
using UnityEngine;
using AlsaRa.Server;

public class TestCollision : MonoBehaviour
{
    private float TimerCollidingWhileMove = 0;

    void OnCollisionEnter2D(Collision2D collisionInfo)
    {
    }

    void OnCollisionStay2D(Collision2D collisionInfo)
    {
        var avatarKidTryingToRun = GetComponent<AlsaRa.Server.Creature>();
        if (avatarKidTryingToRun != null)
        {
            // Each physics step of contact while the Creature is in FlyFall or has a pushback
            // direction sets PushbackDetectedCollision; this script only sets the flag and does
            // not clear it.
            if (avatarKidTryingToRun.State == StateId.FlyFall || avatarKidTryingToRun.IsPushbackDirection != PushbackType.None)
            {
                avatarKidTryingToRun.PushbackDetectedCollision = true;
            }
        }
    }

    void OnCollisionExit2D(Collision2D collisionInfo)
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
    }
}
