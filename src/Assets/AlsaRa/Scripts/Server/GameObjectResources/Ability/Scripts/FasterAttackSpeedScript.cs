/*
 * Passive ability that, when activated, sets the creature's attack speed multiplier to a per-level
 * value from its data.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class FasterAttackSpeedScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            FasterAttackSpeedScriptData data = DataRef as FasterAttackSpeedScriptData;
            // Assigns rather than adds, replacing any multiplier already in place; NewAttackSpeed
            // needs an entry for each ability level.
            creatureRef.Attributes.AttackSpeedMultiplier = data.NewAttackSpeed[GetComponent<Ability>().Level];
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
        }


    }
}
