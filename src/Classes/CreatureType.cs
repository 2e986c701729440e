/*
 * Classifies a creature as an ordinary human or a boss.
 */
namespace AlsaRa.Server
{
    public enum CreatureType
    {
        Human,
        Boss
    }
}
