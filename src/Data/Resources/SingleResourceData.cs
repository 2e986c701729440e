/*
 * Stored description of one harvestable resource: the item it produces, whether it regenerates,
 * how it is extracted, and min-max ranges for amount per harvest, harvests before depletion and
 * regeneration time. IsItemUsableForExtraction checks whether a given item belongs to the family
 * required by the extraction method.
 */
using UnityEngine;

[System.Serializable]
public class SingleResourceData : IAbstractStorageDataClass
{
  [AbstractStorageField]
  public ItemData ResourceItem;

  [AbstractStorageField]
  public bool IsRegenerativeResource;

  [AbstractStorageField]
  public HowIsTheResourceHarvestedId ExtractMethod;

  /// <summary>
  /// Defaults to exactly one unit per harvest.
  /// </summary>
  [AbstractStorageField]
  public IntMinMaxVariable ResourceAmountPerHarvest = new IntMinMaxVariable
    { Min = 1, Max = 1 };

  /// <summary>
  /// Defaults to depleting after a single harvest.
  /// </summary>
  [AbstractStorageField]
  public IntMinMaxVariable TimesCanBeHarvestedBeforeIsDepleted = new IntMinMaxVariable
    { Min = 1, Max = 1 };

  /// <summary>
  /// Defaults to exactly 60 seconds.
  /// </summary>
  [AbstractStorageField]
  public IntMinMaxVariable RegenerationTimerInSeconds = new IntMinMaxVariable
    { Min = 60, Max = 60 };

  /// <summary>
  /// Each method needs one family: Mining needs Pickaxes, SkinDeadBody needs Knifes,
  /// UseLiquidContainer needs LiquidContainer, UseShearingTools needs ShearingTools and
  /// WoodChopping needs Axes. The item must be non-null because HasFamily is called on it.
  /// </summary>
  public bool IsItemUsableForExtraction (ItemData item)
  {
    if (ExtractMethod == HowIsTheResourceHarvestedId.Mining)
    {
      if (item.HasFamily (ItemFamilyId.Pickaxes))
      {
        return true;
      }
    }
    else if (ExtractMethod == HowIsTheResourceHarvestedId.SkinDeadBody)
    {
      if (item.HasFamily (ItemFamilyId.Knifes))
      {
        return true;
      }

    }
    else if (ExtractMethod == HowIsTheResourceHarvestedId.UseLiquidContainer)
    {
      if (item.HasFamily (ItemFamilyId.LiquidContainer))
      {
        return true;
      }
    }
    else if (ExtractMethod == HowIsTheResourceHarvestedId.UseShearingTools)
    {
      if (item.HasFamily (ItemFamilyId.ShearingTools))
      {
        return true;
      }
    }
    else if (ExtractMethod == HowIsTheResourceHarvestedId.WoodChopping)
    {
      if (item.HasFamily (ItemFamilyId.Axes))
      {
        return true;
      }
    }
    // Reached when the item lacks the required family or the method has no entry above.
    return false;
  }
}
