/*
 * Script data with per-level extra damage percents and stun lengths. The tooltip lists the
 * percents with % signs, followed by a literal stun line.
 */
using UnityEngine;

using AlsaRa.Server;

public class BackstabStrikeScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int[] ExtraDamagePercent;

  [AbstractStorageField]
  public float[] StunLengthPerLevel;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nDamage Bonus\n" +
      GetLevelBasedNumbers<int>(ExtraDamagePercent, "%") +
      "\nStuns for 1 second at level III";
  }
}
