/*
 * Shield bash tuning data. It holds stored per-level stun lengths and a bash range, plus unstored
 * speeds, distances and flags for the push and the owner skite.
 */
using UnityEngine;

public class ShieldBashScriptData : BaseScriptData {
    [AbstractStorageField]
    public float[] StunLength;

    [AbstractStorageField]
    public float BashRange = 1;

    public float Speed = 4;
    public float PushBackDistance = 2;
    public float OwnerSkiteSpeed = 3f;
    public float OwnerSkiteDistance = 1;
    public float BashAnimationSpeed = 1;

    public bool Knockback = false;
    public bool OwnerSkitesOnGround = false;

    public float DamageBlockPercent = 100f;

    /// <summary>
    /// The tooltip lists the per-level stun durations and the single range value.
    /// </summary>
    public override string GetTooltipDescription()
    {
        return string.Empty + "\nDuration: " + this.GetLevelBasedNumbers<float>(this.StunLength) + " seconds" + "\nRange: " + this.BashRange.ToString();
    }
}
