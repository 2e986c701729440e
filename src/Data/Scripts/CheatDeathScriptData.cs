/*
 * Script data storing a number of charges, shown as the tooltip text.
 */
using UnityEngine;

using AlsaRa.Server;

public class CheatDeathScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int TimesToCheat = 1;

  public override string GetTooltipDescription ()
  {
    return "Charges: " + TimesToCheat.ToString();
  }
}
