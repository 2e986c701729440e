/*
 * Script data holding one stored integer, shown in the tooltip as SomeValue.
 */
using UnityEngine;

using AlsaRa.Server;

public class DesolateScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int SomeValue = 1;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nSomeValue: +" + SomeValue.ToString ();
  }
}
