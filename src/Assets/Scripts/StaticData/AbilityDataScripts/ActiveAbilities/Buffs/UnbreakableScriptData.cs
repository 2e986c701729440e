/*
 * Unbreakable buff data. It holds a stored per-level duration, a hurt count with its reset time,
 * and per-level damage reduction percents.
 */
using UnityEngine;

public class UnbreakableScriptData : BaseScriptData {
    [AbstractStorageField]
    public float[] TimeLength;
    public int TimesToHurt;
    public float TimeBetweenHurtsBeforeToReset;
    public float[] DamageReductionPercentPerLevel;

    public override string GetTooltipDescription()
    {
        // The tooltip joins the hurt count, the per-level reduction with a percent suffix, and the
        // per-level duration.
        return string.Empty + "\nHurt Strikes " + this.TimesToHurt.ToString() + "\nReduces damage by\n" + this.GetLevelBasedNumbers<float>(this.DamageReductionPercentPerLevel, "%") + "\nLasts for " + this.GetLevelBasedNumbers<float>(this.TimeLength) + " seconds";
    }
}
