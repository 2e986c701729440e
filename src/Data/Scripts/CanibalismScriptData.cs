/*
 * Script data holding a stored heal percent, shown in the tooltip as Amount.
 */
using UnityEngine;

using AlsaRa.Server;

public class CanibalismScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int HealPercent = 0;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nAmount: +" +
      HealPercent.ToString();
  }
}
