/*
 * Deals damage over time to creatures standing in its trigger area. Creatures are added to a list
 * when a collider named "Position Collider" enters the trigger and removed when it exits. Update
 * counts time, and every TickUpdate seconds it deals physical damage to each listed creature that
 * is neither Dead nor in FlyFall. The damage equals HealthPercentAsDamagePerTick percent of the
 * creature's MaxHealth. The hero hurt vocal plays at most once per tick, however many creatures
 * were hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapBurningGround : MonoBehaviour
{
    public AudioClip[] HumanFallIntoHole;
    public float HealthPercentAsDamagePerTick;
    public float TickUpdate;

    float Timer;

    /// <summary>
    /// Entries are added on each enter and removed one at a time on each exit. A creature that
    /// enters twice before exiting is listed twice and is damaged twice per tick.
    /// </summary>
    List<AlsaRa.Server.Creature> InsideFireCreatures = new List<AlsaRa.Server.Creature>();

    private void Start()
    {
    }

    private void Update()
    {
        Timer += Time.deltaTime;

        // Timer is reset to zero rather than reduced, so leftover time is lost. With TickUpdate 1
        // and Timer at 1.02, the next tick again needs a full second.
        if (Timer >= TickUpdate)
        {
            Timer = 0.0f;

            bool dealtDamage = false;

            for (int i = 0; i < InsideFireCreatures.Count; i++)
            {
                if (InsideFireCreatures[i].State != StateId.Dead && InsideFireCreatures[i].State != StateId.FlyFall)
                {
                    // Percent gives the product over 100: 5 percent of a MaxHealth of 200 deals 10
                    // per tick.
                    var damage = Helper.Percent(HealthPercentAsDamagePerTick, InsideFireCreatures[i].Attributes.MaxHealth);

                    dealtDamage = true;

                    InsideFireCreatures[i].ReceiveDamageSource(damage, null, DamageType.Physical);
                }
            }

            if (dealtDamage)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayHeroVocalHurt();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

    }

    /// <summary>
    /// Only a collider named exactly "Position Collider" counts. The Creature component is looked
    /// up on that collider's parents.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Position Collider")
        {
            var creatureRef = other.GetComponentInParent<AlsaRa.Server.Creature>();

            if (creatureRef != null)
            {
                InsideFireCreatures.Add(creatureRef);
            }

        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "Position Collider")
        {
            var creatureRef = other.GetComponentInParent<AlsaRa.Server.Creature>();

            if (creatureRef != null)
            {
                if (creatureRef.State != StateId.Dead && creatureRef.State == StateId.FlyFall && creatureRef.FlyFallHasLanded != false)
                {
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "Position Collider")
        {
            var creatureRef = other.GetComponentInParent<AlsaRa.Server.Creature>();

            if (creatureRef != null)
            {
                InsideFireCreatures.Remove(creatureRef);
            }
        }
    }
}
