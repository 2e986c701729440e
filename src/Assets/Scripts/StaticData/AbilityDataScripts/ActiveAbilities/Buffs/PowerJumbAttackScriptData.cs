/// <summary>
/// Ability data for a jump attack with stored per-level arrays. The tooltip reads only
/// DamageFactor[0], so that array needs at least one entry. The level II and III effects appear as
/// fixed text, next to the running bonus percent.
/// </summary>
public class PowerJumbAttackScriptData : BaseScriptData {
    public override string GetTooltipDescription()
    {
        return
            string.Empty +
            "\nDeals +" + this.DamageFactor[0].ToString() + "% damage" +
            "\nPierces block at level II" +
            "\nImmune to stuns while jumping at level III" +
            "\n\n+" + this.BonusDamagePercentIfRunning.ToString() + "% bonus damage if you are running";
    }
    [AbstractStorageField]
    public int[] DamageFactor;
    [AbstractStorageField]
    public bool[] PiercesBlock;
    [AbstractStorageField]
    public bool[] ImmuneToStunAndHurt;
    public string AttackAnimation;
    public float BonusDamagePercentIfRunning = 0f;

    public float OwnerSkiteSpeed = 3f;
    public float OwnerSkiteDistance = 1;
    public float DelayToSkite = 0f;
}
