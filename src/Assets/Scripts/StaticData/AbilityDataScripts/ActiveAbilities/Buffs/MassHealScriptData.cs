/// <summary>
/// Ability data whose tooltip shows Amount as a health bonus, default 2.
/// </summary>
public class MassHealScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return "Health: +" + Amount.ToString();
    }
    [AbstractStorageField]
    public int Amount = 2;
}
