/*
 * Tracks a creature's kill streak between hits taken and grants a timed high-morale state.
 * Activate subscribes three handlers. After each basic attack that has defenders, dead defenders
 * add to the kill count. A received basic attack resets the counts, and while HighMorale is set,
 * outgoing damage gets the data's percent amplify. Reaching KillsInRowToEnterHighMorale enters the
 * state and starts Timer, which Update counts down before leaving the state and resetting the
 * counters. While in high morale the streak handlers return early, so the counts stay frozen until
 * the state ends.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class MoraleScript : BaseScript
    {
        private Creature CreatureRef = null;
        /// <summary>
        /// Incremented once per attack that has at least one defender, and reset together with the
        /// kill count.
        /// </summary>
        private int AttacksInARowWithoutBeingHurt = 0;
        private int KillsMadeInRowWithoutBeingHurt = 0;
        /// <summary>
        /// Null while not in high morale; Update only counts down when it has a value.
        /// </summary>
        private float? Timer = null;
        private int TimesEnteredHighMorale = 0;

        private string AttackSpecialId
        {
            get
            {
                return typeof(CriticalStrikeScript).Name;
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterReceiveBasicAttackFromEnemy, this.OnAfterReceiveBasicAttackFromEnemy);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            MoraleScriptData data = this.DataRef as MoraleScriptData;
           

        }
        private void Update()
        {
            if (this.Timer.HasValue)
            {
                this.Timer -= Time.deltaTime;
                if (this.Timer.Value <= 0)
                {
                    this.LeaveHighMorale();
                }
            }
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            MoraleScriptData data = this.DataRef as MoraleScriptData;
            DamageSourceEventArgs args = eventArgs as DamageSourceEventArgs;
            // The bonus applies only while HighMorale is set; an amplify of 25 adds 25 to whatever
            // percent modifier the damage source already carries.
            if (this.CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale) == false)
            {
                return;
            }
            args.PercentDamageModifier += data.DamagePercentAmplify;
            
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            if (this.CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
            {
                return;
            }
            MoraleScriptData data = this.DataRef as MoraleScriptData;
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            if (args.DefenderRef != null)
            {
                if (args.DefenderRef.Count > 0)
                {
                    for (int i = 0; i < args.DefenderRef.Count; i++)
                    {
                        // Each defender found dead after the swing counts as a kill, so one attack
                        // that kills two adds 2.
                        if (args.DefenderRef[i].State == StateId.Dead)
                        {
                            this.KillsMadeInRowWithoutBeingHurt++;
                        }
                    }
                    this.AttacksInARowWithoutBeingHurt++;
                    // With a threshold of 3, kills of 1, 0 and 2 across three attacks reach 3 and
                    // enter high morale, unless a received basic attack reset the count in
                    // between.
                    if (this.KillsMadeInRowWithoutBeingHurt >= data.KillsInRowToEnterHighMorale)
                    {
                        this.EnterHighMorale();
                    }
                }
            }
            

        }

        private void OnAfterReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            if (this.CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
            {
                return;
            }
            MoraleScriptData data = this.DataRef as MoraleScriptData;
            // Being hit resets the streak, but only outside high morale because of the early
            // return above.
            this.AttacksInARowWithoutBeingHurt = 0;
            this.KillsMadeInRowWithoutBeingHurt = 0;
        }

        private void EnterHighMorale()
        {
            // This guard keeps a second call from restarting the timer or counting another entry.
            if (this.CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale))
            {
                return;
            }
            MoraleScriptData data = this.DataRef as MoraleScriptData;
            this.CreatureRef.AddModifiedState(ModifiedStateId.HighMorale);
            // Starts the countdown from MaxTimeToStayInHighMorale; Update calls LeaveHighMorale
            // when it reaches zero.
            this.Timer = data.MaxTimeToStayInHighMorale;
            this.TimesEnteredHighMorale++;
            PlayTextEffect("DefaultTextEffect", this.CreatureRef.transform.position, "High Morale");
        }
        
        private void LeaveHighMorale()
        {
            if (this.CreatureRef.IsInModifiedState(ModifiedStateId.HighMorale) == false)
            {
                return;
            }
            // Clearing Timer stops Update's countdown, and the counters restart from zero for the
            // next streak.
            this.Timer = null;
            this.AttacksInARowWithoutBeingHurt = 0;
            this.KillsMadeInRowWithoutBeingHurt = 0;
            this.CreatureRef.RemoveModifiedState(ModifiedStateId.HighMorale);
            PlayTextEffect("DefaultTextEffect", this.CreatureRef.transform.position, "Normal Morale");
        }

    }
}
