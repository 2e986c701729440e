/*
 * Gives a caster a timed run whose movement bonus follows a curve. On ability use it stores the
 * arguments and the caster, then calls Activate. Activate adds a shared movement modifier, sets
 * IsRunning, starts the level-based timer and subscribes to state changes and to imminent ability
 * use. Update reshapes the modifier's Amount each frame from elapsed time and ends the run at
 * zero. The run also ends when the creature leaves a move state, with a push forward first if the
 * new state is an attack, or when it is about to use an instant ability. Deactivate undoes each
 * step and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class PassiveRunScript : BaseScript
    {
        // non-serialied
        private MovementBonusModifierData MovementModifier = new MovementBonusModifierData();

        private float Timer;
        private Creature CreatureRef = null;

        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                // create the effect over the owner creature

                this.SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = this.DataRef as PassiveRunScriptData;
                this.CreatureRef = this.SavedAbilityArgs.CasterRef;
                this.Activate(this.SavedAbilityArgs.CasterRef);
            }

        }

        private void Update()
        {
            this.Timer -= Time.deltaTime;
            
            PassiveRunScriptData data = this.DataRef as PassiveRunScriptData;
            // j is the fraction of the run that has elapsed: with a TimeLength of 4 and 1 second
            // left, j is 0.75, so the bonus is BonusMovement times the curve's value at 0.75.
            float j = 1 - ((this.Timer / data.TimeLength[this.SavedAbilityArgs.AbilityRef.Level]));
            this.MovementModifier.Amount = data.BonusMovement * data.AccelerationDeceleration.Evaluate(j);
            if (this.Timer <= 0f)
            {
                this.Deactivate(this.CreatureRef);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            PassiveRunScriptData data = this.DataRef as PassiveRunScriptData;
            // Starts at zero so the bonus ramps in through Update rather than jumping straight to
            // full.
            this.MovementModifier.Amount = 0;
            creatureRef.ExtraMovementBonus.Add(this.MovementModifier);
            // Level indexes the TimeLength array, so SavedAbilityArgs must be set before Activate
            // is called.
            this.Timer = data.TimeLength[this.SavedAbilityArgs.AbilityRef.Level];
            this.CreatureRef.AddModifiedState(ModifiedStateId.IsRunning);
            creatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, this.StateJustChanged);
            creatureRef.SubscribeEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, this.OnUseAbility);
            creatureRef.GetComponent<CreatureAnimationClientObject>().Run(data.BonusMovement);
        }

        private void OnUseAbility(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            UseAbilityEventData args = eventArgs as UseAbilityEventData;
            // Only instant abilities end the run; other abilities leave it going until a state
            // change or the timer ends it.
            if (args.AbilityRef.MyData<AbilityData>().IsInstant == true)
            {
                this.Deactivate(this.CreatureRef);
            }
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            StateChangedEventData args = eventArgs as StateChangedEventData;
            // Any state other than the two move states ends the run; an attack first gets a
            // horizontal skite in the facing direction.
            if (args.NewState != StateId.Move && args.NewState != StateId.DirectionalMove)
            {
                if (args.NewState == StateId.Attack)
                {
                    var data = this.DataRef as PassiveRunScriptData;
                    if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                    {
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1, 0), data.RunAttackSkiteSpeed, data.RunAttackSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }
                    else
                    {
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1, 0), data.RunAttackSkiteSpeed, data.RunAttackSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }
                }
                this.Deactivate(this.CreatureRef);
            }
        }

        protected override void Deactivate(Creature creatureRef)
        {
            base.Deactivate(creatureRef);
            // The animation is told to stop running only when the creature is still in a move
            // state.
            if (creatureRef.State == StateId.Move || creatureRef.State == StateId.DirectionalMove)
            {
                // stop running
                creatureRef.GetComponent<CreatureAnimationClientObject>().Walk(false);
            }
            var data = this.DataRef as PassiveRunScriptData;
            creatureRef.RemoveModifiedState(ModifiedStateId.IsRunning);
            // Removing the same instance that Activate added takes away only this run's bonus.
            creatureRef.ExtraMovementBonus.Remove(this.MovementModifier);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, this.StateJustChanged);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, this.OnUseAbility);
            Destroy(this.gameObject);
        }
    }
}
