/*
 * Script data with stored movement and attack speed values and a duration; the tooltip shows only
 * the duration in seconds.
 */
using UnityEngine;

using AlsaRa.Server;

public class DivinePowerHeraScriptData : BaseScriptData
{
  [AbstractStorageField]
  public float MovementSpeed;

  [AbstractStorageField]
  public float AttackSpeed;

  public float TimeLength;

  public override string GetTooltipDescription ()
  {
    return string.Empty + "\nLasts up to:\n" +
      TimeLength.ToString () + " seconds";
  }
}
