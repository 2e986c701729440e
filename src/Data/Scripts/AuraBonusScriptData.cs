/*
 * Script data with a stored bonus damage percent and an aura effect object; the tooltip shows only
 * the percent.
 */
using UnityEngine;

using AlsaRa.Server;

public class AuraBonusScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int BonusDamagePercent = 1;

  public GameObject AuraEffectRef;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nBonus Damage: +" +
      BonusDamagePercent.ToString ();
  }
}
