/*
 * While active, subscribes a handler to the owning creature's before-receive-damage event and
 * removes it on deactivation. The handler reads this script's data and checks the incoming damage
 * source's AttackDamageType against it.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class AmplifyDamageScript : BaseScript
	{
		protected override void Activate(Creature creatureRef)
		{
			creatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, AmplifyDamage);
		}

		protected override void Deactivate(Creature creatureRef)
		{
			creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, AmplifyDamage);
		}

		protected void AmplifyDamage(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
		{
			AmplifyDamageScriptData data = DataRef as AmplifyDamageScriptData;

			// The cast expects the event to carry DamageSourceEventArgs; with any other args type
			// it yields null.
			DamageSourceEventArgs damageEventArgs = eventArgs as DamageSourceEventArgs;
			data.IsDamageTypeIncluded(damageEventArgs.AttackDamageType);
		}
	}
}
