/*
 * Marks a player's start point in the arena. Awake sets the server state to EnteringArena and
 * snaps the camera here. On ArenaBattleStart a coroutine creates the hero avatar, binds it to the
 * player and to input, equips weapon, shield and armor, and runs it to MoveToLocation while the
 * camera follows. Once it arrives or stops, the coroutine restores its speed, sets the state to
 * Playing, starts the battle UI and, after a short wait, raises ArenaBattleStart on active
 * triggers under the triggers and traps roots, which is the event the wave manager builds its
 * pools on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Triggers
{
	public class MultiplayerWorldStartLocationTrigger : BaseTrigger
	{
		/// <summary>
		/// Index into GameServer.Instance.Players for the avatar and input binding.
		/// </summary>
		public int PlayerIndex = 0;
		public DummyLocationTrigger MoveToLocation;

		[NonSerialized] public Avatar SpawnedGladiator;

		public UnityEngine.Texture2D BaseHeroGladiatorAtlas;

		public EquipmentItemData WeaponUsing;
		public EquipmentItemData ShieldUsing;
		public HeroGladiatorWeaponArmorSkin ArmorUsing;

		protected override void Awake()
		{
			base.Awake();

			GameServer.Instance.State = GameServer.StateId.EnteringArena;

			//New level - place camera already at start location
			CameraTarget.Instance.ResetTargetPositionTo(transform.position);
		}

		protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);


			if (eventId == GameServerObjectEventId.ArenaBattleStart)
			{
				//Move Camera to this location
				CameraTarget.Instance.ResetTargetPositionTo(transform.position);
				StartCoroutine(BeginIntro());

			}
		}

		IEnumerator BeginIntro()
		{

			// wait for client to load campaign before spawning character
			yield return new WaitForSeconds(0.1f);

			// The hero is created from a fixed prefab asset id in the prefab database.
			var heroPrefabData = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(131718268015648527L).LoadComponentFromGameObject<WorldObjectData>();
			var go = ZoneManager.Instance.CreateFromPrefab(heroPrefabData.gameObject);
			GameServer.Instance.Players[PlayerIndex].MyAvatar = go.GetComponent<Avatar>();
			GameServer.Instance.Players[PlayerIndex].MyAvatar.PlayerRef = GameServer.Instance.Players[PlayerIndex];
			var newAvatar = GameServer.Instance.Players[PlayerIndex].MyAvatar;
			SpawnedGladiator = newAvatar;
			InputManager.Instance.MyActiveCharacter = go;
			InputManager.Instance.PlayerRef = GameServer.Instance.Players[PlayerIndex];



			var equipmentDataPrefabs = new List<EquipmentItemData>();
			equipmentDataPrefabs.Add(WeaponUsing);
			equipmentDataPrefabs.Add(ShieldUsing);
			var equipmentDataToBeEquipped = new List<EquipableItem>();
			// Equipment whose asset id is not found in the prefab database is skipped and not
			// equipped.
			for (int i = 0; i < equipmentDataPrefabs.Count; i++)
            {
				var pf = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(equipmentDataPrefabs[i].UniqueAssetId);
				if (pf != null)
				{
					equipmentDataToBeEquipped.Add(pf.LoadComponentFromGameObject<EquipableItem>());

					newAvatar.Attributes.EquipmentClasses.Add(pf.LoadComponentFromGameObject<EquipmentItemData>().Class);
				}
            }

			var armorPrefabData = GameDataManager.Instance.PrefabDatabaseRef.GetPrefab(ArmorUsing.UniqueAssetId);

			newAvatar.GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(PlayerProfile.Instance.LastKnownGladiatorDynamicTexture);
			newAvatar.AdjustAttributesFromData(new CreatureAttributes(),
				armorPrefabData.LoadComponentFromGameObject<HeroGladiatorWeaponArmorSkin>(), null, equipmentDataToBeEquipped);
			SpawnedGladiator.GetComponent<CreatureClientObject>().HealthBarInstance.Hide();

			//Faces right by default
			SpawnedGladiator.GetComponent<Creature>().ForwardDirection = CreatureForwardDirectionId.Right;
			SpawnedGladiator.GetComponent<CreatureClientObject>().FaceDirection(CreatureForwardDirectionId.Right);


			newAvatar.HairType = (AvatarHairId)RandomNumber.Range(0, 5);
			newAvatar.FacialHairType = (AvatarFaciaHairId)RandomNumber.Range(0, 2);
			newAvatar.transform.position = transform.position;


			//Walking towards "gate" and spawns

			AudioManager.Instance.PlaySfx(ArenaSoundLibrary.Instance.VictoryArena);

			//Let story dissapear
			yield return new WaitForSeconds(1.00f);

			// Start-to-target distance, used below to turn progress into a 0 to 1 fraction.
			var distance = Vector2.Distance(MoveToLocation.transform.position, transform.position);
			var savedMove = SpawnedGladiator.Attributes.MovementSpeed;
			// Speed is saved, forced to 4 for the intro run and restored once the run ends.
			SpawnedGladiator.Attributes.MovementSpeed = 4f;

			SpawnedGladiator.AddModifiedState(ModifiedStateId.IsRunning);
			SpawnedGladiator.Move(MoveToLocation.transform.position, null, false);


			AudioManager.Instance.PlaySfx(ArenaAudioManager.Instance.BattleBegin);
			while (true)
			{
				// Fraction of the path covered from this start point; e.g. with distance 8, being
				// 8 units away gives 1 and ends the loop, as does the avatar reaching the Stopped
				// state.
				var currentDistance = Vector2.Distance(transform.position, SpawnedGladiator.transform.position) / distance;
				if (currentDistance >= 1f)
				{
					currentDistance = 1f;
				}
				InputManager.Instance.SetCameraTargetTo(SpawnedGladiator.transform.position, false);
				if (currentDistance >= 1f || SpawnedGladiator.State == StateId.Stopped)
				{
					break;
				}
				yield return null;
            }
			SpawnedGladiator.Attributes.MovementSpeed = savedMove;
			SpawnedGladiator.RemoveModifiedState(ModifiedStateId.IsRunning);
			GameServer.Instance.State = GameServer.StateId.Playing;

			Time.timeScale = 1f; // resume time, it might be paused.

			UIGame.Instance.BeginArenaBattle();


			// The short delay lets the battle UI start before triggers and traps receive the
			// battle-start event.
			yield return new WaitForSeconds(0.8f);
			//Spawn waiting triggers
			RecursiveRaiseEvent(ZoneManager.Instance.TriggersRoot.transform);

			if (ZoneManager.Instance.Traps != null)
			{
				RecursiveRaiseEvent(ZoneManager.Instance.Traps.transform);
			}

		}


		/// <summary>
		/// Raises the event on all active direct children first, then recurses into each child, so
		/// every level of a subtree fires before the next; the root itself is not raised, and
		/// children without a BaseTrigger are still searched.
		/// </summary>
		private void RecursiveRaiseEvent(Transform root)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				var trigger = root.GetChild(i).GetComponent<BaseTrigger>();
				if (trigger == null)
				{
					continue;
				}
				if (trigger.gameObject.activeInHierarchy)
				{
					trigger.RaiseEvent(GameServerObjectEventId.ArenaBattleStart, null);
				}
			}
			for (int i = 0; i < root.childCount; i++)
			{
				RecursiveRaiseEvent(root.GetChild(i));
			}
		}
		private bool HasAbility(string abilityName)
		{

			for(int i = 0; i < SpawnedGladiator.MemorizedAbilities.Count; i++)
			{
				// Matches by prefix of the ability data's asset name, skipping entries without
				// data.
				if(SpawnedGladiator.MemorizedAbilities[i].DataRef != null && SpawnedGladiator.MemorizedAbilities[i].DataRef.name.StartsWith(abilityName))
				{
					return true;
				}
			}
			return false;
		}
	}
}
