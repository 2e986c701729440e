/*
 * Acts as a pit, and all of its work happens in OnTriggerStay2D, so objects are handled on every
 * physics step they overlap. A gold bag loot object, found by its parent's name, is switched off.
 * A creature's "Position Collider" that is alive, and either not falling or already landed from a
 * fall, kills the creature with the FallInsidePit death type. It also plays the fall sound for
 * creatures that are not generic animals and spawns a fall effect at the pit. For a creature that
 * is already dead, the pit hides its visuals once and plays the same effect.
 */
using UnityEngine;

public class TrapHole : MonoBehaviour
{
    public AudioClip[] HumanFallIntoHole;

    private void Start()
    {
    }

    private void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        //for FE loot gold bag. Deactivate on collided with traps to prevent client from visually jumping from one edge to another.
        if(other.transform.parent != null && other.transform.parent.name.StartsWith("GoldBagLoot"))
        {
            other.transform.parent.gameObject.SetActive(false);
        }

       else if (other.name == "Position Collider")
        {
            var creatureRef = other.GetComponentInParent<AlsaRa.Server.Creature>();

            if (creatureRef != null)
            {
                if (creatureRef.State != StateId.Dead)
                {
                    // A creature in FlyFall is spared until FlyFallHasLanded is true, so one that
                    // is still in the air passes over the pit.
                    if (creatureRef.State != StateId.FlyFall || creatureRef.FlyFallHasLanded == true)
                    {
                        // The achievement unlocks only when a creature that is not the player's
                        // hero lands from a fall into the pit.
                        if (creatureRef.IsPlayerHero() == false && creatureRef.State == StateId.FlyFall)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.DEATHPIT_ACH);
                        }

                        creatureRef.Die(killer: null, deathType: AlsaRa.Server.DeathType.FallInsidePit);

                        if (creatureRef.CreatureDataRef.AttackAudioTypeSound != AttackAudioTypeSoundId.GenericAnimal)
                        {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(HumanFallIntoHole);
                        }

                        // The effect is placed at the pit's position, not at the creature's
                        // position.
                        VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/FallInHole.prefab", transform.position);
                    }
                }
                else
                {
                    // The activeInHierarchy check makes this run once per corpse: after the
                    // visuals are switched off, later stay calls skip it. The creature must have a
                    // CreatureClientObject.
                    if (creatureRef.GetComponent<CreatureClientObject>().VisualsRoot.activeInHierarchy == true)
                    {
                        VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/FallInHole.prefab", transform.position);
                        creatureRef.GetComponent<CreatureClientObject>().VisualsRoot.SetActive(false);
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
