/*
 * Fight events listed by how a gladiator can please the crowd.
 */
namespace AlsaRa.Server
{
    public enum CrowdPleasureId
    {
        Hit,
        Kill,
        HeroHurt,
        HeroFallDown,
        Exhausted,
        HeroDoubleKill,
        HeroTripleKillAndAbove,
        MultiDodgeWithRoll,
        BlockAttack,
        BackstabKill,
        Decapitation
    }
}
