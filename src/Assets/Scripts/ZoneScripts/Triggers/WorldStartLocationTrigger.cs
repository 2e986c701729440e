/*
 * Sets up a player's arena entry. On Awake it puts the server in its entering-arena state, and on
 * Created it points the camera at the trigger and starts BeginIntro. BeginIntro builds the
 * player's gladiator from the active campaign profile (equipment, armor, skills, ultimate, race
 * and difficulty bonuses), spawns an optional pet, and runs the gladiator to MoveToLocation while
 * the camera follows. When the run ends, it restores speed, switches the server to Playing, starts
 * the battle UI and the wave countdown, shows tutorials, and raises ArenaBattleStart on the active
 * triggers under the triggers root and the traps root.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
namespace AlsaRa.Server.Triggers
{
	public class WorldStartLocationTrigger : BaseTrigger
	{

		/// <summary>
		/// Index into GameServer.Instance.Players that this start location fills; it has to be
		/// valid when BeginIntro runs.
		/// </summary>
		public int PlayerIndex;
		public DummyLocationTrigger MoveToLocation;
		/// <summary>
		/// Set at runtime by BeginIntro and SpawnPet; NonSerialized keeps Unity from serializing
		/// them with the component.
		/// </summary>
		[System.NonSerialized]
		public Avatar SpawnedGladiator;
		[System.NonSerialized]
		public GameObject SpawnedPet;
		public GladiatorWaveManagerTrigger WaveManagerRef;
		public Texture2D BaseHeroGladiatorAtlas;

		protected override void Awake()
		{
			base.Awake();
			// Set in Awake, so the server is already entering the arena before Created starts the
			// intro; BeginIntro later moves it to Playing.
			GameServer.Instance.State = GameServer.StateId.EnteringArena;
		}

		protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);
			switch (eventId)
			{
				case GameServerObjectEventId.Created:
					// The camera is placed on the start point at once, before the avatar exists.
					InputManager.Instance.SetCameraTargetTo(transform.position, true);
					WorldCameraManager.Instance.ApplyAllValues();
					StartCoroutine(BeginIntro());
					break;
			}
		}

		IEnumerator BeginIntro()
		{
			// Building starts 0.1 seconds after Created, not in the same frame.
			yield return new WaitForSeconds(0.1f);

			// The prefab with this fixed id supplies the object that becomes the player's avatar.
			WorldObjectData heroData = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131718268015648527L)
			.LoadComponentFromGameObject<WorldObjectData>();

			GameObject instanceHero = ZoneManager.Instance.CreateFromPrefab(heroData.gameObject);
			// The avatar and the player are linked in both directions, and the input manager is
			// pointed at the same object and player.
			GameServer.Instance.Players[PlayerIndex].MyAvatar = instanceHero.GetComponent<Avatar>();
			GameServer.Instance.Players[PlayerIndex].MyAvatar.PlayerRef = GameServer.Instance.Players[PlayerIndex];
			Avatar mainGlad = GameServer.Instance.Players[PlayerIndex].MyAvatar;
			SpawnedGladiator = mainGlad;
			InputManager.Instance.MyActiveCharacter = instanceHero;
			InputManager.Instance.PlayerRef = GameServer.Instance.Players[PlayerIndex];

			// Only the weapon and shield/net ids enter this list; armor is loaded on its own
			// below.
			List<AssetId> equipamentsLearned = new List<AssetId>();
			equipamentsLearned.Add(PlayerProfile.Instance.ActiveCampaign.MyGladiator.WeapongUsing);
			equipamentsLearned.Add(PlayerProfile.Instance.ActiveCampaign.MyGladiator.ShieldNetUsing);

			List<EquipableItem> equiped = new List<EquipableItem>();

			//equip items
			for (int i = 0; i < equipamentsLearned.Count; i++)
			{
				PrefabDatabase.WorldPrefabData item = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(equipamentsLearned[i]);
				// Ids with no prefab are skipped, so they add neither an item nor an equipment
				// class.
				if (item != null)
				{
					equiped.Add(item.LoadComponentFromGameObject<EquipableItem>());

					// Each loaded item's class is recorded so the skill filter below can match
					// RequiresEquipment against it.
					mainGlad.Attributes.EquipmentClasses.Add(item.LoadComponentFromGameObject<EquipmentItemData>().Class);
				}

			}

			PrefabDatabase.WorldPrefabData armor = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(PlayerProfile.Instance.ActiveCampaign.MyGladiator.ArmorWearing);
			mainGlad.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(PlayerProfile.Instance.LastKnownGladiatorDynamicTexture);
			// Attributes are adjusted from a new CreatureAttributes, the armor's
			// HeroGladiatorWeaponArmorSkin, the profile gladiator and the equipped items.
			mainGlad.AdjustAttributesFromData(new CreatureAttributes(), armor.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>(), PlayerProfile.Instance.ActiveCampaign.MyGladiator, equiped);
			SpawnedGladiator.GetComponent<CreatureClientObject>().HealthBarInstance.Hide();
			// The server-side ForwardDirection and the client object's facing are both set to
			// Right, so the two agree.
			SpawnedGladiator.GetComponent<Creature>().ForwardDirection = CreatureForwardDirectionId.Right;
			SpawnedGladiator.GetComponent<CreatureClientObject>().FaceDirection(CreatureForwardDirectionId.Right);

			//equip skills
			List<AssetId> skillsLearned = PlayerProfile.Instance.ActiveCampaign.GetAllSkillsLearned();

			List<PrefabDatabase.WorldPrefabData> regularSkills = new List<PrefabDatabase.WorldPrefabData>();
			List<PrefabDatabase.WorldPrefabData> passiveSkills = new List<PrefabDatabase.WorldPrefabData>();
			// When a general store item is set, it is created first at power 0, so it takes the
			// earliest free memory slot before any skill.
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem != AssetId.Nill)
			{

				PrefabDatabase.WorldPrefabData generalStore = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(PlayerProfile.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem);
				mainGlad.CreateAbilityOnFirstAvailableMemorySlot(generalStore.LoadComponentFromGameObject<AbilityData>(), 0);
			}

			for (int i = 0; i < skillsLearned.Count; i++)
			{

				PrefabDatabase.WorldPrefabData skill = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(skillsLearned[i]);

				// A skill that needs an equipment class is dropped unless the weapon or shield
				// added that class. Skills needing None always pass.
				EquipmentClass abilityRequires = skill.LoadComponentFromGameObject<AbilityData>().RequiresEquipment;
				if (abilityRequires != EquipmentClass.None)
				{
					bool hasEquipment = false;
					for (int j = 0; j < mainGlad.Attributes.EquipmentClasses.Count; j++)
					{
						if (mainGlad.Attributes.EquipmentClasses[j] == abilityRequires)
						{
							hasEquipment = true;
							break;
						}
					}
					if (!hasEquipment)
					{
						continue;
					}
				}

				// Splitting the skills puts every active skill into slots before any passive one,
				// whatever order the profile lists them in.
				if (skill.LoadComponentFromGameObject<AbilityData>().CastMethod == SuperAbilityCastMethodId.Passive)
				{
					passiveSkills.Add(skill);
				}
				else
				{
					regularSkills.Add(skill);
				}
			}

			for (int i = 0; i < regularSkills.Count; i++)
			{
				PrefabDatabase.WorldPrefabData skill = regularSkills[i];
				int abilityLvl = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(skill.UniqueAssetId);
				// The level is clamped to 0..MaxLevelToUpgrade and passed minus one, so a profile
				// level of 3 gives 2 and a level of 0 gives -1.
				abilityLvl = Mathf.Clamp(abilityLvl, 0, skill.LoadComponentFromGameObject<AbilityData>().MaxLevelToUpgrade);

				mainGlad.CreateAbilityOnFirstAvailableMemorySlot(skill.LoadComponentFromGameObject<AbilityData>(), abilityLvl - 1);
			}
			for (int i = 0; i < passiveSkills.Count; i++)
			{
				PrefabDatabase.WorldPrefabData skill = passiveSkills[i];
				int abilityLvl = PlayerProfile.Instance.ActiveCampaign.GetAbilityLevel(skill.UniqueAssetId);
				abilityLvl = Mathf.Clamp(abilityLvl, 0, skill.LoadComponentFromGameObject<AbilityData>().MaxLevelToUpgrade);

				mainGlad.CreateAbilityOnFirstAvailableMemorySlot(skill.LoadComponentFromGameObject<AbilityData>(), abilityLvl - 1);
			}


			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility != AssetId.Nill)
			{
				PrefabDatabase.WorldPrefabData ultimate = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(PlayerProfile.Instance.ActiveCampaign.MyGladiator.UltimateAbility);
				// The ultimate goes into the avatar's UltimateAbility slot with power 1, not into
				// the first free slot.
				mainGlad.CreateAbilityOnSpecificSlot(ultimate.LoadComponentFromGameObject<AbilityData>(), 1, mainGlad.UltimateAbility);
			}

			//force a random hair
			mainGlad.HairType = (AvatarHairId)RandomNumber.Range(0, 5);
			mainGlad.FacialHairType = (AvatarFaciaHairId)RandomNumber.Range(0, 2);

			//move glad to start
			instanceHero.transform.position = transform.position;
			// Race bonuses come after attributes and abilities are set. Greek adds 8 to the damage
			// percent. African health of 200 becomes 210 and MaxHealth is raised to match. Roman
			// gets nothing.
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Race == GladiatorRaceId.Greek)
			{
				mainGlad.Attributes.TotalBonusPercentDamage += 8f;
			}
			else
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Race == GladiatorRaceId.African)
			{
				mainGlad.Attributes.Health += Helper.Percent(mainGlad.Attributes.Health, 5f); //5% more health
				mainGlad.Attributes.MaxHealth = mainGlad.Attributes.Health;
			}
			else
			if (PlayerProfile.Instance.ActiveCampaign.MyGladiator.Race == GladiatorRaceId.Roman)
			{
			}

			// Easy stacks on top of the race bonus: an African 210 health becomes 420 with
			// MaxHealth 420, and the damage percent grows by 50 more.
			if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Easy)
			{
				mainGlad.Attributes.Health *= 2f;
				mainGlad.Attributes.MaxHealth = mainGlad.Attributes.Health;
				mainGlad.Attributes.TotalBonusPercentDamage += 50f; // 50%
			}

			// The pet spawns after the gladiator is complete, because SpawnPet stores
			// SpawnedGladiator as the pet's master.
			SpawnPet();

			AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.VictoryArena);

			yield return new WaitForSeconds(1);

			// The full start-to-target span, used below as the divisor of progress. If
			// MoveToLocation sits on this trigger, the ratio is not a number, and only the Stopped
			// state ends the loop.
			float distance = Vector2.Distance(MoveToLocation.transform.position, transform.position);
			// The avatar's own speed is saved and swapped for 4 together with the running state
			// for the walk-in; both are restored after the loop.
			float savedMove = SpawnedGladiator.Attributes.MovementSpeed;
			SpawnedGladiator.Attributes.MovementSpeed = 4f;
			SpawnedGladiator.AddModifiedState(ModifiedStateId.IsRunning);
			SpawnedGladiator.Move(MoveToLocation.transform.position);

			AudioManager.Instance.PlaySfx(ArenaAudioManager.Instance.BattleBegin);

			while (true)
			{
				float dist = Vector2.Distance(transform.position, SpawnedGladiator.transform.position);
				// Progress is the distance covered over the full span, capped at 1; for example, 3
				// units out on a 6-unit span gives 0.5.
				float percent = dist / distance;
				if (percent >= 1f) percent = 1f;

				InputManager.Instance.SetCameraTargetTo(SpawnedGladiator.transform.position, false);

				// Stopped also ends the loop, so a move that halts short of the full span still
				// finishes the intro.
				if (percent >= 1f || SpawnedGladiator.State == StateId.Stopped)
				{
					break;
				}
				// One pass per frame keeps the camera following the gladiator while it runs.
				yield return null;
			}

			SpawnedGladiator.Attributes.MovementSpeed = savedMove;
			SpawnedGladiator.RemoveModifiedState(ModifiedStateId.IsRunning);

			GameServer.Instance.State = GameServer.StateId.Playing;
			// timeScale is reset to 1 as the server enters Playing.
			Time.timeScale = 1;

			UIGame.Instance.BeginArenaBattle();
			// The wave countdown starts here, after the walk-in and the switch to Playing.
			WaveManagerRef.BeginCountdownToNextWave();
			yield return new WaitForSeconds(0.8f);

			// Tutorials appear 0.8 seconds after the battle UI starts; WinFavorOfCrownd is added
			// only for GreekMatch2.
			TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.Movement, true);
			if (ArenaBattleGenerator.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch2)
			{
				TutorialManager.Instance.ShowFullscreenTutorial(TutorialId.WinFavorOfCrownd, true);
			}

			// ArenaBattleStart is raised last, after Playing is set, so listeners such as
			// SpawnGladiatorTrigger act on a running battle. The traps root is optional.
			RecursiveRaiseEvent(ZoneManager.Instance.TriggersRoot.transform);
			//raise all the events for the others
			if (ZoneManager.Instance.Traps != null)
			{
				RecursiveRaiseEvent(ZoneManager.Instance.Traps.transform);
			}
		}

		/// <summary>
		/// Raises the event on the active triggers among a node's direct children, then recurses
		/// into every child, so a node's children hear it before their descendants. The root itself
		/// is never raised, and inactive triggers are skipped while their children are still
		/// visited.
		/// </summary>
		void RecursiveRaiseEvent(Transform root)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				BaseTrigger trigger = root.GetChild(i).GetComponent<BaseTrigger>();
				if (trigger != null)
				{
					if (trigger.gameObject.activeInHierarchy == true)
					{
						trigger.RaiseEvent(GameServerObjectEventId.ArenaBattleStart);
					}
				}
			}

			for (int i = 0; i < root.childCount; i++)
			{
				RecursiveRaiseEvent(root.GetChild(i));
			}
		}

		/// <summary>
		/// True when any memorized ability's data asset name starts with the given text; entries
		/// without data are skipped.
		/// </summary>
		bool HasAbility(string abilityName)
		{
			for (int i = 0; i < SpawnedGladiator.MemorizedAbilities.Count; i++)
			{
				if (SpawnedGladiator.MemorizedAbilities[i].DataRef != null)
				{
					if (SpawnedGladiator.MemorizedAbilities[i].DataRef.name.StartsWith(abilityName))
					{
						return true;
					}
				}
			}
			return false;
		}

		void SpawnPet()
		{
			// A null or empty Pet name spawns nothing; otherwise the name picks a template under
			// Gladiators/Animals in Resources.
			if (!string.IsNullOrEmpty(PlayerProfile.Instance.ActiveCampaign.Pet))
			{
				GladiatorTemplateData petData = Resources.Load<GladiatorTemplateData>("Gladiators/Animals/" + PlayerProfile.Instance.ActiveCampaign.Pet);
				// The pet's body comes from a fixed prefab id; the template supplies only texture,
				// attributes, attack animations, AI settings and strategy.
				WorldObjectData data = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131854805072532491L).LoadComponentFromGameObject<WorldObjectData>();
				GameObject instance = ZoneManager.Instance.CreateFromPrefab(data.gameObject);
				instance.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(petData.GeneratedTexture);
				instance.GetComponent<Creature>().Attributes.CopyFrom(petData.StartingAttributes);
				instance.GetComponent<Creature>().Attributes.WeaponAttackAnimations = petData.AttackAnimations;
				PetAI petAi = instance.AddComponent<PetAI>();
				SpawnedPet = instance;
				InputManager.Instance.MyPet = SpawnedPet;
				petAi.GetComponent<Creature>().Stop();

				instance.AddComponent<AIBaseGladiator>();
				instance.GetComponent<AIBaseGladiator>().BehaviourSettings = petData.AIBehaviour;

				petAi.GetComponent<Creature>().AddModifiedState(ModifiedStateId.Invisible);
				petAi.GetComponent<Creature>().AddModifiedState(ModifiedStateId.Invulnerable);
				petAi.GetComponent<Creature>().AddModifiedState(ModifiedStateId.CannotBeHurt);
				petAi.GetComponent<Creature>().AddModifiedState(ModifiedStateId.CannotBeStuned);



				// The master, position and strategy are all set before InitializePet is called.
				petAi.PetMaster = SpawnedGladiator.gameObject;
				instance.transform.position = this.transform.position;
				petAi.MyStrategy = petData.PetStrategy;
				petAi.InitializePet();
				petAi.GetComponent<Creature>().FaceDirection(CreatureForwardDirectionId.Right);

			}
		}
	}

}
