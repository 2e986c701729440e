/*
 * Script data for blocking: a block time, a counter-attack ability, and knockback settings with
 * distance bounds.
 */
using UnityEngine;

using AlsaRa.Server;

public class BlockScriptData : BaseScriptData
{
  [AbstractStorageField]
  public float BlockTime = 0.3f;

  public AbilityData CounterAttackRef;

  public bool ApplyKnockback = true;
  public float MinKnockbackDistance = 0.1f;
  public float MaxKnockbackDistance = 0.2f;

  public override string GetTooltipDescription ()
  {

    return string.Empty;
  }

  /// <summary>
  /// Refuses to cast while the creature is already in the Blocking state; otherwise it defers to
  /// the base check, which returns true.
  /// </summary>
  public override bool CanBeCastedAtAll (Creature creature)
  {
    if (creature.IsInModifiedState(ModifiedStateId.Blocking))
    {
      return false;
    }
    return base.CanBeCastedAtAll (creature);
  }
}
