/*
 * Applies fixed passive effects to a creature's basic attacks for as long as the script is active.
 * Activate subscribes three handlers on the creature. Before an attack, a true PiercesBlock in the
 * data adds the pierce modifier. After an attack, every defender is stunned for StunAfterAttack
 * when that value is positive. Deactivate unsubscribes the same handlers from the stored creature
 * and destroys this object.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class PassiveModifiersScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private Creature CreatureRef = null;

        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            // Unsubscribes through the stored CreatureRef rather than the argument, so it relies
            // on Activate having run first.
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
            Destroy(this.gameObject);
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PassiveModifiersScriptData data = this.DataRef as PassiveModifiersScriptData;
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            if (data.PiercesBlock == true)
            {
                // Added before the attack resolves, so the attack's damage carries the modifier.
                args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }
        }
        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PassiveModifiersScriptData data = this.DataRef as PassiveModifiersScriptData;
            DamageSourceEventArgs args = eventArgs as DamageSourceEventArgs;
            if (args.AttackSpecialId == this.name)
            {
                
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            PassiveModifiersScriptData data = this.DataRef as PassiveModifiersScriptData;
            // A value of zero or less skips stunning; a value of 1.5 stuns each creature in
            // DefenderRef for 1.5.
            if (data.StunAfterAttack > 0)
            {
                for (int i = 0; i < args.DefenderRef.Count; i++)
                {
                    args.DefenderRef[i].Stun(data.StunAfterAttack);
                }
            }
        }
    }
}
