/*
 * Script data storing a damage value, shown as the tooltip text.
 */
using UnityEngine;

using AlsaRa.Server;

public class LightingStrikeScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int Damage;

  public override string GetTooltipDescription ()
  {
    return "Damage: " + Damage.ToString ();
  }
}
