/*
 * Script data with per-level stamina slot counts; the tooltip shows them as a colored
 * comma-separated list.
 */
using UnityEngine;

using AlsaRa.Server;

public class AthleticsScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int[] EnergySlots;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nStamina\n" +
      GetLevelBasedNumbers<int>(EnergySlots);
  }
}
