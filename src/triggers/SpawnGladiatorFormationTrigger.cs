/*
 * Trigger that holds a formation id and gladiator templates; its event handler only forwards to
 * the base trigger's handling.
 */
using UnityEngine;
using AlsaRa.Server;

namespace AlsaRa.Server.Triggers
{
    public class SpawnGladiatorFormationTrigger : BaseTrigger
    {
        public BattleFormationId Formation;
        public GladiatorTemplateData[] Gladiators;

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);
        }
    }
}
