/// <summary>
/// Which horizontal way a creature faces, left or right.
/// </summary>
public enum CreatureForwardDirectionId
{
    Left,
    Right
}
