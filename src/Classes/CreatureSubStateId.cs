/// <summary>
/// Finer phase within a creature's state, such as preparing an attack or channeling.
/// </summary>
public enum CreatureSubStateId
{
    None,
    PreparingAttack,
    MadeHitWaitingForAttackSwing,
    AttackIsAlmostFinishedAndCanMakeInputAction,
    GetInRange,
    Channeling,
    FinishingSpellTimer,
    FirstDeathUpdate
}
