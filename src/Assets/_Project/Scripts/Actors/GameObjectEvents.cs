/*
 * Defines the payload classes passed as GameObjectEventArgs when a GameServerObject raises an
 * event. Most are plain field bags filled in by whoever raises the event. DamageSourceEventArgs
 * also derives the damage to apply from its modifiers, and PerformBasicAttackEventData answers
 * block queries against its recorded blockers. RaiseEvent hands the same instance to every
 * listener, so a field one listener changes is seen by the listeners after it and by the raiser
 * after dispatch.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    /// <summary>
    /// An empty base so RaiseEvent can accept any payload; an event raised with null carries none.
    /// </summary>
    public abstract class GameObjectEventArgs
    {

    }

    #region Creature
    public class DeathEventData : GameObjectEventArgs
    {
        public Creature Killer;
        public Creature DeadUnit;
        /// <summary>
        /// Starts true on every instance; the constructor does not set it.
        /// </summary>
        public bool IsDead = true;
        public DeathEventData(Creature killer, Creature deadunit)
        {
            Killer = killer;
            DeadUnit = deadunit;
        }
    }
    public class DamageSourceEventArgs : GameObjectEventArgs
    {
        /// <summary>
        /// Set only by the constructor. Modifiers live in separate fields, so the base amount stays
        /// intact while they change.
        /// </summary>
        public float OriginalDamage { get; private set; }
        /// <summary>
        /// Recomputed on every read, in a fixed order: flat bonus first, then the percent bonus on
        /// that sum, then the reduction on the result. For example, if Helper.Percent gives p
        /// percent of a value, base 100 with +20 flat, +50% and a 25% reduction gives 120, then
        /// 180, then 135.
        /// </summary>
        public float FinalDamageToApply
        {
            get
            {
                var final = OriginalDamage + FlatDamageModifier; //First add flat damage
                var final2 = final + Helper.Percent(final, PercentDamageModifier); //then add percent damage
                return final2 - Helper.Percent(final2, DamageReductionPercent); // then reduce it by this
            }
        }
        /// <summary>
        /// Tags carried with the damage; FinalDamageToApply does not read them.
        /// </summary>
        public List<DamageSourceModifierId> DamageModifiers = new List<DamageSourceModifierId>();
        public Creature Attacker;
        public bool WasKilledByThisAttack;
        public Creature Defender;
        public float FlatDamageModifier;
        public float PercentDamageModifier;
        public float DamageReductionPercent;
        public DamageType AttackDamageType;
        public bool IsBasicAttack;
        public bool Missed;
        public bool EvasionDodge;
        public bool SkipDamage; //the damage received will be negative 0 or more positive (healing)
        public bool Blocked;
        public string AttackSpecialId;
        public bool DamageIsBlockedByMagicalPowers;
        public DamageSourceEventArgs(float damage)
        {
            OriginalDamage = damage;
        }
    }
    public class ChangeStateEventData : GameObjectEventArgs
    {
        public StateId CurrentState;
        public StateId NewState;
        public ChangeStateEventData(StateId currentState, StateId newState)
        {
            CurrentState = currentState;
            NewState = newState;
        }
    }

    public class PassiveAbilityData : GameObjectEventArgs
    {
        public Creature CreatureRef;
        public PassiveAbilityData()
        {

        }
    }
    public class ItemEquipedUnequipedEventData : GameObjectEventArgs
    {
        public Creature CreatureRef;
        public Item ItemRef;
        public ItemEquipedUnequipedEventData()
        {

        }
    }
    /// <summary>
    /// Unlike the lists initialised in PerformBasicAttackEventData, CastState starts null until the
    /// raiser assigns it.
    /// </summary>
    public class UseAbilityEventData : GameObjectEventArgs
    {
        public Creature CasterRef;
        public Ability AbilityRef;
        public ServerAbilityCastTargetData Targets;
        public List<ModifiedStateId> CastState;
        public UseAbilityEventData()
        {
        }
    }
    public class ProjectileEventData : GameObjectEventArgs
    {
        public Projectile ProjectileRef;
        public ProjectileEventData()
        {

        }
    }
    /// <summary>
    /// Raised as OnMoved by the directional mover. Distance is what was covered in one physics
    /// step.
    /// </summary>
    public class CreatedMoveEventData : GameObjectEventArgs
    {
        public float Distance;
        public CreatedMoveEventData()
        {

        }
    }
    /// <summary>
    /// Raised with OnArrivedAtTargetLocation. FinalPoint is read from the owner's Position after
    /// the arrival is handled.
    /// </summary>
    public class CreatedArriveLocationEventData : GameObjectEventArgs
    {
        public Vector2 FinalPoint;
        public CreatedArriveLocationEventData()
        {

        }
    }
    public class ItemUseEventData : GameObjectEventArgs
    {
        public Creature CreatureRef;
        public Item ItemRef;
        public ItemUseEventData()
        {

        }
    }
    public class PerformBasicAttackEventData : GameObjectEventArgs
    {
        /// <summary>
        /// One entry per creature that blocked, with the share of damage it blocked.
        /// </summary>
        public class BlockData
        {
            public Creature CreatureRef;
            public float PercentDamageBlocked;
        }
        /// <summary>
        /// DefenderRef starts null, while the three lists below start empty.
        /// </summary>
        public Creature AttackerRef;
        public List<Creature> DefenderRef; //if its a cleave or aoe, there are more than 1
        public bool IsPrimaryAttack;
        public bool AttackerMissedCompletely;
        public bool IsSuccesfullHit;
        public string SpecialAttackId; //this is related to data (atk.aoe, atk.cleave, etc)
        public float Damage;
        public List<Creature> CreaturesWhoDodgedAttack = new List<Creature>();
        public List<BlockData> CreaturesWhoBlockedAttack = new List<BlockData>();
        public List<DamageSourceModifierId> DamageModifiers = new List<DamageSourceModifierId>();
        
        public bool IsPiercingBlockAttack()
        {
            if (DamageModifiers.Contains(DamageSourceModifierId.PiercesBlock))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Piercing overrides any recorded block, so this returns false for every creature when
        /// PiercesBlock is present. Otherwise it matches the creature by reference in
        /// CreaturesWhoBlockedAttack.
        /// </summary>
        public bool HasCreatureBlockedSuccesfully(Creature creatureRef)
        {
            if (DamageModifiers.Contains(DamageSourceModifierId.PiercesBlock))
            {
                return false;
            }
            for (int i = 0; i < CreaturesWhoBlockedAttack.Count; i++)
            {
                if (CreaturesWhoBlockedAttack[i].CreatureRef == creatureRef)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unlike HasCreatureBlockedSuccesfully, this ignores PiercesBlock. It returns the first
        /// matching entry, or null, so PercentDamageBlocked can be read even on a piercing attack.
        /// </summary>
        public BlockData HasCreatureBlocked(Creature creatureRef)
        {
            for (int i = 0; i < CreaturesWhoBlockedAttack.Count; i++)
            {
                if (CreaturesWhoBlockedAttack[i].CreatureRef == creatureRef)
                {
                    return CreaturesWhoBlockedAttack[i];
                }
            }
            return null;
        }
    }
    public class HealthModifiedEventData : GameObjectEventArgs
    {
        public float NewHealth;
        public float NewMaxHealth;

        public HealthModifiedEventData()
        {

        }
    }
    public class AttackCycleCompletedEventData : GameObjectEventArgs
    {
        public bool DoNotExecuteStopOrAttack; //this is used to say an event singals the beginning of ANOTHER attack cycle, and maybe meight have changed the state to this cycle attack
        public Creature CreatureRef;
        public AttackCycleCompletedEventData()
        {

        }
    }
    public class NewAttackForwardPhase : GameObjectEventArgs
    {
        public string UseSpecificAttackAnimation;
        public Creature CreatureRef;
        public NewAttackForwardPhase()
        {

        }
    }
    public class StateChangedEventData : GameObjectEventArgs
    {
        public StateId NewState;
        public bool AbandonAttackAndCastAbilityInstead;
        public MemorizedAbility AbilityToCast;
        public StateChangedEventData()
        {

        }
    }
    #endregion

}
