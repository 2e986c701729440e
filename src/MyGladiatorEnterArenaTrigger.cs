/*
 * Trigger component that only holds a gate object reference.
 */
using UnityEngine;
using AlsaRa.Server.Triggers;

namespace AlsaRa.Server.Triggers
{
	public class MyGladiatorEnterArenaTrigger : BaseTrigger
	{
		public GameObject Gate;
	}
}
