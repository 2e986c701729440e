/*
 * One-shot kick that damages and knocks down enemies in front of the caster. Damage is a per-level
 * percentage of the caster's own max health. Enemies are pushed horizontally away from the caster
 * and then stunned for a per-level time after getting up. The object destroys itself on its first
 * Update, so all the work happens in the ability-use handler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class KickScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                var data = DataRef as KickScriptData;
                // The same KickRange and KickVerticalRange apply to every enemy found; the shake
                // plays only when at least one enemy was found.
                List<Creature> enemies = FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef, data.KickRange, data.KickVerticalRange);
                if (enemies.Count > 0)
                {
                    PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);
                }
                // Computed once for all targets. For example, 500 caster max health at 10 percent
                // gives 50 damage per enemy.
                float damage = Helper.Percent(SavedAbilityArgs.CasterRef.Attributes.MaxHealth, data.HealthAsDamagePercent[GetComponent<Ability>().Level]);
                for (int i = 0; i < enemies.Count; i++)
                {
                    // Enemies that are dead, already fly-falling, or immune to fly-fall take
                    // neither the damage nor the knockdown.
                    if (enemies[i].State != StateId.Dead && enemies[i].State != StateId.FlyFall && !enemies[i].IsInModifiedState(ModifiedStateId.CannotFlyfall))
                    {
                        // The direction is flattened to pure left or right. An enemy exactly level
                        // with the caster (x = 0) is pushed to +1.
                        Vector2 kickDirection = (enemies[i].Position - SavedAbilityArgs.CasterRef.Position).normalized;
                        kickDirection.y = 0;
                        if (kickDirection.x < 0)
                        {
                            kickDirection.x = -1;
                        }
                        else
                        {
                            kickDirection.x = 1;
                        }
                        enemies[i].ReceiveDamageSource(damage, SavedAbilityArgs.CasterRef, DamageType.Physical);
                        enemies[i].FaceDirectionBasedOnPoint(SavedAbilityArgs.CasterRef.Position);
                        enemies[i].FlyFall(SavedAbilityArgs.CasterRef, data.TimeToStayOnGround, kickDirection, data.Speed, data.PushBackDistance, data.TimeToStunAfterGetUp[GetComponent<Ability>().Level]);
                    }
                }
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayKick();
            }
        }

        /// <summary>
        /// One frame is enough, since the effect is applied in full inside OnEventTriggered.
        /// </summary>
        private void Update()
        {
            Destroy(gameObject);
        }
    }

}
