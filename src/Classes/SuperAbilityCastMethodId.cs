/// <summary>
/// How an ability picks its target, or Passive for abilities switched on at start rather than cast.
/// </summary>
public enum SuperAbilityCastMethodId
{
    NoTarget,
    AcquireTargetCreature,
    AcquireTargetLocation,
    Passive
}
