/*
 * Heals the creature listed as Caster in the cast target data by a flat amount plus a percentage
 * of its max health, both chosen by ability level, and plays the use effect.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class HealingScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as HealingScriptData;
                Creature target = SavedAbilityArgs.Targets.Caster;
                float healingAmount = data.HealingAmount[SavedAbilityArgs.AbilityRef.Level];
                // For example, HealingAmount 20 plus HealingAmountPercent 10 on a target with 300
                // max health gives 20 + 30 = 50.
                healingAmount += Helper.Percent(target.Attributes.MaxHealth, data.HealingAmountPercent[SavedAbilityArgs.AbilityRef.Level]);
                PlayUseAbilityEffect(SavedAbilityArgs.CasterRef);
                Heal(SavedAbilityArgs.CasterRef, target, healingAmount);
            }
        }
    }
}
