/// <summary>
/// Ability data with a fear time and attack counts. Only TotalAttacks is stored, and the tooltip is
/// empty.
/// </summary>
public class StrikeOfFearScriptData : BaseScriptData {
    public float FearTime = 0;
    public int MinAttacksToTrigger = 0;
    [AbstractStorageField]                   
    public int TotalAttacks = 0;

    public override string GetTooltipDescription()
    {
        return string.Empty;
    }
}
