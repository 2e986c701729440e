/*
 * Ends the battle in defeat when a player-controlled avatar dies.
 */
namespace AlsaRa.Server.Triggers
{
    public class GameOverWhenPlayerDiesTrigger : GameCompletedTrigger
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);

            switch (eventId)
            {
                case GameServerObjectEventId.OnStart:
                {
                    // The subscription is made on start, when the zone manager can take world
                    // subscriptions.
                    ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath,
                        OnAfterDeath);
                    break;
                }
            }
        }

        private void OnAfterDeath(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
            // The dying object must carry an Avatar component; only a player-owned avatar triggers
            // Defeat, and dying AI gladiators do not.
            if (whoRaisedTheEvent.GetComponent<Avatar>().PlayerRef != null)
            {
                Defeat();
            }
        }
    }
}
