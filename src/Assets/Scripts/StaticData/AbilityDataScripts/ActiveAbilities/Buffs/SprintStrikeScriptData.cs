/*
 * Sprint strike tuning data. It holds an animation name and speed, owner and throw skite values, a
 * damage timing multiplier, and a stored SomeValue shown in the tooltip.
 */
using UnityEngine;

public class SprintStrikeScriptData : BaseScriptData {
    public string AttackAnimationName;
    public float AttackAnimationSpeed;
    public float OwnerSkiteSpeed = 3f;
    public float OwnerSkiteDistance = 1;
    public float ApplyDamageTimerMultiplier = 0.3f;
    public float ThrowSkiteSpeed = 3f;
    public float ThrowSkiteDistance = 1;
    public bool ThrowThemOnGround;

    /// <summary>
    /// Reference to another AbilityData asset, null unless set.
    /// </summary>
    public AbilityData AbilityToFindInMemoryAndCast = null;

    public override string GetTooltipDescription()
    {
        return string.Empty + "\nSomeValue: +" + this.SomeValue.ToString();
    }
    [AbstractStorageField]
    public int SomeValue = 1;
}
