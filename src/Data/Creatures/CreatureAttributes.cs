/*
 * Holds a creature's tunable combat numbers: health, damage range and bonuses, energy, speeds,
 * reach, knockback, shield blocking, charges, and animation and audio choices. CopyFrom overwrites
 * this instance field by field from another one. The two Random helpers draw one hit's damage and
 * one block percentage from the stored ranges.
 */
using System.Collections.Generic;
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public class CreatureAttributes
{
  public float Health = 100;
  public float MaxHealth = 100;

  public float MinDamage = 8;
  public float MaxDamage = 12;
  public float BonusAttackDamage;
  public float TotalBonusPercentDamage;
  public float TotalDamageReductionPercent;
  public float MissChance;

  public float Energy;
  public int MaxEnergySlots = 5;
  /// <summary>
  /// Energy capacity counts whole slots of 10 each; the default 5 slots give 50 energy.
  /// </summary>
  public float MaxEnergy { get { return MaxEnergySlots * 10; } }
  public float EnergyRegenerationRatePerSecond = 4;
  public float EnergyExhaustedRecoveryRatePerSecond = 8;
  /// <summary>
  /// While this is set, the AI casts no abilities at all; see AIBaseGladiator.CanCastNow.
  /// </summary>
  public bool IsExhausted;

  public float MovementSpeed = 1.6f;

  public float AttackSpeedMultiplier = 1;
  public float WeaponAttackSpeedMultiplier = 1;
  /// <summary>
  /// Final attack speed factor is the product of both multipliers; for example, 1.2 base times 0.9
  /// weapon gives 1.08.
  /// </summary>
  public float TotalSpeedMultiplier { get { return AttackSpeedMultiplier * WeaponAttackSpeedMultiplier; } }

  /// <summary>
  /// Reach along x and along y, used by the hit range checks; the AI scales both together by one
  /// multiplier.
  /// </summary>
  public float HorizontalRange = 1.5f;
  public float VerticalRange = 0.3f;
  public float ThreatRange = 12;

  public float AttackMiniKnockbackMinDistance = 0.14f;
  public float AttackMiniKnockbackMaxDistance = 0.18f;
  public float AttackMiniKnockbackSpeed = 1;
  public bool AttackHurtStuns = true;

  public float ShieldDamageBlockPercentageMin;
  public float ShieldDamageBlockPercentageMax;
  public ShieldMaterialId ShieldMaterial = ShieldMaterialId.Wood;

  public int OffensiveCharges;
  public int CrowdFavorOffensiveCharges;
  public int ShieldCharges;
  public int UltimateSlot;

  public bool IsDecapitated;

  /// <summary>
  /// Animation names suited to CreatureData.GetRandomAttackAnimation, which indexes a random entry
  /// and so needs at least one.
  /// </summary>
  public string[] WeaponAttackAnimations = { "attack1", "attack2" };
  public string[] AlternativeStopAnimations = new string[0];
  public int AlternativeStopAnimationChanceToTrigger = 3;

  public List<EquipmentClass> EquipmentClasses = new List<EquipmentClass> ();

  public CreatureType CreatureTypeId = CreatureType.Human;
  public GameObject ProjectilePrefab;
  public AttackType AttackTypeId = AttackType.Melee;
  public DamageType DamageTypeId = DamageType.Physical;
  public AudioClip[] InitiateAttackClip;

  /// <summary>
  /// Arrays, the prefab and the clips are assigned, not cloned, so after this call both instances
  /// share them.
  /// </summary>
  public void CopyFrom (CreatureAttributes other)
  {
    Health = other.Health;
    MaxHealth = other.MaxHealth;
    MinDamage = other.MinDamage;
    MaxDamage = other.MaxDamage;
    BonusAttackDamage = other.BonusAttackDamage;
    TotalBonusPercentDamage = other.TotalBonusPercentDamage;
    TotalDamageReductionPercent = other.TotalDamageReductionPercent;
    MissChance = other.MissChance;
    Energy = other.Energy;
    MaxEnergySlots = other.MaxEnergySlots;
    EnergyRegenerationRatePerSecond = other.EnergyRegenerationRatePerSecond;
    EnergyExhaustedRecoveryRatePerSecond = other.EnergyExhaustedRecoveryRatePerSecond;
    IsExhausted = other.IsExhausted;
    MovementSpeed = other.MovementSpeed;
    AttackSpeedMultiplier = other.AttackSpeedMultiplier;
    WeaponAttackSpeedMultiplier = other.WeaponAttackSpeedMultiplier;
    HorizontalRange = other.HorizontalRange;
    VerticalRange = other.VerticalRange;
    ThreatRange = other.ThreatRange;
    AttackMiniKnockbackMinDistance = other.AttackMiniKnockbackMinDistance;
    AttackMiniKnockbackMaxDistance = other.AttackMiniKnockbackMaxDistance;
    AttackMiniKnockbackSpeed = other.AttackMiniKnockbackSpeed;
    AttackHurtStuns = other.AttackHurtStuns;
    ShieldDamageBlockPercentageMin = other.ShieldDamageBlockPercentageMin;
    ShieldDamageBlockPercentageMax = other.ShieldDamageBlockPercentageMax;
    ShieldMaterial = other.ShieldMaterial;
    OffensiveCharges = other.OffensiveCharges;
    CrowdFavorOffensiveCharges = other.CrowdFavorOffensiveCharges;
    ShieldCharges = other.ShieldCharges;
    UltimateSlot = other.UltimateSlot;
    IsDecapitated = other.IsDecapitated;
    WeaponAttackAnimations = other.WeaponAttackAnimations;
    AlternativeStopAnimations = other.AlternativeStopAnimations;
    AlternativeStopAnimationChanceToTrigger = other.AlternativeStopAnimationChanceToTrigger;
    CreatureTypeId = other.CreatureTypeId;
    ProjectilePrefab = other.ProjectilePrefab;
    AttackTypeId = other.AttackTypeId;
    DamageTypeId = other.DamageTypeId;
    InitiateAttackClip = other.InitiateAttackClip;
  }

  public float GetRandomTotalDamage ()
  {
    // Unity's float Random.Range includes both ends, so the defaults 8 and 12 with no bonus give
    // any value from 8 to 12, such as 9.7. The flat bonus is added after the roll.
    return Random.Range (MinDamage, MaxDamage) + BonusAttackDamage;
  }

  public float GetRandomBlockChance ()
  {
    // The drawn percentage is rounded to a whole number using Math.Round's default to-even rule,
    // so 12.5 becomes 12 and 13.5 becomes 14. Both bounds default to 0, which gives 0 when no
    // shield values are set.
    return (float)System.Math.Round (Random.Range (ShieldDamageBlockPercentageMin, ShieldDamageBlockPercentageMax));
  }
}
