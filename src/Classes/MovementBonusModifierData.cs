/*
 * Data for a movement bonus modifier, holding a single float amount.
 */
namespace AlsaRa.Server
{
    public class MovementBonusModifierData
    {
        public float Amount;
    }
}
