/*
 * On activation, adds to the owner's MaxEnergySlots the EnergySlots entry at the level of this
 * object's Ability, so EnergySlots needs an entry for every level that can be reached.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class AthleticsScript : BaseScript
	{
		protected override void Activate(Creature creatureRef)
		{
			base.Activate(creatureRef);
			AthleticsScriptData data = DataRef as AthleticsScriptData;
			creatureRef.Attributes.MaxEnergySlots += data.EnergySlots[GetComponent<Ability>().Level];
		}

		protected override void Deactivate(Creature creatureRef)
		{
			base.Deactivate(creatureRef);

		}
	}
}
