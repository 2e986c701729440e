/*
 * When the trigger receives Created, places one gladiator, picked at random from a template array,
 * at the trigger's position. On ArenaBattleStart it either hands that gladiator to the AI manager
 * or, in video mode, makes it run to a point or play a looping victory animation. The static Spawn
 * builds a creature from a template: it instantiates the avatar prefab, copies attributes, attack
 * animations and AI settings, records the template and faction, fills abilities, and applies the
 * premade texture and hidden clothing slots. Created has to come first, since the battle-start
 * case does nothing while Spawned is null.
 */
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class SpawnGladiatorTrigger: BaseTrigger
	{
		public FactionData FactionRef;
		public GladiatorTemplateData[] GladiatorPrefabs;

		private GameObject Spawned;
		public CreatureForwardDirectionId DirectionToLook;
		public bool IsAnimationForVideo = false;
		public GameObject RunToPointAfterSpawn;

		protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);

			switch (eventId)
			{
				case GameServerObjectEventId.Created:
					// The template's own Tactics array is passed as the starting abilities.
					GladiatorTemplateData prefab = GladiatorPrefabs[RandomNumber.Range(0, GladiatorPrefabs.Length)];
					Spawned = Spawn(prefab, transform.position, prefab.Tactics, FactionRef);
					Spawned.GetComponent<Creature>().FaceDirection(DirectionToLook);
					break;
				case GameServerObjectEventId.ArenaBattleStart:


					if (Spawned != null)
					{
						if (IsAnimationForVideo)
						{
							if (RunToPointAfterSpawn != null)
							{
								// Stop is issued before the move order. The run request goes to
								// the AIBaseGladiator that Spawn added.
								Spawned.GetComponent<Creature>().Stop();
								Spawned.GetComponent<Creature>().Move(RunToPointAfterSpawn.transform.position);
								Spawned.GetComponent<AIBaseGladiator>().UseRunIfAvailable();
							}
							else
							{
								Spawned.GetComponent<Creature>().Stop();
								Spawned.GetComponent<CreatureAnimationClientObject>().PlayAnimation("victory", true, 0.8f);
							}
						}
						else
						{
							// Outside video mode, the gladiator is handed to the AI manager once
							// the battle starts.
							GameAIManager.Instance.OnGladiator_SpawnedInsideArena(Spawned);
						}
					}
					break;
			}
		}

		public static GameObject Spawn(GladiatorTemplateData randomPrefab, Vector3 position, GladiatorTemplateData.StartingAbilityData[] abilities, FactionData faction)
		{
			GameObject instanceSoldier = ZoneManager.Instance.CreateFromPrefab(randomPrefab.AvatarTemplate.gameObject);
			instanceSoldier.transform.position = position;
			// Only X and Y take the template scale and Z stays 1, so a ModelScale of 1.2 gives
			// (1.2, 1.2, 1).
			instanceSoldier.GetComponent<CreatureClientObject>().VisualsRoot.transform.localScale = new Vector3(randomPrefab.ModelScale, randomPrefab.ModelScale, 1f);
			instanceSoldier.GetComponent<Creature>().Attributes.CopyFrom(randomPrefab.StartingAttributes);
			instanceSoldier.GetComponent<Creature>().Attributes.WeaponAttackAnimations = randomPrefab.AttackAnimations;
			// The AI component is added before its settings are assigned, so the GetComponent on
			// the next line finds this new instance.
			instanceSoldier.AddComponent<AIBaseGladiator>();
			instanceSoldier.GetComponent<AIBaseGladiator>().BehaviourSettings = randomPrefab.AIBehaviour;
			instanceSoldier.GetComponent<AvatarData>().TemplateData = randomPrefab;
			instanceSoldier.GetComponent<AvatarData>().FactionReference = faction;

			if (abilities != null)
			{
				for (int i = 0; i < abilities.Length; i++)
				{
					// Entries without an ability reference are skipped. Each other entry is
					// created in the first free memory slot with its Power.
					if (abilities[i].AbilityRef != null)
					{
						instanceSoldier.GetComponent<Creature>().CreateAbilityOnFirstAvailableMemorySlot(abilities[i].AbilityRef, abilities[i].Power);
					}
				}
			}

			instanceSoldier.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(randomPrefab.GeneratedTexture);
			// Both hide lists are optional. When present, each slot in SlotsToHide and then each
			// in ManualSlotsToHide is hidden.
			if (randomPrefab.SlotsToHide != null)
			{
				for (int i = 0; i < randomPrefab.SlotsToHide.Length; i++)
				{
					instanceSoldier.GetComponent<AvatarClothesSystem>().Hide(randomPrefab.SlotsToHide[i]);
				}
			}

			if (randomPrefab.ManualSlotsToHide != null)
			{
				for (int i = 0; i < randomPrefab.ManualSlotsToHide.Length; i++)
				{
					instanceSoldier.GetComponent<AvatarClothesSystem>().Hide(randomPrefab.ManualSlotsToHide[i]);
				}
			}

			return instanceSoldier;
		}
	}

}
