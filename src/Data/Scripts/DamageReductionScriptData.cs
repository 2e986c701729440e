/*
 * Script data for a chance-based damage reduction, either by a fixed amount A or by a value
 * between A and B.
 */
using UnityEngine;

using AlsaRa.Server;

public class DamageReductionScriptData : BaseScriptData
{
  public enum DamageReductionFormulaId
  {
    Fixed,
    RandomBetweenAndB
  };

  [AbstractStorageField]
  public int ChanceToTriggerPercent = 100;

  [AbstractStorageField]
  public float DamageReductionA;

  [AbstractStorageField]
  public float DamageReductionB;

  [AbstractStorageField]
  public DamageReductionFormulaId Formula;

  /// <summary>
  /// Example: chance 25 with Fixed and A 10 gives "25% to reduce damage by 10"; with
  /// RandomBetweenAndB and B 20 the text ends in "10-20".
  /// </summary>
  public override string GetTooltipDescription ()
  {
    string text = ChanceToTriggerPercent.ToString () + "% to reduce damage by ";
    if (Formula == DamageReductionFormulaId.Fixed)
    {
      text = text + DamageReductionA.ToString ();
    }
    else if (Formula == DamageReductionFormulaId.RandomBetweenAndB)
    {
      text = text + DamageReductionA.ToString() + "-" + DamageReductionB.ToString();
    }
    return text;
  }
}
