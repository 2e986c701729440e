/*
 * Drives an arena battle wave by wave. On battle start it builds every gladiator of every wave
 * ahead of time, inactive and far off-screen. It counts each non-neutral one into the match total
 * and listens for deaths. BeginCountdownToNextWave resets the per-wave counters and starts a
 * pause. Update then activates regular gladiators one at a time at random intervals, while
 * DelayShowWave shows the wave banner and releases any formation group at once. ReleaseManualWave
 * releases the reinforcement groups. Deaths of FactionRef creatures advance Wave when the wave's
 * count is reached; Wave then also drives the finish check and the kill-scaled rewards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;

namespace AlsaRa.Server.Triggers
{
	public class GladiatorWaveManagerTrigger : BaseTrigger
	{
		public GladiatorWaveEntranceTrigger[] WaveEntrances;
		public FactionData AlliesFaction;
		public FactionData FactionRef;
		public UnityEngine.GameObject[] GladiatorPrefabs;
		/// <summary>
		/// Deaths of FactionRef creatures in the current wave; compared with
		/// TotalGladiatorsToFightForThisWave and reset at each countdown.
		/// </summary>
		public int GladiatorsDied;
		/// <summary>
		/// Index into ActiveMatch.Waves and GladiatorPool; it equals Waves.Count once the last wave
		/// is cleared or the battle is ended manually.
		/// </summary>
		private int Wave = 0;
		/// <summary>
		/// Only regular-wave spawns made by Update count here; formation and manual spawns do not.
		/// </summary>
		private int GladiatorsSpawnedThisWave = 0;
		private int TotalGladiatorsToFightForThisWave = 0;   //Total Alive+Dead Gladiators during a Wave (after spawning die, add to die count, so if spawns 10 and 7 die, then 10-7 = 3 more spawn to be alive)
		private int MaxGladiatorsToBeSpawnedThisWave = 0;    //Max Alive Gladiators during a wave
		/// <summary>
		/// Time.time at or after which Update may activate the next regular gladiator.
		/// </summary>
		private float NextSpawnTime = 0.0f;
		public float StartSpawnTime = 0.0f;
		private int NextEntranceToUseIndex = 0;

		public GameObject GoldOnGladiatorDeathPrefab;

		/// <summary>
		/// Prebuilt gladiators for one match wave; an inactive object is one not yet spawned, which
		/// is how the spawn methods pick from the lists.
		/// </summary>
		public class GladiatorPoolData
		{
			public List<GameObject> Wave = new List<GameObject>();
			public List<GameObject> Formation = new List<GameObject>();
			/// <summary>
			/// One list per manual wave, at the same index as the wave data's ManualWaves.
			/// </summary>
			public List<GameObject>[] ManualWaves;
	    };
	    private List<GladiatorPoolData> GladiatorPool = new List<GladiatorPoolData>();

		/// <summary>
		/// Seconds left in the pause before regular spawning; null means no pause is running.
		/// </summary>
		float? WavePauseTimer;
		
		
		float MaxWavePauseTime = 3.00f;

		/// <summary>
		/// Random delay range, in seconds, between single spawns, used both by Update and by
		/// manual-wave releases.
		/// </summary>
		public float MinimumWaitTimeForNextGladiatorSpawn = 0.6f;
		public float MaximumWaitTimeForNextGladiatorSpawn = 1.1f;


		/// <summary>
		/// Kills across the whole match, never reset per wave; it feeds the remaining-gladiators
		/// display and the defeat rewards.
		/// </summary>
		public int Stats_GladiatorsKilled = 0;
		/// <summary>
		/// Sum over all waves of regular, formation and manual gladiators, leaving out template ids
		/// containing "NeutralGladiator".
		/// </summary>
		public int TotalGladiatorsToFight = 0;

		/// <summary>
		/// Added to the match's DenariiReward in both reward formulas.
		/// </summary>
		public int ExtraGoldEarnedDuringArena = 0;

		List<GladiatorWaveEntranceTrigger> NextWaveEntranceTriggers = new List<GladiatorWaveEntranceTrigger>();

	    protected override void Start()
	    {
	        base.Start();

			// The match values replace the defaults only when both are non-zero; if just one is
			// set, the 0.6–1.1 s range stays.
			if (SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMaximumWaitTimeForNextGladiatorSpawn != 0 && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMinimumWaitTimeForNextGladiatorSpawn != 0)
			{
				MinimumWaitTimeForNextGladiatorSpawn = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMinimumWaitTimeForNextGladiatorSpawn;
				MaximumWaitTimeForNextGladiatorSpawn = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.CustomMaximumWaitTimeForNextGladiatorSpawn;
			}
	    }
	    protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
		{
			base.OnEventTriggered(eventId, eventArgs);

			// The pool is built once, here; every object is spawned at (-10000, 0) and deactivated
			// at once, so nothing appears until a spawn method moves and activates it.
			if (eventId == GameServerObjectEventId.ArenaBattleStart)
			{
				//Generate Gladiators into pool
				for(int w = 0; w < SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count; w++)
				{
					GladiatorPool.Add(new GladiatorPoolData());

					ArenaBattleGenerator.MatchGenerationData.WaveData waveData = SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves[w];
					for(int i = 0; i < waveData.GladiatorsToAppearThisWave.Count; i++)
					{
						var gladiatorToAppear = waveData.GladiatorsToAppearThisWave[i];

						for(int x = 0; x < gladiatorToAppear.MaxGladiatorsToSpawnThisWave; x++)
						{
							var gladiatorData = Resources.Load<GladiatorTemplateData>("Gladiators/" + gladiatorToAppear.GladiatorTemplateId);
							var gladiatorFaction = FactionRef;
							// Neutral gladiators join AlliesFaction, so their deaths never count
							// toward a wave's end.
							if(gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator"))
							{
								gladiatorFaction = AlliesFaction;
							}
							var go = SpawnGladiatorTrigger.Spawn(gladiatorData, new Vector3(-10000, 0, 0), gladiatorData.Tactics, gladiatorFaction);
							GladiatorPool[w].Wave.Add(go);
							go.SetActive(false);
							// Suffix is wave, entry and copy index; the third copy of the second
							// entry of wave 0 gets " = 0,1, 2".
							go.name += " = " + w + "," + i + ", " + x;
						}
						// For example, an entry of 3 enemies adds 3 while an entry of 2
						// NeutralGladiator adds 0.
						TotalGladiatorsToFight += gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
					}

					for(int i = 0; i < waveData.Formation.Count; i++)
					{
						var gladiatorToAppear = waveData.Formation[i];

						for(int x = 0; x < gladiatorToAppear.MaxGladiatorsToSpawnThisWave; x++)
						{
							var gladiatorData = Resources.Load<GladiatorTemplateData>("Gladiators/" + gladiatorToAppear.GladiatorTemplateId);
							var gladiatorFaction = FactionRef;
							if(gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator"))
							{
								gladiatorFaction = AlliesFaction;
							}
							var go = SpawnGladiatorTrigger.Spawn(gladiatorData, new Vector3(-10000, 0, 0), gladiatorData.Tactics, gladiatorFaction);
							GladiatorPool[w].Formation.Add(go);
							go.SetActive(false);
						}
						TotalGladiatorsToFight += gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
					}


					GladiatorPool[w].ManualWaves = new List<GameObject>[waveData.ManualWaves.Count];
					for(int m = 0; m < waveData.ManualWaves.Count; m++)
					{
						var manualWaveData = waveData.ManualWaves[m];
						GladiatorPool[w].ManualWaves[m] = new List<GameObject>();
						for(int i = 0; i < manualWaveData.GladiatorsToAppearThisWave.Count; i++)
						{
							var gladiatorToAppear = manualWaveData.GladiatorsToAppearThisWave[i];

							for(int x = 0; x < gladiatorToAppear.MaxGladiatorsToSpawnThisWave; x++)
							{
								var gladiatorData = Resources.Load<GladiatorTemplateData>("Gladiators/" + gladiatorToAppear.GladiatorTemplateId);
								var gladiatorFaction = FactionRef;
								if(gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator"))
								{
									gladiatorFaction = AlliesFaction;
								}
								var go = SpawnGladiatorTrigger.Spawn(gladiatorData, new Vector3(-10000, 0, 0), gladiatorData.Tactics, gladiatorFaction);
								GladiatorPool[w].ManualWaves[m].Add(go);
								go.SetActive(false);
							}
							TotalGladiatorsToFight += gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
						}
					}
				}
				// Subscribed only after the pool is built; the handler hears every death in the
				// world and filters by faction itself.
				ZoneManager.Instance.SubscribeToWorldEvent(GameServerObjectEventId.OnAfterDeath, OnAfterDeath);

				// Wave is still 0 here, so the panel shows wave 1 of the total.
				UIGame.Instance.SetWaveInfoOnTopRightPanel(Wave + 1, ArenaBattleGenerator.Instance.ActiveMatch.Waves.Count);
			}
		}



		/// <summary>
		/// Must run with Wave already pointing at the wave to start; the first entrance for
		/// round-robin spawning is drawn at random.
		/// </summary>
		public void BeginCountdownToNextWave()
		{
			NextEntranceToUseIndex = RandomNumber.Range(0, WaveEntrances.Length);

			GladiatorsDied = 0;
			GladiatorsSpawnedThisWave = 0;
			MaxGladiatorsToBeSpawnedThisWave = 0;
			TotalGladiatorsToFightForThisWave = 0;
			for(int i = 0; i < ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].GladiatorsToAppearThisWave.Count; i++)
			{
				var gladiatorToAppear = ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].GladiatorsToAppearThisWave[i];
				// The two totals differ. For example, with 3 enemy and 1 neutral regular
				// gladiators, a formation of 4 and a manual wave of 3, Update spawns 4 but the
				// wave ends only after 3+4+3 = 10 faction deaths.
				TotalGladiatorsToFightForThisWave += gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
				MaxGladiatorsToBeSpawnedThisWave += gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
			}
			for(int m = 0; m < ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].ManualWaves.Count; m++)
			{
				foreach(var manualGladiatorToAppear in ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].ManualWaves[m].GladiatorsToAppearThisWave)
				{
					TotalGladiatorsToFightForThisWave += manualGladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : manualGladiatorToAppear.MaxGladiatorsToSpawnThisWave;
				}
			}
			for(int i = 0; i < ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].Formation.Count; i++)
			{
				var gladiatorToAppear = ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].Formation[i];
				TotalGladiatorsToFightForThisWave += gladiatorToAppear.GladiatorTemplateId.Contains("NeutralGladiator") ? 0 : gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
			}
			// Update spawns nothing while this 3 s timer runs; DelayShowWave runs alongside it.
			WavePauseTimer = MaxWavePauseTime;
			StartCoroutine(DelayShowWave());
		}

		/// <summary>
		/// waveIndex selects one of the current Wave's manual waves.
		/// </summary>
		public void ReleaseManualWave(int waveIndex)
		{
			StartCoroutine(ReleaseManualWaveRoutine(waveIndex));
		}

		private IEnumerator ReleaseManualWaveRoutine(int waveIndex)
		{
			AudioManager.Instance.PlaySfx(ArenaAudioManager.Instance.BossWave);

			int count = 0;
			// Neutrals are counted too, so count matches the size of that manual wave's pool list.
			for(int i = 0; i < ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].ManualWaves[waveIndex].GladiatorsToAppearThisWave.Count; i++)
			{
				var gladiatorToAppear = ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].ManualWaves[waveIndex].GladiatorsToAppearThisWave[i];
				count += gladiatorToAppear.MaxGladiatorsToSpawnThisWave;
			}

			while(count > 0)
			{
				// Passing waveIndex lets the spawn use that entry's preferred exit; a random wait
				// follows each spawn, the last one included.
				SpawnGladiatorFromPool(GladiatorPool[Wave].ManualWaves[waveIndex], waveIndex);
				count--;
				yield return new WaitForSeconds(RandomNumber.Range(MinimumWaitTimeForNextGladiatorSpawn, MaximumWaitTimeForNextGladiatorSpawn));
			}
		}
		private IEnumerator DelayShowWave()
	    {
			// Half a second before the pause ends, so banners and any formation group appear just
			// before regular spawning starts.
			yield return new WaitForSeconds(MaxWavePauseTime - 0.5f);

			if(ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].IsBossWave)
			{
				UIGame.Instance.ShowBoss(Wave);
			}

			UIGame.Instance.SetWaveInfoOnTopRightPanel(Wave + 1, ArenaBattleGenerator.Instance.ActiveMatch.Waves.Count);
			UIGame.Instance.SetGladiatorsRemaning(Stats_GladiatorsKilled, TotalGladiatorsToFight);
			UIGame.Instance.ShowWave(Wave + 1, ArenaBattleGenerator.Instance.ActiveMatch.Waves.Count, MaxWavePauseTime);

			if(ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].IsFormationWave != BattleFormationId.None)
			{
				// The whole formation is released at once here, not through Update.
				SpawnPoolWaveWitFormation(GladiatorPool[Wave].Formation, ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].IsFormationWave);
			}
		}

		private void SpawnNextWave()
		{
			// Setting it to now lets the first regular gladiator spawn in the same Update that
			// ended the pause.
			NextSpawnTime = Time.time;	
		}

		private void Update()
		{
			// With no server or no player the pause timer does not count down either.
			if (GameServer.Instance == null)
			{
				return;
			}
			if (GameServer.Instance.Players.Count == 0)
			{
				return;
			}

			if(WavePauseTimer != null)
			{
				WavePauseTimer -= Time.deltaTime;
				// On reaching zero the timer is cleared and execution falls through, so spawning
				// starts this same frame.
				if(WavePauseTimer <= 0f)
	            {
					WavePauseTimer = null;
					SpawnNextWave();
	            }
				else
	            {
					return;
	            }
			}
			bool bCanSpawn = false; ;
			// At most one gladiator per frame. For example, at Time.time 10 with the default
			// range, the next spawn waits until somewhere between 10.6 and 11.1.
			if(GladiatorsSpawnedThisWave < MaxGladiatorsToBeSpawnedThisWave)
	        {
				if (Time.time >= NextSpawnTime)
				{
					bCanSpawn = true;
					NextSpawnTime = Time.time + RandomNumber.Range(MinimumWaitTimeForNextGladiatorSpawn, MaximumWaitTimeForNextGladiatorSpawn);
				}
				if (bCanSpawn)
				{
					GladiatorsSpawnedThisWave++;
					SpawnGladiatorFromPool(GladiatorPool[Wave].Wave);

				}

			}



		}

		
		/// <summary>
		/// Activates one random unspawned gladiator from pool at an entrance and hands it to the
		/// AI. waveIndex -1 means a regular spawn; any other value is a manual wave index used to
		/// look up the preferred exit.
		/// </summary>
		private GameObject SpawnGladiatorFromPool(List<GameObject> pool, int waveIndex = -1)
		{
			var unspawnedPool = new List<int>();
			for (int i = 0; i < pool.Count; i++)
			{
				if(pool[i].activeSelf == false)
				{
					unspawnedPool.Add(i);
				}
			}
			ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID exit = ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID.Both;
			// Picks among inactive entries only; the pool must still hold at least one.
			int index = unspawnedPool[RandomNumber.Range(0, unspawnedPool.Count)];
			var gladiator = pool[index];
			var gladiatorTemplateData = gladiator.GetComponent<AvatarData>().TemplateData;
			var gladiatorTemplateDataString = gladiatorTemplateData.name;

			if (waveIndex != -1)
			{
				var matchingManualWave = ArenaBattleGenerator.Instance.ActiveMatch.Waves[Wave].ManualWaves[waveIndex];
				for (int i = 0; i < matchingManualWave.GladiatorsToAppearThisWave.Count; i++)
				{
					// An id counts as a match when it ends with the template asset's name, and the
					// first matching entry's PreferExit is used.
					if(matchingManualWave.GladiatorsToAppearThisWave[i].GladiatorTemplateId.EndsWith(gladiatorTemplateDataString))
					{
						exit = matchingManualWave.GladiatorsToAppearThisWave[i].PreferExit;
						break;
					}
				}
			}


			GladiatorWaveEntranceTrigger spawnPoint = null;
			if (exit == ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID.Left)
			{
				// Left and Right map to fixed slots 1 and 0, so these exits need at least two
				// entrances assigned.
				spawnPoint = WaveEntrances[1];
			}
			else if (exit == ArenaBattleGenerator.MatchGenerationData.WaveData.PreferedExitID.Right)
			{
				spawnPoint = WaveEntrances[0];
			}
			else
			{
				// Round-robin from NextEntranceToUseIndex, skipping entrances within 4 units of
				// the first player's avatar. For example, with 3 entrances, index 2 and the player
				// beside entrance 2, entrance 2 is passed over and entrance 0 is used, leaving the
				// index at 1. After WaveEntrances.Length tries the last one tried is used anyway.
				int attempts = 0;
				do
				{
					spawnPoint = WaveEntrances[NextEntranceToUseIndex];
					NextEntranceToUseIndex++;
					if (NextEntranceToUseIndex >= WaveEntrances.Length)
					{
						NextEntranceToUseIndex = 0;
					}
					
					float gap = 4f;
					// attempts is only incremented when the entrance is too close, because ||
					// stops at the first true operand.
					if (Vector2.Distance(spawnPoint.transform.position, GameServer.Instance.Players[0].MyAvatar.transform.position) > gap || ++attempts >= WaveEntrances.Length)
					{
						break;
					}
					
				}
				while (true);
			}


			// Position is set before activation so the gladiator never shows at its off-screen
			// pool spot; the AI then walks it to the entrance's entry point.
			gladiator.transform.position = spawnPoint.transform.position;
			gladiator.SetActive(true);

			GameAIManager.Instance.OnGladiator_Spawned(gladiator, spawnPoint.PointToWalkToEnterArena.transform.position);

			// A boss spawned this way becomes the creature shown on the game's health bar.
			if(gladiator.GetComponent<Creature>().Attributes.CreatureTypeId == CreatureType.Boss)
			{
				UIGame.Instance.CreatureBoundToHealthbar = gladiator;
			}

			return gladiator;
		}
		/// <summary>
		/// Places every unspawned member of pool at one entrance picked as in
		/// SpawnGladiatorFromPool, activates them, and hands them to the AI as a single group with
		/// the formation id.
		/// </summary>
		private void SpawnPoolWaveWitFormation(List<GameObject> pool, BattleFormationId inFormation)
		{
			var unspawnedPool = new List<Creature>();
			for (int i = 0; i < pool.Count; i++)
			{
				if (pool[i].activeSelf == false)
				{
					unspawnedPool.Add(pool[i].GetComponent<Creature>());
				}
			}

			GladiatorWaveEntranceTrigger spawnPoint;
			int attempts = 0;
			do
			{
				spawnPoint = WaveEntrances[NextEntranceToUseIndex];
				NextEntranceToUseIndex++;
				if (NextEntranceToUseIndex >= WaveEntrances.Length)
				{
					NextEntranceToUseIndex = 0;
				}

				float gap = 4f;
				if (Vector2.Distance(spawnPoint.transform.position, GameServer.Instance.Players[0].MyAvatar.transform.position) > gap || ++attempts >= WaveEntrances.Length)
				{
					break;
				}
			}
			while (true);

			for (int i = 0; i < unspawnedPool.Count; i++)
	        {
				unspawnedPool[i].transform.position = spawnPoint.transform.position;
				unspawnedPool[i].gameObject.SetActive(true);
			}

			GameAIManager.Instance.OnGladiator_SpawnGroup(unspawnedPool, spawnPoint.PointToWalkToEnterArena.transform.position, inFormation);
		}






		/// <summary>
		/// Every death is reported to the AI, but only creatures of FactionRef count as kills, so
		/// hero, ally or pet deaths never advance a wave.
		/// </summary>
		private void OnAfterDeath(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
		{
			var deadGladiator = whoRaisedTheEvent.GetComponent<Avatar>();
			GameAIManager.Instance.OnGladiator_Death(whoRaisedTheEvent.gameObject);

			if (deadGladiator.CreatureDataRef.FactionReference == FactionRef)
			{
				Stats_GladiatorsKilled++;
				GladiatorsDied++;

				UIGame.Instance.SetGladiatorsRemaning(Stats_GladiatorsKilled, TotalGladiatorsToFight);


				// Waves advance only while the server is Playing.
				if (GameServer.Instance.State == GameServer.StateId.Playing)
	            {
					if (AreAllGladiatorsDead())
					{
						// Wave is incremented even after the last wave, so Wave == Waves.Count
						// makes IsGameFinished true and no further countdown starts.
						Wave++;
						if(Wave < ArenaBattleGenerator.Instance.ActiveMatch.Waves.Count)
	                    {
							BeginCountdownToNextWave();
						}
					}
				}

			}
		}
			

		private bool AreAllGladiatorsDead()
	    {
			// Uses >=, so deaths past the expected count still end the wave.
			if (GladiatorsDied >= TotalGladiatorsToFightForThisWave)
	        {
				return true;

	        }
			return false;
	    }

		public bool IsGameFinished()
		{
			if (Wave >= SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// True on the last wave once at most two of its gladiators remain; for example, 7 to fight
		/// with 5 dead leaves 2, which gives true.
		/// </summary>
		public bool IsOnLast2GladiatorsInGame()
		{
			if (Wave >= SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.Waves.Count - 1)
			{
				//On last combat encounter
				if(TotalGladiatorsToFightForThisWave - GladiatorsDied <= 2)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Pushes Wave to the wave count so IsGameFinished reports true.
		/// </summary>
		public void ManuallyEndBattle()
	    {		
			Wave = ArenaBattleGenerator.Instance.ActiveMatch.Waves.Count;
			GladiatorsDied = TotalGladiatorsToFight;
		}

	    private void DropGoldBag(GameObject deadGladiator)
		{
			var goldBag = ZoneManager.Instance.CreateFromPrefab(GoldOnGladiatorDeathPrefab);

			goldBag.GetComponent<GoldBagLoot>().Gold = 10;
			goldBag.GetComponent<GoldBagLoot>().DropAt(deadGladiator.GetComponent<Creature>().Position + new Vector2(0, 0.5f));
		}

		/// <summary>
		/// A victory pays the full reward plus extra gold, raised by the amulet's percentage when
		/// that amulet is active.
		/// </summary>
		public int TotalGoldEearned(bool wasVictorious)
	    {
			if (wasVictorious)
			{
				int total = ArenaBattleGenerator.Instance.ActiveMatch.DenariiReward + ExtraGoldEarnedDuringArena;
				if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
				{
					total += Helper.Percent(total, AmuletStoreBuilding.GetExtraGoldForAmulet());
				}
				return total;
			}

			// A defeat pays half the reward in proportion to kills. With a reward of 100 and 4 of
			// 12 killed, 100 × 4/12 ≈ 33.3 is halved to 16.7 and truncated to 16.
			float extraGold = (ArenaBattleGenerator.Instance.ActiveMatch.DenariiReward + ExtraGoldEarnedDuringArena) * ((float)Stats_GladiatorsKilled / (float)TotalGladiatorsToFight);
			extraGold = Helper.Percent(extraGold, 50f);

			if (PlayerProfile.Instance.ActiveCampaign.IsAmuletActive(ArtifactAmuletOfEgyptId.ExtraGoldAmulet))
			{
				extraGold += Helper.Percent(extraGold, AmuletStoreBuilding.GetExtraGoldForAmulet());
			}

			return (int)extraGold;
		}

		public int TotalExperienceEarned(bool wasVictorious)
	    {
			if (wasVictorious)
			{
				return ArenaBattleGenerator.Instance.ActiveMatch.ExperienceReward;
			}
			else
	        {
				// Same kill-ratio-then-half rule as the defeat gold, applied to the match's
				// experience reward and truncated.
				return (int)Helper.Percent((float)ArenaBattleGenerator.Instance.ActiveMatch.ExperienceReward * ((float)Stats_GladiatorsKilled / (float)TotalGladiatorsToFight), 50f);
			}
		}
	}
}
