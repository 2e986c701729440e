/*
 * Runs a timed arena-wide effect. On ability use it records the caster and calls Activate, which
 * stuns every alive gladiator and gives each the enemy-to-all, cannot-be-hurt and attack-non-stop
 * states, makes the caster invisible and starts a countdown. Update counts the timer down each
 * frame, and at zero the owning Ability raises OnDestroyObject. That event routes back here into
 * Deactivate, which removes the states, stuns the survivors again and destroys this object. The
 * creatures list records who was changed, so Deactivate reverses that same set.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlsaRa.Server.Scripts
{
    public class MomentOfMadnessScript : BaseScript
    {
        /// <summary>
        /// Set on OnUseAbility before Activate, which needs it to apply Invisible; Deactivate
        /// removes that state from the same creature.
        /// </summary>
        private Creature Caster = null;
        private float CooldownTimer = 0f;
        private ShakeEffectLoopClientObject ShakeEffect = null;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnDestroyObject)
            {
                this.Deactivate();
            }
            else if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                UseAbilityEventData args = eventArgs as UseAbilityEventData;
                this.Caster = args.CasterRef;
                this.Activate();
            }
        }

        private void Update()
        {
            this.CooldownTimer -= Time.deltaTime;
            // This branch runs on every frame once the timer is at or below zero, until the object
            // is destroyed.
            if (this.CooldownTimer <= 0)
            {
                this.GetComponent<Ability>().RaiseEvent(GameServerObjectEventId.OnDestroyObject, null);
            }
            else
            {
                // When gameplay counts as complete, zeroing the timer makes the next frame end the
                // effect early.
                if (SingletonMonoBehaviour<GameServer>.Instance.IsGameCompletedInTermsOfGameplay())
                {
                    this.CooldownTimer = 0;
                }
            }

        }
        public void Activate()
        {

            MomentOfMadnessScriptData data = this.DataRef as MomentOfMadnessScriptData;
            // AddRange appends the gladiators alive at activation; Deactivate later walks this
            // same list, including any that died in between.
            this.creatures.AddRange(SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators);
            for (int i = 0; i < this.creatures.Count; i++)
            {
                this.creatures[i].Stun(data.StunLength);
                this.creatures[i].AddModifiedState(ModifiedStateId.IsEnemyToAll);
                this.creatures[i].AddModifiedState(ModifiedStateId.CannotBeHurt);
                this.creatures[i].AddModifiedState(ModifiedStateId.AttackNonStopEnemies);
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId == TempleGodId.Mars)
                {
                    // The Mars god bonus adds 100 percent damage to each creature; Deactivate
                    // subtracts the same amount under the same check.
                    this.creatures[i].Attributes.TotalBonusPercentDamage += 100;
                }
            }
            // Duration is the crowd-favour ratio times TimeLength plus the amulet's extra time; a
            // ratio of 0.5 with TimeLength 10 and 2 extra seconds gives 6 seconds.
            CooldownTimer = SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor / ArenaCrowndManager.MaxCrowndFavor;
            CooldownTimer *= data.TimeLength + SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetExtraGodtimeForAmulet();
            Caster.AddModifiedState(ModifiedStateId.Invisible);
            // The crowd manager receives the same duration both as the maximum and as the running
            // value.
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.UltimateMaxTime = CooldownTimer;
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer = CooldownTimer;
            ShakeEffect = PlayVisualEffect("EarthquakeEffect", Caster).GetComponent<ShakeEffectLoopClientObject>();
            // The shake effect's timer matches the countdown so both run for the same length.
            ShakeEffect.Timer = CooldownTimer;
            
        }

        public void Deactivate()
        {
            MomentOfMadnessScriptData data = this.DataRef as MomentOfMadnessScriptData;
            for (int i = 0; i < this.creatures.Count; i++)
            {
                
                this.creatures[i].RemoveModifiedState(ModifiedStateId.CannotBeHurt);
                this.creatures[i].RemoveModifiedState(ModifiedStateId.IsEnemyToAll);
                this.creatures[i].RemoveModifiedState(ModifiedStateId.AttackNonStopEnemies);
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId == TempleGodId.Mars)
                {
                    this.creatures[i].Attributes.TotalBonusPercentDamage -= 100;
                }
                // The closing stun is applied only to creatures still alive.
                if (this.creatures[i].State != StateId.Dead)
                {
                    this.creatures[i].Stun(data.StunLengthAtEnd);
                }
               

            }
            Caster.RemoveModifiedState(ModifiedStateId.Invisible);
            Destroy(this.gameObject);
        }
        /// <summary>
        /// Creatures changed by Activate, kept so that Deactivate can reverse exactly that set.
        /// </summary>
        private List<Creature> creatures = new List<Creature>();
    }
}
