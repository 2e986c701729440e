/// <summary>
/// Ability groups; Godpower is the only one.
/// </summary>
public enum AbilityGroupId
{
    Godpower
}
