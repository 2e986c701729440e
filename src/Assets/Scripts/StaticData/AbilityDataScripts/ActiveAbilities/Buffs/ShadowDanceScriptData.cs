/// <summary>
/// The tooltip starts with a newline and shows SomeValue with a plus sign.
/// </summary>
public class ShadowDanceScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return string.Empty + "\nSomeValue: +" + this.SomeValue.ToString();
    }
    [AbstractStorageField]
    public int SomeValue = 1;
}
