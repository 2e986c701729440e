/*
 * While its owner is alive and active, each frame finds every live, active creature under the
 * zone's creatures root whose faction is friends with the owner's. Each new one gets a visual aura
 * bound to it and the configured bonus damage percent, and is recorded in a tracked list. Entries
 * whose creature has died are removed each frame. The owner's death or this script's deactivation
 * removes every entry, which takes the bonus back and fades the effect; death also destroys this
 * script's GameObject. UnderAuraCreatures is the only record of who holds the bonus, so additions
 * and removals go through the activate and deactivate methods.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AlsaRa.Server.Scripts
{

	public class AuraBonusScript : BaseScript
	{

		protected class AuraOnCreature
		{
			public Creature CreatureRef;
			public GameObject EffectRef;
		}

		/// <summary>
		/// Holds each creature at most once, because ScanForNewCreatures adds only creatures that
		/// GetAuraOnCreature does not find.
		/// </summary>
		List<AuraOnCreature> UnderAuraCreatures = new List<AuraOnCreature>();
		Creature CreatureRef;

		/// <summary>
		/// Finds the entry by reference with a linear search, or returns null when the creature
		/// holds no aura from this script.
		/// </summary>
		AuraOnCreature GetAuraOnCreature(Creature c)
		{
			for (int i = 0; i < UnderAuraCreatures.Count; i++)
			{
				if (UnderAuraCreatures[i].CreatureRef == c)
				{
					return UnderAuraCreatures[i];
				}
			}
			return null;
		}

		protected override void Activate(Creature creatureRef)
		{
			base.Activate(creatureRef);
			CreatureRef = creatureRef;
			CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterDeath, OnAfterDeath);
		}

		protected override void Deactivate(Creature creatureRef)
		{
			// Deactivation removes the entry it is given, so always taking index 0 drains the
			// list. The bonuses are taken back before the death subscription is dropped.
			while (UnderAuraCreatures.Count > 0)
			{
				DeactivateAuraOnCreature(UnderAuraCreatures[0]);
			}
			creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterDeath, OnAfterDeath);
			CreatureRef = null;
			base.Deactivate(creatureRef);
		}

		void OnAfterDeath(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
		{
			// The i--, i++ step leaves i at 0, so each pass handles the first entry, which
			// deactivation removes, until the list is empty.
			for (int i = 0; i < UnderAuraCreatures.Count; i--, i++)
			{
				DeactivateAuraOnCreature(UnderAuraCreatures[i]);

			}
			Destroy(gameObject);
		}

		void Update()
		{
			if (CreatureRef != null && CreatureRef.State != StateId.Dead && CreatureRef.gameObject.activeInHierarchy)
			{
				ScanForNewCreatures();
				for (int i = 0; i < UnderAuraCreatures.Count; i++)
				{
					if (UnderAuraCreatures[i].CreatureRef.State == StateId.Dead)
					{
						DeactivateAuraOnCreature(UnderAuraCreatures[i]);
						// The removal shifts the next entry into index i, so stepping back checks
						// it. For example, with three entries and index 1 dead, the old index 2 is
						// checked next as index 1.
						i--;
					}
				}
			}
		}

		void ScanForNewCreatures()
		{
			for (int i = 0; i < ZoneManager.Instance.CreaturesRoot.transform.childCount; i++)
			{
				Creature obj = ZoneManager.Instance.CreaturesRoot.transform.GetChild(i).GetComponent<Creature>();
				if (obj != null && obj.State != StateId.Dead && obj.State != StateId.Nill && obj.gameObject.activeInHierarchy)
				{
					AuraOnCreature findAura = GetAuraOnCreature(obj);
					if (findAura == null)
					{
						if (GameDataManager.Instance.PrefabDatabaseRef.FactionsData.AreFriends(obj.CreatureDataRef.FactionReference, CreatureRef.CreatureDataRef.FactionReference))
						{
							ActivateAuraOnCreature(obj);
						}
					}
				}
			}
		}

		protected virtual void ActivateAuraOnCreature(Creature creature)
		{
			AuraOnCreature auraOnCreature = new AuraOnCreature();
			auraOnCreature.CreatureRef = creature;
			UnderAuraCreatures.Add(auraOnCreature);
			AuraBonusScriptData data = DataRef as AuraBonusScriptData;

			auraOnCreature.EffectRef = PlayVisualEffect(data.AuraEffectRef.name, creature);
			auraOnCreature.EffectRef.GetComponent<IVisualEffect>().BindToObject(creature.gameObject);

			// The same BonusDamagePercent is subtracted again in DeactivateAuraOnCreature.
			creature.Attributes.TotalBonusPercentDamage += data.BonusDamagePercent;

		}
		protected virtual void DeactivateAuraOnCreature(AuraOnCreature aura)
		{
			AuraBonusScriptData data = DataRef as AuraBonusScriptData;
			aura.CreatureRef.Attributes.TotalBonusPercentDamage -= data.BonusDamagePercent;

			aura.EffectRef.GetComponent<GroundAuraEffect>().FadeAndStop();

			aura.CreatureRef = null;
			aura.EffectRef = null;
			UnderAuraCreatures.Remove(aura);
		}
	}
}
