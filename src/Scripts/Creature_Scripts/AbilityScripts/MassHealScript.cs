/*
 * On an ability use, plays the caster's use effect, then heals every living creature returned by
 * the magic-harm query by the script data's Amount, crediting the caster; the shared healing
 * visual plays only when that list is non-empty.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class MassHealScript : BaseScript
	{
		public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			if (eventId == GameServerObjectEventId.OnUseAbility)
			{
				UseAbilityEventData args = eventArgs as UseAbilityEventData;
				MassHealScriptData scriptDataRef = this.DataRef as MassHealScriptData;
				// play effect
				PlayUseAbilityEffect(args.CasterRef);
				// get all alive creatures
				var creatures = GetAllAliveCreaturesThatCanBeHarmedByMagic(args.CasterRef);
				if (creatures.Count > 0)
				{
					this.PlayVisualEffect("Healing", creatures);
					for (int i = 0; i < creatures.Count; i++)
					{
						// heal
						creatures[i].Heal(scriptDataRef.Amount, args.CasterRef);
					}
				}
			}
		}
	}
}
