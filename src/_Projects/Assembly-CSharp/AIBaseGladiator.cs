/*
 * Gives a gladiator AI its combat actions: blocking incoming strikes, casting configured
 * abilities, attacking, taunting and locating enemies. Each action searches the creature's
 * memorized ability slots for one castable right now. It then casts that ability through
 * Me.UseAbility, aimed at the target's position or at the caster's own position when there is no
 * target. Enemies are found by scanning every child of ZoneManager's creature root, keeping only
 * active, living, hostile ones. KeepAttackingTime links MakeAttack to Update: a strike parks the
 * timer at float.MaxValue, and Update starts the wait once the creature stands or moves again.
 */
using System.Collections;
using UnityEngine;
using AlsaRa.Server.Scripts;

namespace AlsaRa.Server
{
    public class AIBaseGladiator : MonoBehaviour
    {
        /// <summary>
        /// Tuning read by the decisions here: which abilities to use, which sides to guard, the
        /// attack method and the wait range between strikes.
        /// </summary>
        public AIGladiatorBehaviourSettings BehaviourSettings;
        public AIGladiatorWhatIAmDoingNowId WhatIAmDoingNow;
        public int HuntingChargeCounter;

        private Creature Me;
        // When I may strike again outside the attack task: float.MaxValue from a strike until I stand or walk again, then the wait.
        private float KeepAttackingTime;

        private void Awake()
        {
            // Cached once; every method here assumes a Creature component on the same object.
            Me = GetComponent<Creature>();
        }

        private void Update()
        {
            if (KeepAttackingTime == float.MaxValue && (Me.State == StateId.Stopped || Me.IsInMovingState()))
            {
                // Only the first idle or moving frame after a strike sets the wait; later frames
                // see a real time and skip this. For example, Min 1 and Max 3 at time 10 free the
                // next strike between 11 and 13.
                KeepAttackingTime = Time.time + Random.Range(BehaviourSettings.MinTimeToWaitToKeepAttacking, BehaviourSettings.MaxTimeToWaitToKeepAttacking);
            }
        }

        /// <summary>
        /// fromMyFront and fromMyBack choose which sides are guarded; returns true when already
        /// blocking or when a block was actually started.
        /// </summary>
        public bool BlockAttacks(bool fromMyFront, bool fromMyBack)
        {
            if (Me.IsInModifiedState(ModifiedStateId.Blocking))
            {
                // Already blocking counts as success, so no second block is cast.
                return true;
            }

            var block = FindUsableAbility<BlockScriptData>();
            if (block == null)
            {
                return false;
            }

            var creatures = ZoneManager.Instance.CreaturesRoot.transform;
            for (int i = 0; i < creatures.childCount; i++)
            {
                var attacker = creatures.GetChild(i).GetComponent<Creature>();
                if (!IsHostile(attacker))
                {
                    continue;
                }
                // Only attackers still in the wind-up phase count; one that is past it is ignored.
                if (attacker.State != StateId.Attack || attacker.SubState != CreatureSubStateId.PreparingAttack)
                {
                    continue;
                }
                // Uses the attacker's reach rather than mine, because the question is whether its
                // strike can land on me.
                if (!BaseScript.IsCreatureInHitRange(attacker, Me, attacker.Attributes.HorizontalRange, attacker.Attributes.VerticalRange, true))
                {
                    continue;
                }

                bool isInFront = IsInFrontOfMe(attacker);
                // The first attacker on a guarded side decides the outcome: the block is aimed at
                // it and the scan stops whether or not the cast took.
                if ((isInFront && fromMyFront) || (!isInFront && fromMyBack))
                {
                    Me.FaceDirectionBasedOnPoint(attacker.Position);
                    Cast(block, attacker);
                    // The cast may be refused; the block is held only if the creature actually
                    // entered Blocking.
                    if (Me.IsInModifiedState(ModifiedStateId.Blocking))
                    {
                        // Me.LastAbilityCasted is passed on as the ability to stop once the attack
                        // is over.
                        StartCoroutine(HoldBlockUntilAttackIsOver(attacker, Me.LastAbilityCasted));
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        private IEnumerator HoldBlockUntilAttackIsOver(Creature attacker, Ability block)
        {
            while (attacker.State == StateId.Attack && attacker.SubState == CreatureSubStateId.PreparingAttack && Me.IsInModifiedState(ModifiedStateId.Blocking))
            {
                yield return null;
            }
            if (block != null)
            {
                block.StopChannelingAsSoonAsYouCan();
            }
        }

        public bool CanUseAbilityBeforeAttack(Creature enemy)
        {
            var slot = FindUsableAbility(BehaviourSettings.AbilityToUseBeforeAnAttack);
            // Fails when the configured ability is not castable now or the enemy cannot be
            // attacked.
            if (slot == null || !Me.CanAttack(enemy))
            {
                return false;
            }

            float maxRange = 0;
            var scriptData = slot.DataRef.GetComponents<BaseScriptData>();
            for (int i = 0; i < scriptData.Length; i++)
            {
                maxRange = Mathf.Max(maxRange, scriptData[i].GetMaxHitRangeToEnemy());
            }
            // The largest hit range across the ability's scripts sets the limit, and 0 or less
            // means no limit. For example, scripts giving 2 and 3.5 allow use within 3.5 units.
            return maxRange <= 0 || Vector2.Distance(Me.Position, enemy.Position) <= maxRange;
        }

        public void UseAbilityBeforeAttack(Creature enemy)
        {
            UseAbility(enemy, BehaviourSettings.AbilityToUseBeforeAnAttack);
        }

        public void UseAbility(Creature enemy, AbilityData ability)
        {
            // Does nothing if the ability is absent from my slots or not castable now; the caller
            // gets no signal either way.
            var slot = FindUsableAbility(ability);
            if (slot != null)
            {
                Me.FaceDirectionBasedOnPoint(enemy.Position);
                Cast(slot, enemy);
            }
        }

        public bool UseIdleAbilityIfPossible()
        {
            var slot = FindUsableAbility(BehaviourSettings.AbilityToUseWhenIdle);
            if (slot == null)
            {
                return false;
            }
            // Cast with no target, so it aims at my own position.
            Cast(slot, null);
            return true;
        }

        public bool UseRollDodgeToGetCloseIfAvailable(Creature enemy)
        {
            var slot = FindUsableAbility<RollDodgeScriptData>();
            // No roll when the enemy is already within plain reach.
            if (slot == null || IsInHitRange(enemy, 1))
            {
                return false;
            }
            float rollDistance = slot.DataRef.GetComponent<RollDodgeScriptData>().Distance;
            // Rolls only when the enemy is within roll distance plus reach; for example, a roll of
            // 2 and reach of 1.5 allow enemies up to 3.5 away.
            if (Vector2.Distance(Me.Position, enemy.Position) > rollDistance + Me.Attributes.HorizontalRange)
            {
                return false;
            }
            Me.FaceDirectionBasedOnPoint(enemy.Position);
            Cast(slot, enemy);
            return true;
        }

        public void UseRunIfAvailable(Creature enemy = null)
        {
            // Casts the first castable slot carrying a PassiveRunScriptData, aimed at the enemy or
            // at myself when none is given.
            var slot = FindUsableAbility<PassiveRunScriptData>();
            if (slot != null)
            {
                Cast(slot, enemy);
            }
        }

        // A strike for the attack task (its target is ActiveTargetEnemy) keeps that task's pace; any other caller (a formation
        // strikes whenever its member stands) waits, blocking, MinTimeToWaitToKeepAttacking..Max after a strike before the next.
        public void MakeAttack(Creature enemy)
        {
            // A null enemy counts as another caller. While the timer sits at float.MaxValue, every
            // such call is held back, because no time is below that value.
            if ((enemy == null || enemy != BehaviourSettings.ActiveTargetEnemy) && Time.time < KeepAttackingTime)
            {
                BlockAttacks(BehaviourSettings.BlockAttacksFromFront_WhenIdle, BehaviourSettings.BlockAttacksFromBehind_WhenIdle);
                return;
            }
            // Parks the timer until Update sees the creature idle or moving again; this happens
            // even when the strike becomes a sprint strike.
            KeepAttackingTime = float.MaxValue;
            if (enemy != null)
            {
                Me.FaceDirectionBasedOnPoint(enemy.Position);
            }
            // With SprintStrike set but no castable sprint slot, this falls back to a plain
            // forward attack.
            if (BehaviourSettings.AttackMethod == AIGladiatorBehaviourSettings.AttackMethodId.SprintStrike)
            {
                var sprint = FindUsableAbility<SprintStrikeScriptData>();
                if (sprint != null)
                {
                    Cast(sprint, enemy);
                    return;
                }
            }
            Me.AttackForward();
        }

        public bool ShouldIUseTaunt(AIGladiatorBehaviourSettings settings, AIGladiatorWhatIAmDoingNowId previousAction, Creature me)
        {
            // Taunts only right after attacking and only if taunt animations exist.
            if (settings.TauntAnimations.Length == 0 || previousAction != AIGladiatorWhatIAmDoingNowId.AttackingEnemy)
            {
                return false;
            }
            // Also requires that no enemy has me in its reach, and then succeeds 1 time in 4,
            // since the int Random.Range(0, 4) yields 0 to 3.
            return IsThereAnEnemyTooCloseToMe() == null && Random.Range(0, 4) == 0;
        }

        public void FaceNearestEnemy()
        {
            // float.MaxValue as the range means the nearest attackable enemy anywhere.
            var enemy = ZoneManager.Instance.FindNearestEnemyInRangeThatCanBeAttacked(Me, float.MaxValue);
            if (enemy != null)
            {
                Me.FaceDirectionBasedOnPoint(enemy.Position);
            }
        }

        public Vector2 GetRandomPositionOnLeftOrRightSideOfEnemy(Creature enemy)
        {
            // The int Random.Range(0, 2) yields 0 or 1, picking a side. The spot is 80% of my
            // horizontal reach from the enemy at the enemy's height; for example, a reach of 1.5
            // puts it 1.2 to the left or right.
            float side = Random.Range(0, 2) == 0 ? -1f : 1f;
            return enemy.Position + new Vector2(side * Me.Attributes.HorizontalRange * 0.8f, 0);
        }

        public bool IsInHitRange(Creature enemy, float rangeMultiplier)
        {
            // Both reaches scale together: a multiplier of 1 is plain reach and 0.5 halves both.
            return BaseScript.IsCreatureInHitRange(Me, enemy, Me.Attributes.HorizontalRange * rangeMultiplier, Me.Attributes.VerticalRange * rangeMultiplier);
        }

        public Creature IsThereAnEnemyThatICanAttackRightNow(bool fromMyFront, bool fromMyBack)
        {
            return NearestHostile(enemy =>
            {
                bool isInFront = IsInFrontOfMe(enemy);
                return IsInHitRange(enemy, 1) && ((isInFront && fromMyFront) || (!isInFront && fromMyBack));
            });
        }

        public Creature IsThereAnEnemyTooCloseToMe()
        {
            // Looks from the enemy's side and returns the nearest hostile whose own reach covers
            // me, or null.
            return NearestHostile(enemy => BaseScript.IsCreatureInHitRange(enemy, Me, enemy.Attributes.HorizontalRange, enemy.Attributes.VerticalRange));
        }

        // The nearest living enemy I can attack that also fits.
        private Creature NearestHostile(System.Predicate<Creature> fits)
        {
            Creature nearest = null;
            float nearestDistance = float.MaxValue;
            var creatures = ZoneManager.Instance.CreaturesRoot.transform;
            for (int i = 0; i < creatures.childCount; i++)
            {
                var enemy = creatures.GetChild(i).GetComponent<Creature>();
                if (!IsHostile(enemy) || !Me.CanAttack(enemy) || !fits(enemy))
                {
                    continue;
                }
                float distance = Vector2.Distance(Me.Position, enemy.Position);
                // Strict less-than keeps the earlier child when two distances tie.
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearest = enemy;
                }
            }
            return nearest;
        }

        private bool IsHostile(Creature creature)
        {
            // Skips empty entries, myself, inactive objects and the dead before asking about
            // factions.
            if (creature == null || creature == Me || !creature.gameObject.activeInHierarchy || creature.State == StateId.Dead)
            {
                return false;
            }
            // IsEnemyToAll makes a creature hostile to everyone regardless of faction.
            return creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll) || Me.IsEnemyWith(creature);
        }

        private bool IsInFrontOfMe(Creature creature)
        {
            if (Me.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                return creature.Position.x >= Me.Position.x;
            }
            return creature.Position.x <= Me.Position.x;
        }

        private MemorizedAbility FindUsableAbility(AbilityData ability)
        {
            for (int i = 0; i < Me.MemorizedAbilities.Count; i++)
            {
                var slot = Me.MemorizedAbilities[i];
                // Matches the configured AbilityData by reference and returns the first such slot
                // that can be cast now, or null.
                if (slot.IsSlotUsed && slot.DataRef == ability && CanCastNow(slot))
                {
                    return slot;
                }
            }
            return null;
        }

        private MemorizedAbility FindUsableAbility<T>() where T : BaseScriptData
        {
            for (int i = 0; i < Me.MemorizedAbilities.Count; i++)
            {
                var slot = Me.MemorizedAbilities[i];
                // Returns the first castable slot, in slot order, whose ability object carries a T
                // component.
                if (slot.IsSlotUsed && slot.DataRef.GetComponent<T>() != null && CanCastNow(slot))
                {
                    return slot;
                }
            }
            return null;
        }

        private bool CanCastNow(MemorizedAbility slot)
        {
            // Casting is allowed only while standing or moving; any other state, such as
            // attacking, hurt or stunned, refuses.
            if (Me.State != StateId.Stopped && Me.State != StateId.Move && Me.State != StateId.DirectionalMove)
            {
                return false;
            }
            // Passive abilities are never cast here, and exhaustion blocks every cast.
            if (slot.DataRef.CastMethod == SuperAbilityCastMethodId.Passive || Me.Attributes.IsExhausted)
            {
                return false;
            }
            // A slot is ready when its cooldown has run out and charges remain (for example, 1 of
            // 2 used still allows a cast); the ability's scripts then get the final say.
            return slot.CooldownInSecondsRemaining <= 0 && slot.ChargesUsed < slot.Charges && slot.DataRef.CanBeCastedAtAll(Me);
        }

        private void Cast(MemorizedAbility slot, Creature target)
        {
            // Without a target the cast aims at my own position; with one it aims at the target
            // object and its current position.
            var targetData = new ServerAbilityCastTargetData { Caster = Me, TargetLocation = Me.Position };
            if (target != null)
            {
                targetData.TargetObject = target;
                targetData.TargetLocation = target.Position;
            }
            Me.UseAbility(slot, targetData);
        }
    }
}
