/*
 * Ability data for a run buff. Per-level TimeLength drives the tooltip, and CanBeCastedAtAll
 * refuses a cast unless the creature is moving and is not already running or roll-dodging.
 */
using UnityEngine;

public class PassiveRunScriptData : BaseScriptData {
    public float RunAttackSkiteSpeed = 0f;
    public float RunAttackSkiteDistance = 0f;

    public override string GetTooltipDescription()
    {
        return string.Empty + "\nLasts for\n" + this.GetLevelBasedNumbers<float>(this.TimeLength) + VillageBuilding.ColorCodeOrange(" seconds");
    }

    /// <summary>
    /// Null until set in data; the tooltip reads it through GetLevelBasedNumbers.
    /// </summary>
    [AbstractStorageField]
    public float[] TimeLength = null;
    
    [AbstractStorageField]
    public float BonusMovement = 2;

    public AnimationCurve AccelerationDeceleration;

    public override bool CanBeCastedAtAll(AlsaRa.Server.Creature creature)
    {
        if (creature.IsInModifiedState(ModifiedStateId.IsRunning))
        {
            return false;
        }

        if (creature.IsInModifiedState(ModifiedStateId.RollDodge))
        {
            return false;
        }
        // Only the Move and DirectionalMove states pass this check; any other state blocks the
        // cast before the base checks run.
        if (creature.State != StateId.Move && creature.State != StateId.DirectionalMove)
        {
            return false;
        }

        return base.CanBeCastedAtAll(creature);
    }
}
