/*
 * Ability data holding a stored list of health percents that trigger a wave. Its tooltip is empty.
 */
using UnityEngine;

public class ReleaseManualWaveOnHealthLossScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return string.Empty;
    }
    [AbstractStorageField]
    public int[] HealthPercentToTrigger;
}
