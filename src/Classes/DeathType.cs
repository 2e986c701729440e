/*
 * Ways a creature's death is classified, from normal to falling into a pit.
 */
namespace AlsaRa.Server
{
    public enum DeathType
    {
        Normal,
        NoBlood,
        Surrender,
        FallInsidePit
    }
}
