/*
 * Passive ability that, on activation, grants the creature immunity to stuns and fly-falls through
 * modified states.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class ImmunitiesScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            creatureRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
            creatureRef.AddModifiedState(ModifiedStateId.CannotFlyfall);
        }
    }

}
