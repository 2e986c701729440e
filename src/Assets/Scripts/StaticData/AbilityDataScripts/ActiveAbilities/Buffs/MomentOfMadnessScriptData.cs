/// <summary>
/// Ability data with three stored float timings. The tooltip shows only TimeLength, as the upper
/// duration in seconds, and omits both stun lengths.
/// </summary>
public class MomentOfMadnessScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return string.Empty + "\nLasts up to:\n" + this.TimeLength.ToString() + " seconds";
    }
    [AbstractStorageField]
    public float StunLength = 1;

    [AbstractStorageField]
    public float StunLengthAtEnd = 1;
    
    [AbstractStorageField]
    public float TimeLength = 1;
}
