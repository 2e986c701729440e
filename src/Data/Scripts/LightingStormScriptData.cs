/*
 * Script data for a storm of bolts: an interval range in seconds, a maximum range, a damage range
 * and a maximum bolt count. None of these fields is marked for storage.
 */
using UnityEngine;

using AlsaRa.Server;

public class LightingStormScriptData : BaseScriptData
{
  public float LightingIntervalMin;
  public float LightingIntervalMax;
  public float MaxRange;
  public int MinDamage = 1;
  public int MaxDamage = 2;
  public int MaxBolts;

  /// <summary>
  /// Example: intervals 1 to 3, range 5, damage 1 to 2 and 4 bolts give four lines in that order:
  /// "1-3 seconds", "5", "1-2", "4".
  /// </summary>
  public override string GetTooltipDescription ()
  {
    string text = string.Empty;

    text = text + "\nIntervals: " + LightingIntervalMin.ToString () + "-" +
      LightingIntervalMax.ToString () + " seconds";
    text = text + "\nRange: " + MaxRange.ToString ();
    text = text + "\nDamage: " + MinDamage.ToString () + "-" + MaxDamage.ToString ();
    text = text + "\nMax Bolts: " + MaxBolts.ToString ();
    return text;
  }
}
