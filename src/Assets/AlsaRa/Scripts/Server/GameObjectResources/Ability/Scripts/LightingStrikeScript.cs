/*
 * Strikes the targeted creature with a fixed amount of magic damage from the data and plays the
 * cast and lightning effects.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class LightingStrikeScript : BaseScript
    {
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                var data = eventArgs as UseAbilityEventData;
                var localData = DataRef as LightingStrikeScriptData;

                PlayUseAbilityEffect(data.CasterRef);
                PlayVisualEffect("LightingStrikeEffect", (Creature)data.Targets.TargetObject);
                // The damage source is the caster from the cast target data, and the target must
                // be a Creature for the cast to succeed.
                Damage(data.Targets.Caster, (Creature)data.Targets.TargetObject, localData.Damage, DamageType.Magic);
            }
        }
    }

}
