/*
 * Scripted world-object data for items: family tags, weight, stack size, usage kind and tooltip
 * verb, plus the icon that GetIcon returns.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemData : ScriptedWorldObjectData
{
  [AbstractStorageField]
  public List<ItemFamilyId> Family;

  [AbstractStorageField]
  public int WeightInGrams = 1;

  [AbstractStorageField]
  public bool IsStackable { get { return MaxStack > 1; } }

  [AbstractStorageField]
  public int MaxStack = 1;

  [AbstractStorageField]
  public ItemUsableWithId Usage;

  [AbstractStorageField]
  public string UseWordForTooltip = "Use";

  public Texture2D Icon;

  public override Texture2D GetIcon ()
  {
    return Icon;
  }

  /// <summary>
  /// The base class always answers false; subclasses override this.
  /// </summary>
  public virtual bool IsEquipable ()
  {
    return false;
  }

  public virtual bool IsUsable ()
  {
    return Usage != ItemUsableWithId.Nothing;
  }

  /// <summary>
  /// Creates the family list on first use and skips ids that are already present, so each family
  /// appears at most once.
  /// </summary>
  public void AddFamily (ItemFamilyId id)
  {
    if (Family == null)
    {
      Family = new List<ItemFamilyId> ();
    }
    if (!Family.Contains (id))
    {
      Family.Add (id);
    }
  }

  public bool HasFamily (ItemFamilyId id)
  {
    // Returns false for a null or empty list instead of throwing.
    return Family != null && Family.Count > 0 && Family.Contains (id);
  }
}
