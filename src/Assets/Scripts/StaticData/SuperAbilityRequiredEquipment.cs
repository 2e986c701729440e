/*
 * Serializable holder naming the one equipment slot a super ability requires.
 */
using System;
using UnityEngine;

[Serializable]
public class SuperAbilityRequiredEquipment {
    public EquipmentSlotId Slot;
}
