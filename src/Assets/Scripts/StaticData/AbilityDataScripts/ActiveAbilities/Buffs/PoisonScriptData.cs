/// <summary>
/// Ability data storing TimesToCheat, which the tooltip labels as charges, default one.
/// </summary>
public class PoisonScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return "Charges: " + this.TimesToCheat.ToString();
    }
    [AbstractStorageField]
    public int TimesToCheat = 1;
}
