/*
 * Performs a dashing strike. On use the caster is locked from commands, made immune to stuns and
 * pushes, and skids forward. It also raises the before-attack event with one attack record that
 * holds a single damage roll. Once the scaled animation time passes a configured fraction, each
 * frame attacks enemies newly in forward range with that shared record, optionally throwing them
 * to the ground. At the animation's end or on any state change, EndSpell gives the record every
 * creature hit, raises the after-attack event, lifts the states and destroys this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace AlsaRa.Server.Scripts
{
    public class SprintStrikeScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private float Timer;
        /// <summary>
        /// Single attack record for the whole strike. Its damage is rolled once at cast and reused
        /// for every enemy hit, and the after-attack event reports it.
        /// </summary>
        private PerformBasicAttackEventData attackData;
        /// <summary>
        /// Every creature hit so far. New sweeps skip them, and EndSpell hands this list to the
        /// attack record as its defenders.
        /// </summary>
        List<Creature> AlreadyAttacked = new List<Creature>();

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                SprintStrikeScriptData TData = (SprintStrikeScriptData)DataRef;
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                SavedAbilityArgs.CasterRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation(TData.AttackAnimationName, false, TData.AttackAnimationSpeed);
                if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                else
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                // These two immunities last until EndSpell removes them.
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.ImmuneToPushDirection);
                BaseScript.PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);

                // DefenderRef starts empty and is filled only in EndSpell.
                attackData = new PerformBasicAttackEventData() {
                    AttackerRef = SavedAbilityArgs.CasterRef,
                    DefenderRef = new List<Creature>(),
                    IsPrimaryAttack = true,
                    SpecialAttackId = null,
                    Damage = SavedAbilityArgs.CasterRef.Attributes.GetRandomTotalDamage()
                };
                
                // Raised once here and paired with the OnAfterPerformBasicAttack event raised in
                // EndSpell.
                SavedAbilityArgs.CasterRef.RaiseEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, attackData);
                PlayTriggerFx();

            }
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            EndSpell();
        }

        void Update()
        {
            SprintStrikeScriptData TData = (SprintStrikeScriptData)DataRef;
            CreatureData.AnimationData Data = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData(TData.AttackAnimationName);
            Timer += UnityEngine.Time.deltaTime;
            // Hits start at a fraction of the animation and repeat each frame until its end. For
            // example, with a 1 s animation at speed 2 and a multiplier of 0.5, sweeps run from
            // 0.25 to 0.5 real seconds.
            if (Timer*TData.AttackAnimationSpeed >= Data.LengthInSeconds*TData.ApplyDamageTimerMultiplier)
            {
                AttackAllEnemiesNow();
            }
            if(Timer* TData.AttackAnimationSpeed >= Data.LengthInSeconds)
            {
                EndSpell();
                SavedAbilityArgs.CasterRef.Stop();
            }
        }

        private void EndSpell()
        {
            // Assigns the list itself, so DefenderRef holds everyone hit across all sweeps, or
            // nothing if no enemy was reached.
            attackData.DefenderRef = AlreadyAttacked;
            SavedAbilityArgs.CasterRef.RaiseEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, attackData);
            SavedAbilityArgs.CasterRef.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
            SavedAbilityArgs.CasterRef.RemoveModifiedState(ModifiedStateId.ImmuneToPushDirection);
            SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            SavedAbilityArgs.CasterRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            UnityEngine.Object.Destroy(gameObject);
            
        }

        private void AttackAllEnemiesNow()
        {
            // The reach here is the caster's own attack range.
            List<Creature> CreaturesWhoWereAlreadyInRange = BaseScript.FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef, SavedAbilityArgs.CasterRef.Attributes.HorizontalRange, SavedAbilityArgs.CasterRef.Attributes.VerticalRange, false);
            for (int i = 0; i < AlreadyAttacked.Count; i++)
            {
                // Removing creatures already hit leaves only newcomers, so no one is hit twice
                // even though the sweep runs every frame.
                CreaturesWhoWereAlreadyInRange.Remove(AlreadyAttacked[i]);
            }
            if (CreaturesWhoWereAlreadyInRange.Count > 0)
            {
                SprintStrikeScriptData TData = (SprintStrikeScriptData)DataRef;

                AlreadyAttacked.AddRange(CreaturesWhoWereAlreadyInRange);

                for (int i = 0; i < CreaturesWhoWereAlreadyInRange.Count; i++)
                {
                   // Each new target gets the before-receive event first. Handlers such as the
                   // roll dodge or shield block can then mark the shared record before the hit is
                   // applied.
                   CreaturesWhoWereAlreadyInRange[i].RaiseEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy,attackData);
                }

                // A complete miss shows a text popup instead of applying the hit.
                if(attackData.AttackerMissedCompletely == true)
                {
                    PlayTextInfoEvent(SavedAbilityArgs.CasterRef, "Miss!");
                }
                else
                {
                    SavedAbilityArgs.CasterRef.ApplyAttackHit(attackData, CreaturesWhoWereAlreadyInRange);
                    if (TData.ThrowThemOnGround == true)
                    {
                        // The random throw values are drawn once per sweep and shared by the whole
                        // group of new targets.
                        FlyFallGroupOfEnemies(SavedAbilityArgs.CasterRef, CreaturesWhoWereAlreadyInRange, UnityEngine.Random.Range(0.8f, 1.2f), UnityEngine.Random.Range(TData.ThrowSkiteSpeed + 0.1f, TData.ThrowSkiteSpeed + 0.1f), UnityEngine.Random.Range(TData.ThrowSkiteDistance + 0.1f, TData.ThrowSkiteDistance + 0.1f), UnityEngine.Random.Range(1f, 1.2f));
                    }
                }
                for (int i = 0; i < CreaturesWhoWereAlreadyInRange.Count; i++)
                {
                    // After-receive events reach the same new targets whether or not the attack
                    // missed.
                    CreaturesWhoWereAlreadyInRange[i].RaiseEvent(GameServerObjectEventId.OnAfterReceiveBasicAttackFromEnemy, attackData);
                }
            }
        }
    }
}
