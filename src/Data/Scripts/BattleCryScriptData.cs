/*
 * Script data for a damage reduction percent lasting a number of milliseconds; the tooltip shows
 * both values, with the length in seconds.
 */
using UnityEngine;

using AlsaRa.Server;

public class BattleCryScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int DamageReductionPercent = 1;

  [AbstractStorageField]
  public int Milliseconds = 1;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nDamage Reduction: +" +
      DamageReductionPercent.ToString() + GetMillisecondsLength(Milliseconds);
  }
}
