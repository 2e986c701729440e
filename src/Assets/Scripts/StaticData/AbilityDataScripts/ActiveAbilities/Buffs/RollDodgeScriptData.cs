/*
 * Roll-dodge ability data with per-level speeds and fixed distances. CanBeCastedAtAll rejects a
 * cast while the creature is already roll-dodging and otherwise defers to the base check.
 */
using UnityEngine;

public class RollDodgeScriptData : BaseScriptData {
    [AbstractStorageField]
    public float[] Speed; // (m /s)tiles per second
    public float Distance;
    public float RunDistance;
    public override string GetTooltipDescription()
    {
        return string.Empty;
    }
    public override bool CanBeCastedAtAll(AlsaRa.Server.Creature creature)
    {
        if (creature.IsInModifiedState(ModifiedStateId.RollDodge))
        {
            return false;
        }
        return base.CanBeCastedAtAll(creature);
    }
}
