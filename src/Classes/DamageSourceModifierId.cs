/*
 * Modifiers that can mark a hit: backstab, critical strike, or piercing a block.
 */
namespace AlsaRa.Server
{
    public enum DamageSourceModifierId
    {
        Backstab,
        CriticalStrike,
        PiercesBlock
    }
}
