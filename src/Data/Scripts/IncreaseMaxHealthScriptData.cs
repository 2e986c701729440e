/*
 * Script data with a stored max health increase, e.g. 5 shows as "+5 max health".
 */
using UnityEngine;

using AlsaRa.Server;

public class IncreaseMaxHealthScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int Amount = 1;

  public override string GetTooltipDescription ()
  {
    return "+" + Amount.ToString () + " max health";
  }
}
