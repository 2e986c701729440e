/*
 * Names the activity an AI gladiator is in, from waiting to idling.
 */
namespace AlsaRa.Server
{
    public enum AIGladiatorWhatIAmDoingNowId
    {
        WaitingForOrders,
        EnteringArena,
        MovingToStrategicLocation,
        AttackingEnemy,
        RunAwayFromEnemy,
        StayIdleAtPosition
    }
}
