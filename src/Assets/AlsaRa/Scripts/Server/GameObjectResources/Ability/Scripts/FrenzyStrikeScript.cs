/*
 * Makes the caster attack repeatedly at a fixed attack speed for a per-level number of cycles,
 * while blocking player and AI commands. The ability use saves the old speed, applies the new one,
 * subscribes two events and starts the first tagged attack. Each completed animation cycle either
 * chains another attack or calls StopAttack. Leaving the Attack state also calls StopAttack, which
 * restores the speed, unsubscribes, lifts the command lock and destroys the object.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class FrenzyStrikeScript : BaseScript
    {
        /// <summary>
        /// Completed attack cycles since the ability was used.
        /// </summary>
        private int AttacksMade;
        private Creature AttackerRef;
        /// <summary>
        /// The multiplier before the ability, restored as-is by StopAttack.
        /// </summary>
        private float SavedAttackSpeed;
        /// <summary>
        /// Special attack id given to every chained attack.
        /// </summary>
        private string AttackSpecialId => "CriticalStrikeScript";
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as FrenzyStrikeScriptData;
                AttackerRef = SavedAbilityArgs.CasterRef;
                SavedAttackSpeed = SavedAbilityArgs.CasterRef.Attributes.AttackSpeedMultiplier;
                SavedAbilityArgs.CasterRef.Attributes.AttackSpeedMultiplier = data.AttackSpeed;
                // Locking commands keeps player or AI input from interrupting the chain.
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, this.OnAttackAnimationCycleCompleted);
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, this.StateJustChanged);
                //Hacking to make this ability work with the new special attacks
                SavedAbilityArgs.CasterRef.AttackForward(false, AttackSpecialId);
            }
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var eventData = eventArgs as StateChangedEventData;
            if (eventData.NewState != StateId.Attack)
            {
                StopAttack();
            }
        }

        private void OnAttackAnimationCycleCompleted(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            FrenzyStrikeScriptData data = DataRef as FrenzyStrikeScriptData;
            AttackCycleCompletedEventData eventData = eventArgs as AttackCycleCompletedEventData;
            AttacksMade++;
            // For example, Attacks[level] = 3 chains attacks after cycles 1 and 2 and stops on the
            // third.
            if (AttacksMade >= data.Attacks[SavedAbilityArgs.AbilityRef.Level])
            {
                StopAttack();
            }
            else
            {
                // Suppresses the default stop-or-attack behaviour, so the forced attack below
                // replaces it.
                eventData.DoNotExecuteStopOrAttack = true;
                AttackerRef.AttackForward(false, AttackSpecialId);
            }
        }

        private void StopAttack()
        {
            AttackerRef.Attributes.AttackSpeedMultiplier = SavedAttackSpeed;
            AttackerRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, this.StateJustChanged);
            AttackerRef.UnsubscribeEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, this.OnAttackAnimationCycleCompleted);
            AttackerRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            Destroy(gameObject);
        }

    }

}
