/// <summary>
/// HitTargets re-aims at Targets[0] every frame, so it needs a non-empty Targets list.
/// </summary>
public enum ProjectileType
{
    StraightLine,
    HitTargets
}
