/*
 * Script data with a stored maximum movement and stun length; the tooltip shows the stun length in
 * seconds.
 */
using UnityEngine;

using AlsaRa.Server;

public class EarthquakeScriptData : BaseScriptData
{
  [AbstractStorageField]
  public float MaxMovement = 1;

  [AbstractStorageField]
  public float StunLength = 3;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nLasts up to:\n" +
      StunLength.ToString () + " seconds";
  }
}
