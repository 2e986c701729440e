/// <summary>
/// Top-level creature states, from stopped and moving through attacking and abilities to death.
/// </summary>
public enum StateId
{
    Nill,
    Stopped,
    Move,
    DirectionalMove,
    Attack,
    UseAbility,
    Hurt,
    Stunned,
    FlyFall,
    Interact,
    Pickup,
    Dead
}
