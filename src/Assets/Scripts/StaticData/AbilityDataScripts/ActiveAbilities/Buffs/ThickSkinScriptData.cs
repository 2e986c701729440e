/*
 * Ability data whose stored per-level TimeLength array feeds the tooltip's listing of durations in
 * seconds.
 */
using UnityEngine;

public class ThickSkinScriptData : BaseScriptData {
    [AbstractStorageField]
    public float[] TimeLength;

    public override string GetTooltipDescription()
    {
        return string.Empty + "\nLasts for " + this.GetLevelBasedNumbers<float>(this.TimeLength) + " seconds";
    }
}
