/*
 * Holds the serializable tuning of one AI gladiator: whether and how it attacks and how many
 * strikes it makes, which abilities it uses before attacks, when idle or when an enemy is too
 * close, when it blocks, where it moves and when it flees, how long it idles, and how it taunts.
 * Apart from the random strike count it only holds values, and ActiveTargetEnemy carries the
 * current target at run time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    [Serializable]
    public class AIGladiatorBehaviourSettings
    {
        public enum ActionToPerformWhenEnemyTooCloseId
        {
            Attack,
            RunAway,
            UseAbility
        }

        public enum AttackMethodId
        {
            GroundAttack,
            SprintStrike
        }

        public enum MoveToStategicPositionId
        {
            AnywhereOnTheMap,
            NearAnEnemy,
            NearToWhereIAmStandingNow
        }

        /// <summary>
        /// Inclusive range for how many strikes one attack initiation makes; the defaults give
        /// exactly one.
        /// </summary>
        [Serializable]
        public class StrikesPerAttack
        {
            public int Min = 1;
            public int Max = 1;

            public int GetRandom()
            {
                // The int overload of Random.Range excludes its upper bound, so Max + 1 makes Max
                // reachable: Min 1, Max 3 gives 1, 2 or 3 with equal chance, and Min equal to Max
                // always gives that value.
                return UnityEngine.Random.Range(Min, Max + 1);
            }
        }

        /// <summary>
        /// Kept out of serialization, so the current target is runtime state only and is never
        /// stored with the settings.
        /// </summary>
        [NonSerialized]
        public Creature ActiveTargetEnemy;

        public bool AttacksEnemies = true;
        public bool AttackEnemyNonStop;
        public bool AttackImmediatelyAfterEnterArena;
        public AttackMethodId AttackMethod;
        public StrikesPerAttack AttackStrikesPerAttackInitiation = new StrikesPerAttack();
        public bool PreferAttackFromTheSides = true;
        public bool UseRollDodgeToSupriseAttack;
        public bool RunAwayAfterSuccesfullAttack;
        public float MinTimeToWaitToKeepAttacking = 0.2f;
        public float MaxTimeToWaitToKeepAttacking = 0.6f;
        public int MaxTimesThisWarriorWillHunt = 1;

        public AbilityData AbilityToUseBeforeAnAttack;
        public bool AbilityToUseBeforeAnAttack_MustBeInHitRange;
        public AbilityData AbilityToUseWhenIdle;

        public ActionToPerformWhenEnemyTooCloseId EnemyTooCloseAction;
        public AbilityData EnemyTooCloseAbilityToUse;

        public bool BlockAttacksFromFront_WhenIdle = true;
        public bool BlockAttacksFromBehind_WhenIdle;
        public bool BlockAttacksFromFront_WhenMoving;
        public bool BlockAttacksFromBehind_WhenMoving;

        /// <summary>
        /// Defaults to a single AnywhereOnTheMap entry rather than an empty list.
        /// </summary>
        public List<MoveToStategicPositionId> MoveStrategy = new List<MoveToStategicPositionId> { MoveToStategicPositionId.AnywhereOnTheMap };
        public float MinDistanceToMoveToStrategicPosition = 1f;
        public float MaxDistanceToMoveToStrateticPosition = 5f;
        public bool AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront = true;
        public bool AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack;
        public bool MakeRandomAttackWhileWalkingToStrategicPosition;
        public bool FleeIfEnemyComesNearWhenMoving;
        public float FleeIfEnemyComesNear_Range = 1f;
        public float MinDistanceToRunAway = 2f;
        public float MaxDistanceToRunAway = 5f;

        public float RangeToEnterWithEnemyToStartRun = 4f;
        public float DoNotRunIfDistanceTooShort = 1.5f;

        public float TimeToStayIdleAfterAnActionMin = 0.5f;
        public float TimeToStayIdleAfterAnActionMax = 1.5f;

        /// <summary>
        /// An empty array by default, not null, so a gladiator with no taunts set still has a list
        /// to read.
        /// </summary>
        public string[] TauntAnimations = new string[0];
        public AudioClip[] TauntSfx;
        public bool CheerCrowdOnTaunt;
    }
}
