/*
 * Script data giving per-level heal amounts, either as flat points or as percents.
 */
using UnityEngine;

using AlsaRa.Server;

public class HealingScriptData : BaseScriptData
{
  [AbstractStorageField]
  public float[] HealingAmount;

  [AbstractStorageField]
  public float[] HealingAmountPercent;

  public override string GetTooltipDescription ()
  {
    string text = string.Empty;
    // Percent values take precedence when present. Otherwise the flat amounts are joined, e.g.
    // {20, 30} gives "\nHeals 20 | 30 points per use", so HealingAmount must then be non-null.
    if (HealingAmountPercent != null && HealingAmountPercent.Length != 0)
    {
      text = text + "\nHeals: " + GetLevelBasedNumbers<float>(HealingAmountPercent, "%");
    }
    else
    {
      for (int i = 0; i < HealingAmount.Length; i++)
      {
        text += HealingAmount [i].ToString ();
        if (i + 1 < HealingAmount.Length)
        {
          text += " | ";
        }
      }
      text = "\nHeals " + text + " points per use";
    }
    return text;
  }
}
