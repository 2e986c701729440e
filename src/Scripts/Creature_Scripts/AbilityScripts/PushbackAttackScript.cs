/*
 * Subscribes the creature to its after-attack event, so each primary basic attack pushes every
 * defender that neither dodged nor blocked horizontally away from the attacker.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    //Basic attacks made by the owner push their victims backwards.
    public class PushbackAttackScript : BaseScript
    {
        private Creature CreatureRef = null;

        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PushbackAttackScriptData data = this.DataRef as PushbackAttackScriptData;
            PerformBasicAttackEventData args = eventArgs as PerformBasicAttackEventData;
            // Only primary attacks push; other basic-attack events are ignored.
            if (args.IsPrimaryAttack)
            {
                for (int i = 0; i < args.DefenderRef.Count; i++)
                {
                    if (args.CreaturesWhoDodgedAttack.Contains(args.DefenderRef[i]) == false && args.HasCreatureBlockedSuccesfully(args.DefenderRef[i]) == false)
                    {
                        // The direction is snapped to pure left or right: a defender at x 3 and an
                        // attacker at x 5 give a negative x, so -1; equal x positions give 0,
                        // which pushes right.
                        Vector2 dir = (args.DefenderRef[i].Position - this.CreatureRef.Position).normalized;
                        dir.y = 0;
                        if (dir.x < 0)
                        {
                            dir.x = -1;
                        }
                        else
                        {
                            dir.x = 1;
                        }
                        args.DefenderRef[i].PushDirection(dir, data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    }

                }
            }
        }
    }
}
