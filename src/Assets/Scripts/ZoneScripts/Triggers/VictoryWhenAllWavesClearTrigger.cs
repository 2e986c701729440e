/*
 * Each frame, polls the wave manager; once it reports the game finished, the trigger disables
 * itself before calling Victory, so Victory runs only once.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class VictoryWhenAllWavesClearTrigger : GameCompletedTrigger
	{

		protected override void Awake()
		{
			base.Awake();
		}

		void Update()
		{
			if (WaveManagerRef.IsGameFinished())
			{
				enabled = false;
				Victory();
			}
		}

		protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);
		}
	}

}
