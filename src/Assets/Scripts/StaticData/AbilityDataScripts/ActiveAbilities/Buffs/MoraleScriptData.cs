/// <summary>
/// Ability data holding three stored tuning values named for entering high morale, damage
/// amplification and a time limit. Its tooltip is empty.
/// </summary>
public class MoraleScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return string.Empty;
    }

    [AbstractStorageField]
    public int KillsInRowToEnterHighMorale = 6;

    [AbstractStorageField]
    public float DamagePercentAmplify = 20;

    [AbstractStorageField]
    public float MaxTimeToStayInHighMorale = 5;
}
