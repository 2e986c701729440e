/*
 * Script data with a duration in milliseconds, e.g. 1000 shows as "Duration: +1".
 */
using UnityEngine;

using AlsaRa.Server;

public class FearScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int MilliSeconds = 1000;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nDuration: +" +
      (MilliSeconds / 1000f).ToString ();
  }
}
