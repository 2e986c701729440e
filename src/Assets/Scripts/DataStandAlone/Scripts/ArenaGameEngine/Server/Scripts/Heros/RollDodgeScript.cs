/*
 * Runs a timed roll for the caster of an ability. On use it saves the cast and then applies the
 * roll. The caster is made immune to attacks, stuns, fly-falls and pushes, and player or AI
 * commands are blocked. The caster is driven horizontally in its facing direction at a speed that
 * covers the configured distance within the roll animation. Update counts a timer down at the
 * ability's speed and ends the roll at zero, and a Dead, Stunned or Hurt state ends it early.
 * Ending undoes each state, clamp and subscription Activate added, awards crowd favor if any basic
 * attack was dodged, and destroys the script's object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class RollDodgeScript : BaseScript
    {
        /// <summary>
        /// Remaining roll time in animation seconds. Activate sets it to the animation length and
        /// Update lowers it by deltaTime times the level speed, so at speed 2 a 1 s animation ends
        /// after 0.5 real seconds.
        /// </summary>
        private float Timer;
        /// <summary>
        /// Caster of the roll. It is set in OnEventTriggered before Activate runs, because Activate
        /// and Deactivate read it for facing and movement.
        /// </summary>
        private Creature CreatureRef;
        private UseAbilityEventData SavedAbilityArgs;
        /// <summary>
        /// One instance is added to both the min and the max speed clamp lists and later removed by
        /// reference, so this field must hold the same object for the whole roll.
        /// </summary>
        private MovementBonusModifierData BonusMovementModifier = new MovementBonusModifierData();
        private Vector2 Direction;
        /// <summary>
        /// Basic attacks avoided during this roll; any value above zero earns crowd favor in
        /// Deactivate.
        /// </summary>
        private int AttacksDodged = 0;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                // Only OnUseAbility starts a roll. The cast is kept because Activate and Update
                // read the caster, its cast state and its animation data from it.
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                RollDodgeScriptData TData = (RollDodgeScriptData)DataRef;
                CreatureRef = SavedAbilityArgs.CasterRef;
                // The roll still activates when the caster is already rolling; the check only
                // writes a log line.
                if (CreatureRef.IsInModifiedState(ModifiedStateId.RollDodge) == true)
                {
                    Debug.Log("BUG: trying to roll while in roll....");
                }
                Activate(SavedAbilityArgs.CasterRef);
            }
        }

        void Update()
        {
            RollDodgeScriptData TData = (RollDodgeScriptData)DataRef;
            // Speed is indexed by the ability level, so the data needs an entry for every level
            // the ability can reach.
            Timer -= UnityEngine.Time.deltaTime * TData.Speed[GetComponent<Ability>().Level];
            CreatureData.AnimationData Anim = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("rollover");
            float Progress = Timer / Anim.LengthInSeconds;
            // Reaching zero ends the roll, and Deactivate destroys this object so Update does not
            // keep running in later frames.
            if (Timer <= 0)
            {
                Deactivate(CreatureRef);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            RollDodgeScriptData TData = (RollDodgeScriptData)DataRef;

            float Distance = TData.Distance;

            // A cast made while the IsRunning state was set uses RunDistance instead of Distance.
            if (SavedAbilityArgs.CastState.Contains(ModifiedStateId.IsRunning) == true)
            {
                Distance = TData.RunDistance;
            }


            CreatureData.AnimationData Anim = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("rollover");
            // The roll lasts LengthInSeconds / Speed real seconds, so this is the speed that
            // covers Distance in that time. For example, Distance 3 with a 1.5 s animation at
            // speed 1.5 lasts 1 s and gives an Amount of 3 per second.
            BonusMovementModifier.Amount = Distance / (Anim.LengthInSeconds / TData.Speed[GetComponent<Ability>().Level]);
            creatureRef.AddModifiedState(ModifiedStateId.CannotBeAttacked);
            creatureRef.AddModifiedState(ModifiedStateId.CannotFlyfall);
            creatureRef.AddModifiedState(ModifiedStateId.CannotBeStuned);
            creatureRef.AddModifiedState(ModifiedStateId.ImmuneToPushDirection);
            creatureRef.AddModifiedState(ModifiedStateId.RollDodge);
            creatureRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            creatureRef.MinMovementSpeedRequiredClamps.Add(BonusMovementModifier);
            creatureRef.MaxMovementSpeedRequiredClamps.Add(BonusMovementModifier);
            Timer = Anim.LengthInSeconds;
            // The roll goes right by default and left only when the caster faces left; the
            // vertical part is always zero.
            Direction = new Vector2(1f, 0f);
            if (CreatureRef.ForwardDirection == CreatureForwardDirectionId.Left)
            {
                Direction = new Vector2(-1f, 0f);
            }
            CreatureRef.DirectionMovement.BeginMove();
            CreatureRef.DirectionMovement.UpdateDirection(Direction);
            // Both handlers are removed again in Deactivate so they do not stay on the caster
            // after this object is destroyed.
            creatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
            // The animation plays at the same level speed that drives Timer, so the roll ends as
            // the animation finishes.
            creatureRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation("rollover", false, TData.Speed[GetComponent<Ability>().Level]);
            ArenaAudioManager.Instance.PlayRollDodge();
            
        }

        /// <summary>
        /// Marks the roller as having dodged the incoming basic attack by adding it to the attack's
        /// dodge list, and counts the dodge.
        /// </summary>
        private void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            (eventArgs as PerformBasicAttackEventData).CreaturesWhoDodgedAttack.Add(CreatureRef);
            AttacksDodged++;
        }

        /// <summary>
        /// Dead, Stunned or Hurt end the roll at once; any other new state is only logged.
        /// </summary>
        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            StateChangedEventData TData = eventArgs as StateChangedEventData;
            if (TData.NewState == StateId.Dead || TData.NewState == StateId.Stunned || TData.NewState == StateId.Hurt)
            {
                Debug.Log("deacitaved dodge due to state: " + TData.NewState.ToString());
                Deactivate(CreatureRef);
                return;
            }
            Debug.Log("roll dodge state changed: " + TData.NewState.ToString());
        }

        /// <summary>
        /// Undoes what Activate applied. Commands are allowed again, both movers stop, and the
        /// speed clamp and handlers are removed. The immunity states are then cleared before the
        /// creature is stopped and this object destroyed.
        /// </summary>
        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            // A single dodge is enough to earn the MultiDodgeWithRoll favor.
            if(AttacksDodged > 0)
            {
                creatureRef.AwardCrowdFavorIfIAmHero(CrowdPleasureId.MultiDodgeWithRoll);
            }
            RollDodgeScriptData TData = (RollDodgeScriptData)DataRef;
            creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            CreatureRef.MovementController.StopMoving();
            CreatureRef.DirectionMovement.StopMoving();
            creatureRef.MinMovementSpeedRequiredClamps.Remove(BonusMovementModifier);
            creatureRef.MaxMovementSpeedRequiredClamps.Remove(BonusMovementModifier);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
            creatureRef.RemoveModifiedState(ModifiedStateId.RollDodge);
            creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeAttacked);
            creatureRef.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
            creatureRef.RemoveModifiedState(ModifiedStateId.CannotFlyfall);
            creatureRef.RemoveModifiedState(ModifiedStateId.ImmuneToPushDirection);
            creatureRef.Stop(false);
            UnityEngine.Object.Destroy(gameObject);
            
        }
        

    }
}
