/*
 * Shields a targeted creature by marking each incoming damage source as blocked by magic, up to a
 * data-set count. On ability use, the target's pre-damage event is subscribed. After
 * MaxDamageSources blocks, the handler unsubscribes itself and clears the target reference.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class DivineShieldScript : BaseScript
    {

        /// <summary>
        /// Counts every damage source intercepted since the shield went up.
        /// </summary>
        private int BlockMade;//block count
        private Creature AffectedCreatureRef;

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {

            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                var data = eventArgs as UseAbilityEventData;
                PlayUseAbilityEffect(data.CasterRef);
                PlayVisualEffect("DivineShield", (Creature)data.Targets.TargetObject);
                AffectedCreatureRef = (Creature)data.Targets.TargetObject;
                AffectedCreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, this.OnBeforeReceiveDamageSource);
            }
        }

        private void OnBeforeReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            DivineShieldScriptData data = DataRef as DivineShieldScriptData;
            DamageSourceEventArgs eventData = eventArgs as DamageSourceEventArgs;
            BlockMade++;
            // Each damage source is blocked, including the one that reaches the limit. For
            // example, with MaxDamageSources 3, the third hit is still blocked and then the shield
            // ends.
            eventData.DamageIsBlockedByMagicalPowers = true;
            if (BlockMade >= data.MaxDamageSources)
            {
                AffectedCreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, this.OnBeforeReceiveDamageSource);
                AffectedCreatureRef = null;
            }
        }

    }

}
