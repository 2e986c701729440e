/// <summary>
/// How a creature is pushed back when hit, or None for no pushback.
/// </summary>
public enum PushbackType
{
    None,
    DeathSkite,
    SkiteWithNoStateChange,
    StunPushback
}
