/*
 * Script data storing a maximum number of damage sources, shown in the tooltip.
 */
using UnityEngine;

using AlsaRa.Server;

public class DivineShieldScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int MaxDamageSources = 4;

  public override string GetTooltipDescription ()
  {
    return "Total damage sources: " + MaxDamageSources.ToString ();
  }
}
