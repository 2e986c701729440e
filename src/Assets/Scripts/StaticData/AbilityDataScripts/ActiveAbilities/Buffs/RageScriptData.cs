/// <summary>
/// Ability data with a damage bonus and a missing-health value, defaults 1 and 3, both listed in
/// the tooltip.
/// </summary>
public class RageScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return string.Empty + "\nDamage Bonus: +" + DamageBonus.ToString() + "\nMissing Health: +" + MissingHealthPoints.ToString();
    }
    [AbstractStorageField]
    public int DamageBonus = 1;
    
    [AbstractStorageField]
    public int MissingHealthPoints = 3;
}
