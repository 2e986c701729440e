/*
 * Script data with per-level attack speed values, listed in the tooltip with a percent sign after
 * each.
 */
using UnityEngine;

using AlsaRa.Server;

public class FasterAttackSpeedScriptData : BaseScriptData
{
  [AbstractStorageField]
  public float[] NewAttackSpeed;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nAttacks per Second\n" +
      GetLevelBasedNumbers<float>(NewAttackSpeed, "%");
  }
}
