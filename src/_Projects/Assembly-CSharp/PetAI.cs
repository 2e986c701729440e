/*
 * Makes a creature follow and fight for the creature on PetMaster: InitializePet starts a
 * coroutine that re-evaluates every 0.2 seconds until this creature's state is Dead. While stopped
 * or moving it attacks the nearest attackable enemy in its threat range once that enemy is in hit
 * range; when stopped without such a hit it walks beside the enemy, or, with no enemy, returns
 * behind its master once farther than 2 units. PetMaster and the Creature and AIBaseGladiator on
 * this object must exist before InitializePet.
 */
using System.Collections;
using UnityEngine;

namespace AlsaRa.Server
{
    public class PetAI : MonoBehaviour
    {
        public enum PetStrategyId
        {
            AttackNearestEnemy
        }

        public GameObject PetMaster;
        public PetStrategyId MyStrategy;

        private const float ThinkInterval = 0.2f;
        private const float MaxDistanceFromMaster = 2f;
        private const float DistanceBehindMaster = 0.8f;

        public void InitializePet()
        {
            StartCoroutine(FollowAndFightForMaster());
        }

        private IEnumerator FollowAndFightForMaster()
        {
            var me = GetComponent<Creature>();
            var myAi = GetComponent<AIBaseGladiator>();
            var master = PetMaster.GetComponent<Creature>();

            while (me.State != StateId.Dead)
            {
                if (me.State == StateId.Stopped || me.IsInMovingState())
                {
                    Creature enemy = FindEnemyToFight(me);
                    if (enemy != null && myAi.IsInHitRange(enemy, 1))
                    {
                        myAi.MakeAttack(enemy);
                    }
                    else if (me.State == StateId.Stopped)
                    {
                        if (enemy != null)
                        {
                            me.Move(myAi.GetRandomPositionOnLeftOrRightSideOfEnemy(enemy), null, true);
                        }
                        else if (Vector2.Distance(me.Position, master.Position) > MaxDistanceFromMaster)
                        {
                            // Behind means opposite the master's facing: a master at (3, 0) facing
                            // right sends the pet to (2.2, 0).
                            float behind = master.ForwardDirection == CreatureForwardDirectionId.Right ? -DistanceBehindMaster : DistanceBehindMaster;
                            me.Move(master.Position + new Vector2(behind, 0));
                        }
                    }
                }
                yield return new WaitForSeconds(ThinkInterval);
            }
        }

        private Creature FindEnemyToFight(Creature me)
        {
            return ZoneManager.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, me.Attributes.ThreatRange);
        }
    }
}
