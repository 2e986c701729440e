/*
 * Hits every eligible creature that enters the trigger: Divine damage of DamagePerImpact, a hurt
 * reaction, vocals, and a push away from the pole. Creatures that are invulnerable, dodging,
 * falling or dead are skipped. There is no cooldown or state, so each new entry is hit again.
 */
using UnityEngine;

public class TrapSpikePole : MonoBehaviour
{
    public float DamagePerImpact;

    private void Awake()
    {

    }

    private void Update()
    {

    }

     void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("OnCollisionEnter:" + collision.collider.name);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter:" + other.name);

        var creatureRef = other.GetComponentInParent<AlsaRa.Server.Creature>();

        if (creatureRef != null && creatureRef.IsInModifiedState(ModifiedStateId.Invulnerable) == false && 
            creatureRef.IsInModifiedState(ModifiedStateId.RollDodge) == false && 
            creatureRef.State != StateId.FlyFall &&
            creatureRef.State != StateId.Dead &&
            creatureRef.State != StateId.Dead && 
            creatureRef.State != StateId.FlyFall)
        {
            creatureRef.ReceiveDamageSource(DamagePerImpact, null, DamageType.Divine);

            creatureRef.Hurt();

            creatureRef.PlayMyHurtVocals();

            // The push points from the pole's centre to the creature. If the two positions are
            // equal, Normalize gives a zero vector and the push has no direction.
            Vector2 pushDir = creatureRef.Position - new Vector2(transform.position.x, transform.position.y);

            pushDir.Normalize();

            // The first random value is drawn from 3 to 4 and the second from 0.8 to 1.1, so each
            // hit pushes a little differently.
            creatureRef.PushDirection(pushDir, UnityEngine.Random.Range(3.0f, 4.0f), UnityEngine.Random.Range(0.8f, 1.1f), PushbackType.SkiteWithNoStateChange);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
