/*
 * Actions that can earn a score bonus, such as kills, blocks and decapitations.
 */
namespace AlsaRa.Server
{
    public enum ScoreBonusSystemId
    {
        Kill,
        BackstabKill,
        FleshStab,
        Block,
        Decapitation
    }
}
