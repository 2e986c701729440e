/*
 * An empty BaseTrigger subclass; all its behaviour comes from BaseTrigger.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class SpawnTrigger : BaseTrigger
	{
	}

}
