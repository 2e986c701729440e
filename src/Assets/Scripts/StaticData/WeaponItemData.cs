/*
 * Serializable weapon definition that extends equipment data with a stored damage type, min and
 * max damage, attack type, horizontal range, speed modifier and animation names.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponItemData : EquipmentItemData {
    [AbstractStorageField]
    public DamageType DamageTypeId;
    //STATS
    [AbstractStorageField]
    public float MinDamage = 1;

    [AbstractStorageField]
    public float MaxDamage = 2;

    [AbstractStorageField]
    public AttackType AttackTypeId = AttackType.Melee;
  
    [AbstractStorageField]
    public float HorizontalRange = 1.5f;
    [AbstractStorageField]
    public float WeaponAttackSpeedModifier = 1;
    
    [AbstractStorageField]
    public string[] WeaponAttackAnimations;
}
