/*
 * Subscribes to the world's arrival-at-target-location event once the object starts.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class ExitZoneTrigger : BaseTrigger
	{
		protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);

			switch (eventId)
			{
				case GameServerObjectEventId.OnStart:
				{
					// The subscription waits for OnStart so that the zone manager exists before it
					// is used.
					ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnArrivedAtTargetLocation, OnWorldEvent_OnArrivedAtTargetLocation);
					break;
				}
			}
		}

		private void OnWorldEvent_OnArrivedAtTargetLocation(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
		{
		}
	}
}
