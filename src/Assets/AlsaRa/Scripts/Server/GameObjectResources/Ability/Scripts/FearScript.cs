/*
 * On ability use, plays the standard use-ability effect on the caster; nothing else is applied.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class FearScript : BaseScript
    {
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                var data = eventArgs as UseAbilityEventData;
                var localData = DataRef as FearScriptData;

                PlayUseAbilityEffect(data.CasterRef);
            }
        }

    }
}
