/*
 * A ScriptableObject template that defines a gladiator: its starting combat attributes, level and
 * level multipliers, price and display text, eight equipment slots, textures and thumbnails, pet
 * strategy, starting tactics, AI settings and lists of slots to hide. SetValuesForMyLevel is run
 * from the inspector's context menu. It overwrites damage and health in StartingAttributes from a
 * fixed per-level table, then scales them by the two level multipliers. GetEquipment reads the
 * EquipableItem component from each of the eight slot assets, always in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

using AlsaRa.Server;

[System.Serializable]
public class GladiatorTemplateData : ScriptableObject, IAbstractStorageDataClass
{
  /// <summary>
  /// Only this field in the class carries the AbstractStorageField attribute, and it is the one
  /// SetValuesForMyLevel rewrites.
  /// </summary>
  [AbstractStorageField] public CreatureAttributes StartingAttributes;

  public float ModelScale = 1;
  public string[] AttackAnimations = { "attack1", "attack2" };

  public int Level = 1;
  /// <summary>
  /// Applied at the end of SetValuesForMyLevel; the default of 1 leaves the table values unchanged.
  /// </summary>
  public float LevelDamageMultiplier = 1;
  public float LevelHealthMultiplier = 1;

  public int Price = 100;

  public AvatarData AvatarTemplate;
  public string DisplayName;
  public string Description;

  public EquipmentItemData HeadSlot;
  public EquipmentItemData FacialSlot;
  public EquipmentItemData CapeSlot;
  public EquipmentItemData LeftShoeSlot;
  public EquipmentItemData RightShoeSlot;
  public EquipmentItemData AttackingHandSlot;
  public EquipmentItemData DefendingHandSlot;
  public EquipmentItemData WaistSlot;

  public string BasePathToLoadTextures;
  public string BasePathForGreekReplace;
  public Texture2D GeneratedTexture;
  public Texture2D LargeThumbnail;
  public Texture2D SmallThumbnail;

  public PetAI.PetStrategyId PetStrategy;

  public StartingAbilityData[] Tactics;

  /// <summary>
  /// Pairs an ability reference with the power it starts at, one entry per starting tactic.
  /// </summary>
  [System.Serializable]
  public class StartingAbilityData
  {
    public int Power;
    public AbilityData AbilityRef;
  }

  public AIGladiatorBehaviourSettings AIBehaviour;

  public string[] SlotsToHide;
  public string[] ManualSlotsToHide;

  /// <summary>
  /// Runs from the inspector context menu, so it changes the asset in the editor, not at play time.
  /// </summary>
  [ContextMenu("Set values for my level")]
  public void SetValuesForMyLevel ()
  {
    // Table for levels 1 to 12: min damage rises from 11 to 45, max damage from 14 to 59, and
    // health by 30 per level from 100 to 430. For any other Level no table values are written, but
    // the current values are still multiplied below.
    if (Level == 1)
    {
      StartingAttributes.MinDamage = 11;
      StartingAttributes.MaxDamage = 14;
      // Health and MaxHealth are set to the same value, so the gladiator starts at full health.
      StartingAttributes.Health = StartingAttributes.MaxHealth = 100;
    }
    else if (Level == 2)
    {
      StartingAttributes.MinDamage = 14;
      StartingAttributes.MaxDamage = 18;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 130;
    }
    else if (Level == 3)
    {
      StartingAttributes.MinDamage = 17;
      StartingAttributes.MaxDamage = 22;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 160;
    }
    else if (Level == 4)
    {
      StartingAttributes.MinDamage = 21;
      StartingAttributes.MaxDamage = 28;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 190;
    }
    else if (Level == 5)
    {
      StartingAttributes.MinDamage = 24;
      StartingAttributes.MaxDamage = 31;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 220;
    }
    else if (Level == 6)
    {
      StartingAttributes.MinDamage = 27;
      StartingAttributes.MaxDamage = 35;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 250;
    }
    else if (Level == 7)
    {
      StartingAttributes.MinDamage = 30;
      StartingAttributes.MaxDamage = 39;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 280;
    }
    else if (Level == 8)
    {
      StartingAttributes.MinDamage = 33;
      StartingAttributes.MaxDamage = 43;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 310;
    }
    else if (Level == 9)
    {
      StartingAttributes.MinDamage = 36;
      StartingAttributes.MaxDamage = 47;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 340;
    }
    else if (Level == 10)
    {
      StartingAttributes.MinDamage = 39;
      StartingAttributes.MaxDamage = 51;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 370;
    }
    else if (Level == 11)
    {
      StartingAttributes.MinDamage = 42;
      StartingAttributes.MaxDamage = 55;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 400;
    }
    else if (Level == 12)
    {
      StartingAttributes.MinDamage = 45;
      StartingAttributes.MaxDamage = 59;
      StartingAttributes.Health = StartingAttributes.MaxHealth = 430;
    }

    // Example: Level 2 with LevelDamageMultiplier 1.5 turns 14 to 18 into 21 to 27; with
    // LevelHealthMultiplier 2, health 130 becomes 260.
    StartingAttributes.MinDamage *= LevelDamageMultiplier;
    StartingAttributes.MaxDamage *= LevelDamageMultiplier;

    StartingAttributes.Health *= LevelHealthMultiplier;
    StartingAttributes.MaxHealth *= LevelHealthMultiplier;
  }

  void Reset()
  {
  }

  /// <summary>
  /// Returns eight entries in slot order: head, facial, cape, left shoe, right shoe, attacking
  /// hand, defending hand, waist. Every slot must be assigned, since each one is dereferenced.
  /// </summary>
  public List<EquipableItem> GetEquipment()
  {
    List<EquipableItem> retVal = new List<EquipableItem>();
    retVal.Add(HeadSlot.GetComponent<EquipableItem>());
    retVal.Add(FacialSlot.GetComponent<EquipableItem>());
    retVal.Add(CapeSlot.GetComponent<EquipableItem>());
    retVal.Add(LeftShoeSlot.GetComponent<EquipableItem>());
    retVal.Add(RightShoeSlot.GetComponent<EquipableItem>());
    retVal.Add(AttackingHandSlot.GetComponent<EquipableItem>());
    retVal.Add(DefendingHandSlot.GetComponent<EquipableItem>());
    retVal.Add(WaistSlot.GetComponent<EquipableItem>());

    return retVal;
  }
}
