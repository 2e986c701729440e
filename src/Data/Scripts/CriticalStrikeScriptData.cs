/*
 * Script data for a critical strike that triggers within a range of attack counts. It carries
 * per-level damage factors and block piercing, an animation name and owner skite motion.
 */
using UnityEngine;

using AlsaRa.Server;

public class CriticalStrikeScriptData : BaseScriptData
{
  public int MinAttacksToTrigger;

  [AbstractStorageField]
  public int TotalAttacks;

  [AbstractStorageField]
  public int[] DamageFactor;

  public string CriticalStrikeAnimation;

  public float OwnerSkiteSpeed = 3;
  public float OwnerSkiteDistance = 1;

  public bool[] PiercesBlock;

  public override string GetTooltipDescription ()
  {
    string text = string.Empty;

    // Example: MinAttacksToTrigger 3 and TotalAttacks 5 give "Triggers once per 3-5 attacks".
    text = text + "\nTriggers once per " + MinAttacksToTrigger.ToString() + "-" + TotalAttacks.ToString() +
      " attacks";
    text = text  + "\nBonus Damage\n" + GetLevelBasedNumbers<int>(DamageFactor, "%");
    text += "\nPierces block at level III";
    return text;
  }
}
