/*
 * Script data that amplifies damage by a percent and/or a raw amount, optionally limited to the
 * listed damage types.
 */
using UnityEngine;

using AlsaRa.Server;

public class AmplifyDamageScriptData : BaseScriptData
{
  public int AmountInPercent = 0;
  public int AmountInRawDamage = 0;

  public DamageType[] DamageType;

  public bool IsDamageTypeIncluded (DamageType damageType)
  {
    // A null or empty list means every damage type is included.
    if (DamageType == null || DamageType.Length == 0)
    {
      return true;
    }

    for (int i = 0; i < DamageType.Length; i++)
    {
      if (DamageType [i] == damageType)
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Example: percent 10, raw 5 and types A, B give "+10%+5 A, B amplification". With no types and
  /// only percent 10 it gives "+10% damage amplification".
  /// </summary>
  public override string GetTooltipDescription ()
  {
    string text = string.Empty;
    if (AmountInPercent != 0)
    {
      text = "+" + AmountInPercent.ToString() + "%";
    }
    if (AmountInRawDamage != 0)
    {
      text += "+" + AmountInRawDamage.ToString ();
    }
    if (DamageType == null || DamageType.Length == 0)
    {
      text += " damage amplification";
    }
    else
    {
      text += " ";
      for (int i = 0; i < DamageType.Length; i++)
      {
        text += DamageType [i].ToString ();
        if (i + 1 < DamageType.Length)
        {
          text += ", ";
        }
      }
      text += " amplification";
    }
    return text;
  }
}
