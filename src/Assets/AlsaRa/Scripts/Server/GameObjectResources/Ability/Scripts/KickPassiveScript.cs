/*
 * Passive ability that makes the caster kick after a random number of consecutive blocked attacks.
 * On activation, it builds a one-charge kick ability at this ability's level and draws the first
 * threshold. The after-attack handler counts blocked attacks in a row. At the next completed
 * animation cycle where the count has reached the threshold, it suppresses the normal follow-up,
 * resets, redraws and casts the kick.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class KickPassiveScript : BaseScript
    {
        private Creature CasterRef;
        private int SequenceCounter;
        private MemorizedAbility ActualKickAbility;
        /// <summary>
        /// Object whose AbilityData defines the kick that gets cast; it must be set before
        /// activation.
        /// </summary>
        public GameObject KickAbilityRef;
        /// <summary>
        /// Number of consecutive blocked attacks needed before the next kick.
        /// </summary>
        private int NextTimeToKick = 0;
        private void GenerateNextTimeToKick()
        {
            var data = DataRef as KickPassiveScriptData;
            // The integer Random.Range excludes its upper bound, so the +1 makes MaxAttacks
            // reachable. For example, Min 2 and Max 4 yields 2, 3 or 4.
            NextTimeToKick = UnityEngine.Random.Range(data.MinAttacks, data.MaxAttacks + 1);
        }

        protected override void Activate(Creature creatureRef)
        {
            base.Activate(creatureRef);
            // Built once per activation at this ability's current level, with a single charge.
            ActualKickAbility = new MemorizedAbility()
            {
                DataRef = KickAbilityRef.GetComponent<AbilityData>(),
                Charges = 1,
                SkillLevel = GetComponent<Ability>().Level
            };
            GenerateNextTimeToKick();
            CasterRef = creatureRef;
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, this.OnAttackAnimationCycleCompleted);
        }

        private void OnAttackAnimationCycleCompleted(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // The check runs at animation-cycle end, not right after the blocked attack, so the
            // kick follows the attack animation.
            if (SequenceCounter >= NextTimeToKick)
            {
                //overwrite the attack cycle completed behavior and use the ability
                (eventArgs as AttackCycleCompletedEventData).DoNotExecuteStopOrAttack = true;
                SequenceCounter = 0;
                GenerateNextTimeToKick();

                CasterRef.UseAbility(ActualKickAbility, new ServerAbilityCastTargetData()
                {
                    Caster = CasterRef,
                    UseSpecificLevel = GetComponent<Ability>().Level
                });
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as KickPassiveScriptData;

            var eventData = eventArgs as PerformBasicAttackEventData;
            if (eventData.CreaturesWhoBlockedAttack.Count > 0)
            {
                //only count when the attack was blocked
                SequenceCounter++;
            }
            else
            {
                // Any attack that nobody blocks breaks the streak.
                SequenceCounter = 0;
            }

        }
    }

}
