/// <summary>
/// Ability data holding TimesToCheat, which the tooltip shows as its charge count.
/// </summary>
public class MendWoundsScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return "Charges: " + TimesToCheat.ToString();
    }
    [AbstractStorageField]
    public int TimesToCheat = 1; 
}
