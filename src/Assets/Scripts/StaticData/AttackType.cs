/// <summary>
/// Ways a creature can attack; Melee is the only value.
/// </summary>
public enum AttackType
{
    Melee
}
