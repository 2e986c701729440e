/*
 * Kinds of item that can be thrown into the arena.
 */
namespace AlsaRa.Server
{
    public enum ArenaItemToThrowId
    {
        GoldBag,
        Apple,
        Cabbage
    }
}
