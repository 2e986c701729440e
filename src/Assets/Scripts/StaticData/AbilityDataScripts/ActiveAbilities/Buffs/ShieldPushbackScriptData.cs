/*
 * Shield pushback tuning with per-level skite distance and stun arrays, both null by default. The
 * trigger range also serves as the max hit range to an enemy.
 */
using UnityEngine;

public class ShieldPushbackScriptData : BaseScriptData {
    public override float GetMaxHitRangeToEnemy()
    {
        return this.RangeToEnterToTrigger;
    }

    public float RangeToEnterToTrigger = 0f;
    public float Radius;
    public float OwnerSkiteSpeed = 3f;
    public float BashAnimationSpeed = 1;

    public float[] OwnerSkiteDistance = null;
    public float[] StunLengthPerLevel = null;
    public float SelfPushDistance;
    public float SelfPushSpeed;
    public float RunPushDistance;
    public float RunPushSpeed;

    public float AnimationBashTriggerPointPercent = 0.3f;
    public override string GetTooltipDescription()
    {
        // Reads index 1, so StunLengthPerLevel needs at least two entries before the tooltip is
        // built.
        return string.Empty + "\nStuns for " + this.StunLengthPerLevel[1].ToString() + " seconds at level II";
    }
}
