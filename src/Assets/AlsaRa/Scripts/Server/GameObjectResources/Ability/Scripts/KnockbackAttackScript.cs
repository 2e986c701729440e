/*
 * Passive ability that knocks defenders down after the creature's primary basic attacks. On
 * activation, it subscribes to the creature's after-attack event. For each defender that is alive
 * and did not dodge or block, it pushes the defender horizontally away and starts a fly-fall with
 * no stun afterwards.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class KnockbackAttackScript : BaseScript
    {
        private Creature CreatureRef;
        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            var data = DataRef as KnockbackAttackScriptData;
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as KnockbackAttackScriptData;
            PerformBasicAttackEventData eventData = eventArgs as PerformBasicAttackEventData;
            // Secondary attacks never cause knockback.
            if (eventData.IsPrimaryAttack)
            {
                for (int i = 0; i < eventData.DefenderRef.Count; i++)
                {
                    // Dead defenders, dodgers, and those who blocked successfully are skipped.
                    if (eventData.DefenderRef[i].State != StateId.Dead
                        && !eventData.CreaturesWhoDodgedAttack.Contains(eventData.DefenderRef[i])
                        && !eventData.HasCreatureBlockedSuccesfully(eventData.DefenderRef[i]))
                    {
                        // Snapped to horizontal -1 or +1; a defender exactly level with the
                        // attacker goes to +1.
                        Vector2 knockbackDirection = (eventData.DefenderRef[i].Position - CreatureRef.Position).normalized;
                        knockbackDirection.y = 0;
                        if (knockbackDirection.x < 0)
                        {
                            knockbackDirection.x = -1;
                        }
                        else
                        {
                            knockbackDirection.x = 1;
                        }
                        eventData.DefenderRef[i].FaceDirectionBasedOnPoint(CreatureRef.Position);
                        // The final argument of 0 gives no stun after getting up, unlike the
                        // active kick.
                        eventData.DefenderRef[i].FlyFall(CreatureRef, data.TimeToStayOnGround, knockbackDirection, data.Speed, data.PushBackDistance, 0);
                    }
                }
            }
        }
    }

}
