/*
 * Passive ability that only records the creature it was activated on; its event handler does
 * nothing.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class InvisibleAfterAttacked : BaseScript
    {
        private Creature CreatureRef;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
        }

        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
        }
    }
}
