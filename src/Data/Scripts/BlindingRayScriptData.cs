/*
 * Script data with a duration in milliseconds and a range; the tooltip shows the range and the
 * length in seconds.
 */
using UnityEngine;

using AlsaRa.Server;

public class BlindingRayScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int Milliseconds = 1;

  [AbstractStorageField]
  public float Range = 1;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nRange: +" +
      Range.ToString () + GetMillisecondsLength (Milliseconds);
  }
}
