/*
 * Script data with per-level damage factors, an attack animation and owner skite motion.
 */
using UnityEngine;

using AlsaRa.Server;

public class DecapitationScriptData : BaseScriptData
{
  [AbstractStorageField]
  public int[] DamageFactor;

  public string AttackAnimation;

  public float OwnerSkiteSpeed = 3;
  public float OwnerSkiteDistance = 1;

  public override string GetTooltipDescription ()
  {
    // Shows the crowd favor percent that ArenaCrowndManager gives for a decapitation, and
    // DamageFactor[1], so the array needs at least two entries.
    return
      string.Empty + "\nCrownd Favor: " + VillageBuilding.ColorCodeOrange ("+" +
        ArenaCrowndManager.GetCrowndFavorForEffect (CrowdPleasureId.Decapitation) +
        "%") +
      "\nDamage Bonus: " + VillageBuilding.ColorCodeOrange ("+" +
        DamageFactor [1].ToString () + "%");
  }
}
