/*
 * Script data holding one stored integer, shown in the tooltip as SomeValue.
 */
using UnityEngine;

using AlsaRa.Server;

public class DisarmStrikeScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int SomeValue = 1;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nSomeValue: +" + SomeValue.ToString ();
  }
}
