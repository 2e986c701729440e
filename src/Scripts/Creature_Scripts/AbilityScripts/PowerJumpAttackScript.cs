/*
 * Performs a forward power attack with a horizontal lunge. On ability use it saves the arguments
 * and calls Activate, which subscribes handlers and locks out player and AI commands. At levels
 * flagged in ImmuneToStunAndHurt, Activate also adds hurt, stun and flyfall immunity. The lunge
 * starts at once or after DelayToSkite through Update, and the attack is ordered forward, tagged
 * with this object's name. While the script is active, the attack gets critical strike and
 * possibly block piercing, and damage tagged with the name gets bonus percent damage. The effect
 * ends when the basic attack completes or the caster leaves the Attack state; every change is then
 * undone and this object is destroyed.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class PowerJumbAttackScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private Creature CreatureRef = null;
        /// <summary>
        /// Null when no lunge is pending; Update counts it down and clears it before calling Skite,
        /// so the lunge fires once.
        /// </summary>
        private float? DelayToSkite = null;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                this.SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = this.DataRef as PowerJumbAttackScriptData;
                this.Activate(this.SavedAbilityArgs.CasterRef);
                // A delay of zero or less lunges immediately, before the attack order below.
                if (data.DelayToSkite <= 0)
                {
                    this.Skite();
                }
                else
                {
                    this.DelayToSkite = data.DelayToSkite;
                }
                // Passing this.name as the special id lets OnBeforeIApplyDamageSourceToEnemy
                // recognise the damage that comes from this attack.
                this.SavedAbilityArgs.CasterRef.AttackForward(false, this.name, null, data.AttackAnimation);
               
            }
        }

        private void Update()
        {
            if (this.DelayToSkite.HasValue)
            {
                this.DelayToSkite -= Time.deltaTime;
                if (this.DelayToSkite <= 0)
                {
                    this.DelayToSkite = null;
                    this.Skite();
                }
            }
        }

        private void Skite()
        {
            var data = this.DataRef as PowerJumbAttackScriptData;
            // Pushes along x only, +1 when facing right and -1 otherwise, at OwnerSkiteSpeed over
            // OwnerSkiteDistance, using the SkiteWithNoStateChange push type.
            if (this.SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                this.SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
            }
            else
            {
                this.SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            var data = this.DataRef as PowerJumbAttackScriptData;
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, this.OnStateJustChanged);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
            //effect
            this.CreatureRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            // The ability level indexes the per-level arrays; Deactivate re-reads the same entry,
            // so the states it removes match the ones added here only while the level is
            // unchanged.
            if (data.ImmuneToStunAndHurt[GetComponent<Ability>().Level] == true)
            {
                this.CreatureRef.AddModifiedState(ModifiedStateId.CannotBeHurt);
                this.CreatureRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
                this.CreatureRef.AddModifiedState(ModifiedStateId.CannotFlyfall);
            }
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            var data = this.DataRef as PowerJumbAttackScriptData;
            // Unsubscribes all four handlers that Activate added, then lifts the command lock.
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, this.OnStateJustChanged);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
            this.CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            if (data.ImmuneToStunAndHurt[GetComponent<Ability>().Level] == true)
            {
                this.CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeHurt);
                this.CreatureRef.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
                this.CreatureRef.RemoveModifiedState(ModifiedStateId.CannotFlyfall);
            }
            Destroy(this.gameObject);
        }

        private void OnStateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            StateChangedEventData args = eventArgs as StateChangedEventData;
            // Any change to a state other than Attack ends the effect early.
            if (args.NewState != StateId.Attack)
            {
                // stop effect
                this.Deactivate(this.CreatureRef);
            }
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PowerJumbAttackScriptData data = this.DataRef as PowerJumbAttackScriptData;
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            // Block piercing depends on the per-level flag, read from the ability's current level.
            if (data.PiercesBlock[GetComponent<Ability>().Level] == true)
            {
                args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }
            // Critical strike is added to every basic attack made while the script is active,
            // whatever the level.
            args.DamageModifiers.Add(DamageSourceModifierId.CriticalStrike);
        }
        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PowerJumbAttackScriptData data = this.DataRef as PowerJumbAttackScriptData;
            DamageSourceEventArgs args = eventArgs as DamageSourceEventArgs;
            // Only damage tagged with this attack's name gets the bonus, so other damage the
            // caster deals in the meantime is unchanged.
            if (args.AttackSpecialId == this.name)
            {
                PlayVisualEffect("DefaultShakeEffect", args.Attacker);
                // all damage, add bonus damage
                args.PercentDamageModifier += data.DamageFactor[GetComponent<Ability>().Level];
                // increase further if running
                if (this.SavedAbilityArgs.CastState != null)
                {
                    // CastState comes from the saved use-ability arguments; a damage factor of 50
                    // plus a running bonus of 25 adds 75 in total.
                    if (this.SavedAbilityArgs.CastState.Contains(ModifiedStateId.IsRunning))
                    {
                        args.PercentDamageModifier += data.BonusDamagePercentIfRunning;
                    }
                }
                
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = this.DataRef as PowerJumbAttackScriptData;
            // Completing the basic attack ends the effect, just as a state change away from Attack
            // does.
            this.Deactivate(this.CreatureRef);
        }
    }
}
