/// <summary>
/// Ability data with a stored block-piercing flag and an after-attack stun value. Its tooltip text
/// is empty.
/// </summary>
public class PassiveModifiersScriptData : BaseScriptData {
    [AbstractStorageField]
    public bool PiercesBlock = false;     

    [AbstractStorageField]
    public float StunAfterAttack = 0;

    public override string GetTooltipDescription()
    {
        return string.Empty;
    }
}
