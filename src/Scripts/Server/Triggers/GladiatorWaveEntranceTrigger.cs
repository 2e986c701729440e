/*
 * Links an arena gate to the point that entrants walk to.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class GladiatorWaveEntranceTrigger : BaseTrigger
	{
		public GameObject Gate;
		public GameObject PointToWalkToEnterArena;
	}
}
