// What the arena battle scenes hold: "Game" (the battle's managers, effects and UI) and the arena maps ("Arena1_Greeks", "Arena2_Afrikans", "Arena3_Romans": the ZoneManager with its roots, waypoints, triggers and gates), plus the assets a battle loads: the hero prefab, a gladiator template at each "Gladiators/<path>" the ArenaBattleGenerator names, the two factions. Missing art is blank placeholders.
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class ArenaScene
{
	/// <summary>
	/// This number is both the hero's AssetId and the suffix of his path, "Prefabs/" plus the
	/// number.
	/// </summary>
	const long HeroId = 131718268015648527L;
	const long PetId = 131854805072532491L;
	const string EffectPath = "Assets/MobileMmorpg/Resources/Prefabs/Effects/";
	/// <summary>
	/// This also sets how many "Match" children the traps root gets.
	/// </summary>
	public const int MatchesPerChapter = 12;
	const int AbilitySlots = 15; // a store ware and the trainer's fourteen skills

	// The trap triggers of the map loaded: what the creatures' feet ("Position Collider") meet (copied into each creature as it spawns).
	static readonly System.Collections.Generic.List<Collider2D> TrapTriggers = new System.Collections.Generic.List<Collider2D>();

	// The clips a creature plays: name, length in seconds, hit point in the clip.
	static readonly (string Name, float Length, float Trigger)[] Clips =
	{
		("stand", 1f, 0f), ("walk", 0.8f, 0f), ("aggressive_walk", 0.8f, 0f), ("run", 0.6f, 0f), ("attack1", 0.6f, 0.5f), ("attack2", 0.7f, 0.5f),
		("hurt", 0.4f, 0f), ("death", 0.8f, 0f), ("skill", 0.8f, 0.5f), ("victory", 1.2f, 0f),
		("block", 0.5f, 0f), ("block_attack", 0.5f, 0f), ("bash", 0.6f, 0.3f), ("rollover", 0.5f, 0f)
	};

	public static void Register()
	{
		EngineHost.RegisterScene("Game", BuildGame);
		// All three maps share BuildArena, so they are built alike and differ only by name.
		foreach (string map in new[] { "Arena1_Greeks", "Arena2_Afrikans", "Arena3_Romans" })
		{
			EngineHost.RegisterScene(map, BuildArena);
		}
	}

	// The managers the battle reaches through Instance, the effects it plays and the battle UI.
	static void BuildGame()
	{
		PrefabDatabase database = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef;
		// AddAssets fills FactionsData, so it runs only on the first build of "Game", and later
		// loads reuse what it registered. The arena maps read FactionsData, so "Game" must be
		// built before any of them.
		if (database.FactionsData == null)
		{
			AddAssets(database);
		}

		BootScenes.Make<GameServer>();
		BootScenes.Make<InputManager>();
		BootScenes.Make<GameAIManager>();

		ArenaCrowndManager crowd = BootScenes.Make<ArenaCrowndManager>();
		crowd.FavorPercentToTriggerCrowdBonus = new[] { 10f, 25f, 50f, 75f, 100f };
		crowd.ThrowWindFx = Sounds();
		GameObject stone = new GameObject("Stone");
		stone.AddComponent<StoneThrow>();
		crowd.StoneThrowPrefabs = new[] { Asset("Prefabs/Stone", stone) };
		crowd.ItemsToThrow = new[] { ThrownItem() };

		ArenaAudioManager audio = BootScenes.Make<ArenaAudioManager>();
		// Every public AudioClip[] field of ArenaAudioManager gets a one-clip array, including any
		// such field added later.
		foreach (System.Reflection.FieldInfo field in typeof(ArenaAudioManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip[]))
			{
				field.SetValue(audio, Sounds());
			}
		}
		ArenaSoundLibrary sounds = BootScenes.Make<ArenaSoundLibrary>();
		sounds.VictoryArena = new AudioClip();
		sounds.DefeatArena = new AudioClip();

		VisualEffectsManagement effects = BootScenes.Make<VisualEffectsManagement>();
		effects.EffectPrefabs = new[]
		{
			TextEffect("DamageTextEffect"), TextEffect("CriticalStrikeTextEffect"), TextEffect("BlockTextEffect"), TextEffect("DefaultTextEffect"), TextEffect("HealTextEffect"),
			Effect("BloodHit"), Effect("BloodFloorForever"), Effect("DustImpact"), Effect("StunEffect"), Shake("EarthquakeEffect"),
			Effect("FallInHole")
		};
		// The ability effects go after the eleven listed above, so those keep indices 0 to 10.
		effects.EffectPrefabs = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(effects.EffectPrefabs, AbilityEffects()));
		// This is sized after the ability effects are appended, so it has one entry per prefab: 11
		// + 11 = 22.
		effects.MaxPoolItems = new int[effects.EffectPrefabs.Length];

		GameObject canvas = BootScenes.Ui("GameCanvas", null, true);
		UIGame game = BootScenes.Make<UIGame>();
		game.GameUIRoot = BootScenes.Ui("GameUI", canvas, true);
		game.GoldText = Label("Gold", game.GameUIRoot);
		game.WaveInfoText = Label("WaveInfo", game.GameUIRoot);
		game.GladiatorsRemainingText = Label("GladiatorsRemaining", game.GameUIRoot);
		game.WaveBanner = BootScenes.Ui("WaveBanner", game.GameUIRoot, false);
		game.WaveBannerText = Label("Text", game.WaveBanner);
		game.BossBanner = BootScenes.Ui("BossBanner", game.GameUIRoot, false);
		game.BossBannerText = Label("Text", game.BossBanner);
		game.BossHealthBar = BootScenes.Ui("BossHealth", game.GameUIRoot, false);
		game.BossHealthInnerBar = BootScenes.Ui("Inner", game.BossHealthBar, true);
		game.BossHealthOutBar = BootScenes.Ui("Out", game.BossHealthBar, true);

		UIUltimate ultimate = BootScenes.Make<UIUltimate>();
		ultimate.Root = BootScenes.Ui("Ultimate", canvas, false);
		ultimate.InnerBar = BootScenes.Ui("Bar", ultimate.Root, true);
		ultimate.InnerBar.AddComponent<Image>();
		ultimate.HappyFaceObject = BootScenes.Ui("Face", ultimate.Root, true);
		ultimate.HappyFaceObject.AddComponent<RawImage>();
		ultimate.HappyFaces = new[] { new Texture2D(8, 8), new Texture2D(8, 8), new Texture2D(8, 8), new Texture2D(8, 8) };
		ultimate.IsUltimateAvailableIcon = BootScenes.Ui("Available", ultimate.Root, false);
		ultimate.IsUltimateAvailableIcon.AddComponent<RawImage>();
		ultimate.IconPerGodStatue = new[] { new Texture2D(8, 8), new Texture2D(8, 8), new Texture2D(8, 8) };

		BuildVictoryDefeatMenu(canvas);
		BuildHud(canvas);
	}

	// The end-of-battle screen: title, stars, a banner of counters (killed, gold, score) that turns into the level and experience bar, then the menu.
	static void BuildVictoryDefeatMenu(GameObject canvas)
	{
		UIVictoryDefeatMenu menu = BootScenes.Make<UIVictoryDefeatMenu>();
		menu.Root = BootScenes.Ui("VictoryDefeat", canvas, false);
		menu.VictoryDefeatRoot = BootScenes.Ui("Title", menu.Root, true);
		menu.VictorySpecificUI = new[] { BootScenes.Ui("Victory", menu.VictoryDefeatRoot, false) };
		menu.DefeatSpecificUI = new[] { BootScenes.Ui("Defeat", menu.VictoryDefeatRoot, false) };
		menu.LeftScreen = BootScenes.Ui("Left", menu.Root, true);
		menu.RightScreen = BootScenes.Ui("Right", menu.Root, true);
		menu.StarRatings = new[] { BootScenes.Ui("Star1", menu.Root, false), BootScenes.Ui("Star2", menu.Root, false), BootScenes.Ui("Star3", menu.Root, false) };
		menu.AchieveStarClips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		menu.StarStartAnimationScale = 2f;
		menu.StarAnimationLength = 0.3f;
		menu.Leafs = new[] { BootScenes.Ui("Leaf", menu.Root, true) };
		menu.LeafAnimationMinScale = 0.9f;
		menu.LeafAnimationMaxScale = 1.1f;
		menu.VictorySfx = new AudioClip();
		menu.DefeatSfx = new AudioClip();

		menu.EntireBannerRoot = BootScenes.Ui("BannerRoot", menu.Root, true).GetComponent<RectTransform>();
		menu.BannerWithStats = BootScenes.Ui("Banner", menu.EntireBannerRoot.gameObject, true);
		menu.BannerStartAnimationY = -300f;
		menu.BannerAnimationLength = 0.3f;
		menu.KilledText = Label("Killed", BootScenes.Ui("KilledRow", menu.BannerWithStats, true)).gameObject;
		menu.GoldText = Label("Gold", BootScenes.Ui("GoldRow", menu.BannerWithStats, true)).gameObject;
		menu.ExperienceText = Label("Experience", BootScenes.Ui("ExperienceRow", menu.BannerWithStats, true)).gameObject;
		menu.ToalScoreText = Label("Score", BootScenes.Ui("ScoreRow", menu.BannerWithStats, true)).gameObject;
		menu.LevelText = BootScenes.Ui("Level", menu.BannerWithStats, false);
		menu.LevelText.AddComponent<TextMeshProUGUI>();
		menu.ExperienceBar = BootScenes.Ui("ExperienceBar", menu.BannerWithStats, false);
		BootScenes.Ui("Fill", menu.ExperienceBar, true).AddComponent<Image>();
		menu.LevelUpParticleEffects = new[] { BootScenes.Ui("LevelUp", menu.BannerWithStats, false) };
		menu.LevelUpAudioClip = Sounds();
		menu.LeftAnimationLength = 0.3f;

		menu.MenuRoot = BootScenes.Ui("Menu", menu.RightScreen, false);
		BootScenes.Ui("Title", menu.MenuRoot, true).AddComponent<TextMeshProUGUI>();
		menu.WhatWouldYouLikeToDoNextGladiatorText = BootScenes.Ui("Next", menu.MenuRoot, true);
		menu.WhatWouldYouLikeToDoNextGladiatorText.AddComponent<TextMeshProUGUI>().text = "What would you like to do next, gladiator?";
		menu.MenuButtons = new[] { BootScenes.Ui("Retry", menu.MenuRoot, true), BootScenes.Ui("Village", menu.MenuRoot, true) };
		menu.MenuButtons[0].AddComponent<TextMeshProUGUI>().text = "Retry";
		menu.MenuSelector = BootScenes.Ui("Selector", menu.MenuRoot, false);
	}

	// The battle HUD: the hero's portrait (level, health bar with the last hit's part, energy bar, the general store item and its charges), the ability bar (the attack's slot, then one per memorized ability) and the tooltip.
	static void BuildHud(GameObject canvas)
	{
		UIPortait portrait = BootScenes.Make<UIPortait>();
		GameObject root = BootScenes.Ui("Portrait", canvas, true);
		portrait.CurrentLevelText = Label("Level", root).gameObject;
		Label("Shadow", portrait.CurrentLevelText);
		portrait.OutBar = Bar("HealthBar", root, out portrait.InnerBar);
		// This is placed inside the mask as a sibling of Inner and Out, anchored left like Inner,
		// and drawn after both.
		portrait.LastHitDamageBar = BootScenes.Ui("LastHit", portrait.OutBar.transform.parent.gameObject, false);
		Left(portrait.LastHitDamageBar);
		// Two parents up from Out is the named "HealthBar" frame, so the text sits outside the
		// mask.
		portrait.HealthInText = Label("HealthText", portrait.OutBar.transform.parent.parent.gameObject).gameObject;
		portrait.EnergyOutterBar = Bar("EnergyBar", root, out portrait.EnergyInnerBar);
		portrait.GeneralStoreItems = BootScenes.Ui("GeneralStoreItem", root, false);
		portrait.GeneralStoreIcons = new[] { BootScenes.Ui("Icon", portrait.GeneralStoreItems, true) };
		portrait.GeneralStoreIcons[0].AddComponent<Image>();
		portrait.AmmoText = Label("Charges", portrait.GeneralStoreItems);
		// The general store's wares and their icons.
		PrefabDatabase database = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef;
		// Every store ware id must already be in the database. The prefab and sprite arrays run in
		// parallel, one entry per id in StoreWareIds order.
		portrait.GeneralStorePerPrefab = System.Array.ConvertAll(AbilityPrefabs.StoreWareIds, id => database.GetPrefab(id).LoadComponentFromGameObject<AbilityData>().gameObject);
		portrait.GeneralStoreSpritePerPrefab = System.Array.ConvertAll(AbilityPrefabs.StoreWareIds, id => new Sprite());

		UIAbilityManager abilities = BootScenes.Make<UIAbilityManager>();
		abilities.UIAbilitySlotRoot = BootScenes.Ui("AbilityBar", canvas, true);
		// The loop runs AbilitySlots + 1 times, making 16 slots. Slot 0 is the attack, named
		// "Attack", and gets no pointer events; "Slot1" to "Slot15" follow it.
		for (int i = 0; i <= AbilitySlots; i++)
		{
			UIAbilitySlot slot = BootScenes.Ui(i == 0 ? "Attack" : "Slot" + i, abilities.UIAbilitySlotRoot, true).AddComponent<UIAbilitySlot>();
			slot.IconRef = BootScenes.Ui("Icon", slot.gameObject, true);
			slot.IconRef.AddComponent<RawImage>();
			slot.CooldownUI = BootScenes.Ui("Cooldown", slot.gameObject, false);
			slot.CooldownUI.AddComponent<Image>();
			slot.ButtonIconHotkey = Label("Key", BootScenes.Ui("KeyFrame", slot.gameObject, true)).gameObject;
			slot.ChargesTextRef = Label("Charges", BootScenes.Ui("ChargesFrame", slot.gameObject, true)).gameObject;
			if (i > 0)
			{
				// The slot's EventTrigger: the tooltip while the mouse is over it, a click casts its ability.
				PointerEvents pointer = slot.gameObject.AddComponent<PointerEvents>();
				// This copies i on each pass. The for loop's i is one variable shared by all
				// passes, so lambdas that captured it would all see its final value, 16. Slot1
				// casts ability 0 and Slot15 casts ability 14.
				int index = i - 1;
				pointer.Enter = () => slot.OnPointerEnter(null);
				pointer.Exit = () => slot.OnPointerExit(null);
				pointer.Click = () => abilities.CastSpell(index);
			}
		}

		UITooltip tooltip = BootScenes.Make<UITooltip>();
		tooltip.TooltipRoot = BootScenes.Ui("Tooltip", canvas, false);
		tooltip.TooltipDescription = BootScenes.Ui("Description", tooltip.TooltipRoot, true);
		tooltip.TooltipDescription.AddComponent<TextMeshProUGUI>();
		tooltip.UseButton = BootScenes.Ui("Use", tooltip.TooltipRoot, false);
		tooltip.EquipButton = BootScenes.Ui("Equip", tooltip.TooltipRoot, false);
		tooltip.UnEquipButton = BootScenes.Ui("UnEquip", tooltip.TooltipRoot, false);
		tooltip.DropButton = BootScenes.Ui("Drop", tooltip.TooltipRoot, false);
		tooltip.CloseButton = BootScenes.Ui("Close", tooltip.TooltipRoot, false);
		tooltip.MemorizeButton = BootScenes.Ui("Memorize", tooltip.TooltipRoot, false);
		tooltip.CraftButton = BootScenes.Ui("Craft", tooltip.TooltipRoot, false);
	}

	// A bar the portrait sizes (its frame's width is the maximum, at the script's default base and multiplier): the full bar (out) stretched over the frame, the filled part (inner) growing from the left.
	static GameObject Bar(string name, GameObject parent, out GameObject inner)
	{
		// The frame is named by name, holds "Mask", and under that Inner then Out. UGUI draws
		// later siblings over earlier ones, so Out is drawn over Inner.
		GameObject mask = Stretched(BootScenes.Ui("Mask", BootScenes.Ui(name, parent, true), true));
		inner = Left(BootScenes.Ui("Inner", mask, true));
		return Stretched(BootScenes.Ui("Out", mask, true));
	}

	static GameObject Stretched(GameObject ui)
	{
		RectTransform rect = ui.GetComponent<RectTransform>();
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		// With anchors at the parent's corners, a zero sizeDelta makes the rect fill its parent
		// exactly.
		rect.sizeDelta = Vector2.zero;
		ui.AddComponent<Image>();
		return ui;
	}

	static GameObject Left(GameObject ui)
	{
		RectTransform rect = ui.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0f, 0f);
		rect.anchorMax = new Vector2(0f, 1f);
		// The rect is anchored to the left edge at full height with its pivot there, so a width
		// set on it grows to the right.
		rect.pivot = new Vector2(0f, 0.5f);
		ui.AddComponent<Image>();
		return ui;
	}

	// An arena map: a 16 x 5 floor, the hero's start (walking in to the centre), a gate on each side where gladiators enter, and waypoints they roam between.
	static void BuildArena()
	{
		// This is the single pair AddAssets adds: FactionA is the heroes and FactionB is the
		// gladiators.
		FactionRelationshipData.EnemyPairData factions = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.Enemies[0];

		ZoneManager zone = BootScenes.Make<ZoneManager>();
		zone.CreaturesRoot = Point("Creatures", zone.gameObject, 0f, 0f);
		zone.TerrainRoot = Point("Terrain", zone.gameObject, 0f, 0f);
		zone.EnviromentRoot = Point("Enviroment", zone.gameObject, 0f, 0f);
		zone.GroundItemsRoot = Point("GroundItems", zone.gameObject, 0f, 0f);
		zone.TriggersRoot = Point("Triggers", zone.gameObject, 0f, 0f);
		zone.OtherInstances = Point("OtherInstances", zone.gameObject, 0f, 0f);
		// The corners span x -8 to 8 and y 1.5 to -3.5, which is the 16 x 5 floor.
		zone.ArenaBounds_TopLeftCorner = Point("TopLeft", zone.gameObject, -8f, 1.5f);
		zone.ArenaBounds_TopRightCorner = Point("TopRight", zone.gameObject, 8f, 1.5f);
		zone.ArenaBounds_BottomLeftCorner = Point("BottomLeft", zone.gameObject, -8f, -3.5f);
		zone.ArenaBounds_BottomRightCorner = Point("BottomRight", zone.gameObject, 8f, -3.5f);
		zone.Waypoints = Point("Waypoints", zone.gameObject, 0f, 0f);
		foreach (Vector2 waypoint in new[] { new Vector2(-5f, 0.5f), new Vector2(5f, 0.5f), new Vector2(-5f, -2.5f), new Vector2(5f, -2.5f), new Vector2(-2f, -1f), new Vector2(2f, -1f) })
		{
			Point("Waypoint", zone.Waypoints, waypoint.x, waypoint.y);
		}
		// Where a formation wave marches to, each point 4 or more from another (a group's next march), lines kept clear of the walls.
		zone.GroupWaypoints = Waypoints("GroupWaypoints", zone, -4f, 0f, 4f, 0f, -4f, -2f, 4f, -2f, 0f, -1f);
		zone.LineFormationWaypoints = Waypoints("LineFormationWaypoints", zone, -4.5f, -1f, 0f, -1f, 4.5f, -1f);
		zone.CrowdThrowItemsToArenaFrom = new[] { Point("CrowdLeft", zone.gameObject, -7f, 1f), Point("CrowdRight", zone.gameObject, 7f, 1f) };
		BootScenes.Make<PathfindingEngine>();

		WorldStartLocationTrigger start = Trigger<WorldStartLocationTrigger>(zone, -3f, -1f);
		// The hero starts at x -3 and walks to (0, -1), the point the camera first looks at.
		start.MoveToLocation = Point("MoveTo", start.gameObject, 0f, -1f).AddComponent<DummyLocationTrigger>();

		GladiatorWaveManagerTrigger waves = Trigger<GladiatorWaveManagerTrigger>(zone, 0f, 0f);
		waves.FactionRef = factions.FactionB;
		waves.AlliesFaction = factions.FactionA;
		// The gates sit at x 9 and -9, one unit outside the arena's bounds at ±8. A gladiator
		// walks 3 units in, to x 6 or -6, all on the hero's line at y -1.
		waves.WaveEntrances = new[] { Gate(waves, 9f, 6f), Gate(waves, -9f, -6f) };
		// This is set once the wave manager exists.
		start.WaveManagerRef = waves;

		// Both end triggers share the one start trigger and the one wave manager.
		foreach (GameCompletedTrigger completed in new GameCompletedTrigger[] { Trigger<GameOverWhenPlayerDiesTrigger>(zone, 0f, 0f), Trigger<VictoryWhenAllWavesClearTrigger>(zone, 0f, 0f) })
		{
			completed.StartLocationTrigger = start;
			completed.WaveManagerRef = waves;
		}
		Surroundings();
		Traps(zone, factions.FactionB);
	}

	// What the map holds around the battle: the camera's values and bounds, the arena's own music, and the rain (off until a raining match starts it; its storm plays the AudioManager's thunder sources and flashes the lightning).
	static void Surroundings()
	{
		// The camera may show x -11 to 11, wider than the arena's ±8, so the gates at ±9 lie
		// within what it can show.
		CameraSetup(4f, new Vector2(0f, -1f), new Vector2(-11f, 4.5f), new Vector2(11f, -5f));
		BootScenes.Make<ArenaSpecificAudio>().BackgroundMusic = new[] { new AudioClip { name = "ArenaMusic" } };

		RainEffect rain = BootScenes.Make<RainEffect>();
		rain.RainRoot = BootScenes.Ui("Rain", rain.gameObject, false);
		rain.RainAudio = BootScenes.Ui("RainAudio", rain.RainRoot, true);
		rain.RainAudio.AddComponent<AudioSource>().clip = new AudioClip { name = "Rain" };
		rain.LightningBolt = BootScenes.Ui("LightningBolt", rain.gameObject, false);
		rain.MinThunderStormVolume = 0.3f;
		rain.MaxThunderStormVolume = 1f;
	}

	// A scene's camera values: its zoom, the point it first looks at, and the corners of what it may show (it stops at them).
	internal static void CameraSetup(float size, Vector2 lookAt, Vector2 topLeft, Vector2 bottomRight)
	{
		WorldCameraSceneSetup setup = BootScenes.Make<WorldCameraSceneSetup>();
		setup.OrthographicSize = size;
		setup.DefaultDistance = -10f;
		setup.DefaultTargetPositionToLookAt = lookAt;
		setup.TopLeftBounds = Point("TopLeftBounds", setup.gameObject, topLeft.x, topLeft.y);
		setup.BottomRightBounds = Point("BottomRightBounds", setup.gameObject, bottomRight.x, bottomRight.y);
	}

	// The traps: one child per match that the ZoneManager turns on for the match played. The fourth match holds one of each kind, off the hero's way in:
	// a spike pole to his right, a ground spear up and burning ground down to his left, a hole down to his right, and a caged animal (of the gladiators' side) by the top wall.
	static void Traps(ZoneManager zone, FactionData gladiators)
	{
		// The list is cleared in place, not replaced, because Creature hands this same list object
		// to every prefab's "Position Collider". Emptying it drops the triggers of the map loaded
		// before.
		TrapTriggers.Clear();
		zone.Traps = Point("Traps", zone.gameObject, 0f, 0f);
		for (int i = 1; i <= MatchesPerChapter; i++)
		{
			Point("Match" + i, zone.Traps, 0f, 0f);
		}
		// Child 3 is "Match4", because the loop above adds Match1 to Match12 in order to a fresh
		// root. MatchesPerChapter must stay at 4 or more.
		GameObject match = zone.Traps.transform.GetChild(3).gameObject;

		Trap<TrapSpikePole>(match, 2.5f, -1f, 0.6f).DamagePerImpact = 15f;

		TrapGroundSpear spear = Trap<TrapGroundSpear>(match, -2f, 0.5f, 1f);
		spear.DamagePerImpact = 20f;
		spear.SpearStayInAttackPositionTime = 1f;
		spear.UVNoAttack = new Vector2(0f, 0.5f);
		spear.SpearAttackSpeed = 4f;
		spear.TriggerFx = Sounds();
		spear.SpearMesh = Point("Spears", spear.gameObject, -2f, 0.5f).AddComponent<DefaultMeshRenderer>();
		spear.SpearMesh.gameObject.AddComponent<MeshRenderer>();
		spear.SpearMesh.DefaultMaterial = new Material(new Shader("Unlit/Texture"));

		TrapBurningGround fire = Trap<TrapBurningGround>(match, -2f, -2.5f, 1.2f);
		// A tick large enough to pass a gladiator's flat damage reduction (1-2 of his 20 health), as often as keeps the hero's loss at 20 a second.
		fire.HealthPercentAsDamagePerTick = 15f;
		fire.TickUpdate = 1.5f;
		fire.HumanFallIntoHole = Sounds();

		Trap<TrapHole>(match, 2.5f, -2.5f, 1f).HumanFallIntoHole = Sounds();

		TrapCagedAnimal cage = Trap<TrapCagedAnimal>(match, 0f, 0.8f, 1.2f);
		cage.AnimalCaged = ScriptableObject.CreateInstance<GladiatorTemplateData>();
		cage.AnimalCaged.name = cage.AnimalCaged.DisplayName = "Lion";
		cage.AnimalCaged.StartingAttributes = new CreatureAttributes { Health = 30, MaxHealth = 30, MinDamage = 2, MaxDamage = 4 };
		cage.AnimalCaged.AIBehaviour = new AIGladiatorBehaviourSettings();
		// This is the same path AddAssets registers the gladiator prefab under, so it relies on
		// "Game" having been built first.
		cage.AnimalCaged.AvatarTemplate = Resources.Load<GameObject>("Prefabs/Gladiator").GetComponent<AvatarData>();
		cage.AnimalCaged.Tactics = new GladiatorTemplateData.StartingAbilityData[0];
		cage.AnimalCaged.GeneratedTexture = new Texture2D(8, 8);
		cage.SpawnPosition = Point("Spawn", cage.gameObject, 0f, 1.4f);
		cage.ExitPosition = Point("Exit", cage.gameObject, 0f, 0f);
		cage.Door = Point("Door", cage.gameObject, 0f, 1.4f);
		cage.DoorUVEnd = 1f;
		cage.ForwardDirectionForAnimal = CreatureForwardDirectionId.Left;
		cage.FactionRef = gladiators;
	}

	// A trap: its script on a square trigger of the given side.
	static T Trap<T>(GameObject match, float x, float y, float side) where T : MonoBehaviour
	{
		GameObject trap = Point(typeof(T).Name, match, x, y);
		BoxCollider2D box = trap.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(side, side);
		TrapTriggers.Add(box);
		return trap.AddComponent<T>();
	}

	// A root of waypoints at the x, y pairs given.
	static GameObject Waypoints(string name, ZoneManager zone, params float[] xy)
	{
		GameObject root = Point(name, zone.gameObject, 0f, 0f);
		// xy holds x, y pairs. An odd count reads past the end on the last pass and throws
		// IndexOutOfRangeException.
		for (int i = 0; i < xy.Length; i += 2)
		{
			Point("Waypoint", root, xy[i], xy[i + 1]);
		}
		return root;
	}

	static T Trigger<T>(ZoneManager zone, float x, float y) where T : BaseTrigger
	{
		return Point(typeof(T).Name, zone.TriggersRoot, x, y).AddComponent<T>();
	}

	// A gate on the arena's edge at x, with the point inside the arena that a gladiator walks to when he comes in.
	static GladiatorWaveEntranceTrigger Gate(GladiatorWaveManagerTrigger waves, float x, float insideX)
	{
		GladiatorWaveEntranceTrigger gate = Point("Entrance", waves.gameObject, x, -1f).AddComponent<GladiatorWaveEntranceTrigger>();
		gate.Gate = Point("Gate", gate.gameObject, x, -1f);
		gate.PointToWalkToEnterArena = Point("Inside", gate.gameObject, insideX, -1f);
		return gate;
	}

	static GameObject Point(string name, GameObject parent, float x, float y)
	{
		GameObject point = new GameObject(name);
		point.transform.SetParent(parent.transform);
		// The x and y given are world coordinates, not offsets from the parent, because the
		// position is set after parenting. z copies y, so a point lower on the floor, such as
		// (2.5, -2.5) with z -2.5, lies further toward negative z than (0, 0.8) with z 0.8.
		point.transform.position = new Vector3(x, y, y);
		return point;
	}

	// The assets: the factions (the hero's and the gladiators', enemies), the hero prefab and the gladiator templates, sharing one skeleton.
	static void AddAssets(PrefabDatabase database)
	{
		FactionData heroes = ScriptableObject.CreateInstance<FactionData>();
		FactionData gladiators = ScriptableObject.CreateInstance<FactionData>();
		database.FactionsData = new FactionRelationshipData();
		database.FactionsData.Enemies.Add(new FactionRelationshipData.EnemyPairData { FactionA = heroes, FactionB = gladiators });

		SkeletonDataAsset skeleton = ScriptableObject.CreateInstance<SkeletonDataAsset>();
		skeleton.atlasAssets = new[] { ScriptableObject.CreateInstance<AtlasAsset>() };
		Spine.SkeletonData data = skeleton.GetSkeletonData(false);
		data.Skins.Add(new Spine.Skin("default"));
		Clothes.Rig(skeleton);
		foreach (var clip in Clips)
		{
			// The skeleton gets the same clips, by name and length, as the AnimationData each
			// creature copies from Clips.
			data.Animations.Add(new Spine.Animation(clip.Name, clip.Length));
		}
		Material material = new Material(new Shader("Spine/Skeleton"));

		GameObject healthbar = new GameObject("Healthbar");
		HealthbarClientObject bar = healthbar.AddComponent<HealthbarClientObject>();
		bar.RootHealthBar = Point("Root", healthbar, 0f, 0f);
		bar.Inner = Point("Inner", bar.RootHealthBar, 0f, 0f);
		Asset("Prefabs/Healthbar", healthbar);

		GameObject overhead = new GameObject("OverheadText");
		overhead.AddComponent<OverheadTextClientObject>().TextRef = overhead.AddComponent<TextMeshPro>();
		overhead.AddComponent<UIAlphaFader>();
		Asset("Prefabs/OverheadText", overhead);

		GameObject hero = Creature("Hero", heroes, skeleton, material, healthbar, overhead);
		// The hero follows the same path scheme as Registered, "Prefabs/" plus his id, with the
		// same id on the avatar and on its database entry.
		string heroPath = "Prefabs/" + HeroId;
		hero.GetComponent<AvatarData>().UniqueAssetId = new AssetId(HeroId);
		database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = heroPath, UniqueAssetId = new AssetId(HeroId), PrefabName = hero.name });
		Asset(heroPath, hero);

		// The pet: one creature of the hero's side for every animal; the bought animal's template (the pet shop's) gives its stats, skin and strategy.
		Registered(database, PetId, Creature("Pet", heroes, skeleton, material, healthbar, overhead));

		// Every gladiator is a level 1 one; those who lead a boss wave are bosses.
		AvatarData gladiator = Asset("Prefabs/Gladiator", Creature("Gladiator", null, skeleton, material, healthbar, overhead)).GetComponent<AvatarData>();
		AvatarData decapitable = Asset("Prefabs/DecapitableGladiator", Creature("DecapitableGladiator", null, skeleton, material, healthbar, overhead)).GetComponent<AvatarData>();
		decapitable.CanBeDecapitated = true;
		System.Collections.Generic.List<string> bosses = new System.Collections.Generic.List<string>();
		foreach (ArenaBattleGenerator.BattleChapter chapter in SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.Chapters)
		{
			foreach (ArenaBattleGenerator.MatchGenerationData match in chapter.Matches)
			{
				foreach (ArenaBattleGenerator.MatchGenerationData.WaveData wave in match.Waves)
				{
					if (wave.IsBossWave)
					{
						// The first gladiator of a boss wave is taken as its boss, and a boss wave
						// with no gladiators throws here. A boss met in several waves is listed
						// again. IndexOf later finds his first place, so each distinct boss gets
						// one stable index.
						bosses.Add(wave.GladiatorsToAppearThisWave[0].GladiatorTemplateId);
					}
				}
			}
		}
		foreach (string path in SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.GetAllSkins())
		{
			GladiatorTemplateData template = ScriptableObject.CreateInstance<GladiatorTemplateData>();
			// This takes the last part of the path, so "a/b/Name" gives "Name". A path without '/'
			// is kept whole, since LastIndexOf returns -1 and the substring starts at 0.
			template.name = path.Substring(path.LastIndexOf('/') + 1);
			template.DisplayName = template.name;
			template.StartingAttributes = new CreatureAttributes { Health = 20, MaxHealth = 20, MinDamage = 1, MaxDamage = 2 };
			// A skin is a boss only if its path equals a boss wave's GladiatorTemplateId exactly.
			template.StartingAttributes.CreatureTypeId = bosses.Contains(path) ? CreatureType.Boss : CreatureType.Human;
			template.AIBehaviour = new AIGladiatorBehaviourSettings();
			template.AvatarTemplate = gladiator;
			template.Tactics = new GladiatorTemplateData.StartingAbilityData[0];
			template.GeneratedTexture = new Texture2D(8, 8);
			// Tactics are assigned before BossReinforcements. That call appends its passive after
			// them and replaces the health of 20 set above.
			GladiatorTactics.Assign(template, path, decapitable);
			if (bosses.Contains(path))
			{
				BossReinforcements(database, template, path, bosses.IndexOf(path));
			}
			// The template is registered under "Gladiators/" plus the same path the generator
			// names.
			EngineHost.RegisterResource("Gladiators/" + path, template);
		}
	}

	// A boss's tactics gain the passive that releases his battle's manual waves (his reinforcements) as he loses health, one
	// wave a hit: his health of 40 a wave and one more keeps each share between two waves above the hero's strongest strike, so all come before he falls.
	static void BossReinforcements(PrefabDatabase database, GladiatorTemplateData template, string boss, int index)
	{
		int waves = 0;
		foreach (ArenaBattleGenerator.BattleChapter chapter in SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.Chapters)
		{
			foreach (ArenaBattleGenerator.MatchGenerationData match in chapter.Matches)
			{
				foreach (ArenaBattleGenerator.MatchGenerationData.WaveData wave in match.Waves)
				{
					if (wave.IsBossWave && wave.GladiatorsToAppearThisWave[0].GladiatorTemplateId == boss)
					{
						// A boss who leads several boss waves takes the count of the last one met.
						// A boss with no manual waves keeps 0 and ends with 40 health.
						waves = wave.ManualWaves.Count;
					}
				}
			}
		}
		// For example, 3 manual waves give 40 * (3 + 1) = 160 health: a share of 40 for each wave
		// and one more.
		template.StartingAttributes.Health = template.StartingAttributes.MaxHealth = 40 * (waves + 1);
		// The array grows by one so the passive goes last and leaves earlier tactics in place.
		System.Array.Resize(ref template.Tactics, template.Tactics.Length + 1);
		// Each boss gets his own ability id, ReleaseManualWaveId plus his index in the boss list,
		// built for the wave count found above.
		template.Tactics[template.Tactics.Length - 1] = new GladiatorTemplateData.StartingAbilityData { AbilityRef = AbilityPrefabs.ReleaseManualWave(database, AbilityPrefabs.ReleaseManualWaveId + index, waves) };
	}

	// A prefab that the PrefabDatabase lists under its id.
	static void Registered(PrefabDatabase database, long id, GameObject prefab)
	{
		prefab.GetComponent<WorldObjectData>().UniqueAssetId = new AssetId(id);
		database.Prefabs.Add(new PrefabDatabase.WorldPrefabData { AssetPath = "Prefabs/" + id, UniqueAssetId = new AssetId(id), PrefabName = prefab.name });
		Asset("Prefabs/" + id, prefab);
	}

	// A creature prefab: body with its data, client objects and a skeleton under the visuals root.
	static GameObject Creature(string name, FactionData faction, SkeletonDataAsset skeleton, Material material, GameObject healthbar, GameObject overhead)
	{
		GameObject root = new GameObject(name);
		// The root stays inactive while its components are added and filled, so their Awake waits
		// until the object is configured. Asset turns it on after registration.
		root.SetActive(false);
		root.AddComponent<Rigidbody2D>();
		AvatarData data = root.AddComponent<AvatarData>();
		data.FactionReference = faction;
		// There is one entry per clip, in Clips order.
		data.Animations = new CreatureData.AnimationData[Clips.Length];
		for (int i = 0; i < Clips.Length; i++)
		{
			data.Animations[i] = new CreatureData.AnimationData { Name = Clips[i].Name, LengthInSeconds = Clips[i].Length, TriggerPointPercent = Clips[i].Trigger };
		}
		// One collider serves as both hitboxes, so the size set below through HitboxForVertical is
		// the size of both.
		data.HitboxForHorizontalAndHeight = data.HitboxForVertical = root.AddComponent<BoxCollider2D>();
		data.HitboxForVertical.size = new Vector2(0.6f, 0.4f);
		GameObject feet = Point("Position Collider", root, 0f, 0f);
		// Traps are checked against this 0.3 x 0.2 box, which carries the TriggerContacts. It is
		// half the width and half the height of the 0.6 x 0.4 hitbox.
		feet.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.2f);
		feet.AddComponent<TriggerContacts>().Triggers = TrapTriggers;
		root.AddComponent<Avatar>();

		GameObject visuals = Point("Visuals", root, 0f, 0f);
		GameObject body = Point("Skeleton", visuals, 0f, 0f);
		SkeletonAnimation animation = body.AddComponent<SkeletonAnimation>();
		animation.skeletonDataAsset = skeleton;
		body.AddComponent<MeshRenderer>().sharedMaterial = material;

		CreatureClientObject client = root.AddComponent<CreatureClientObject>();
		client.VisualsRoot = visuals;
		client.HealthbarPositionRef = Point("HealthbarPosition", root, 0f, 1.2f);
		client.HealthbarPrefab = healthbar;
		client.OverheadTextPrefab = overhead;
		root.AddComponent<CreatureAnimationClientObject>().SkeletonAnimationRef = animation;
		root.AddComponent<AvatarClothesSystem>().SkeletonRendererRef = animation;
		return root;
	}

	// A prefab: out of the scene and the frame loop, then live as assets are.
	static GameObject Asset(string path, GameObject prefab)
	{
		prefab.SetActive(false);
		EngineHost.RegisterResource(path, prefab);
		prefab.SetActive(true);
		return prefab;
	}

	// What the crowd throws: one bag holding a body (falling with a collider) per kind, gold bag, apple, cabbage.
	static GameObject ThrownItem()
	{
		GameObject thrown = new GameObject("ThrownItem");
		GoldBagLoot loot = thrown.AddComponent<GoldBagLoot>();
		loot.Items = new GameObject[3];
		for (int i = 0; i < loot.Items.Length; i++)
		{
			// The items are named after the ArenaItemToThrowId values 0 to 2. The array's length
			// of 3 sets how many kinds are read.
			loot.Items[i] = Point(((ArenaItemToThrowId)i).ToString(), thrown, 0f, 0f);
			loot.Items[i].AddComponent<Rigidbody2D>();
			loot.Items[i].AddComponent<BoxCollider2D>();
		}
		loot.FloorCollider = Point("Floor", thrown, 0f, 0f);
		loot.FloorCollider.AddComponent<BoxCollider2D>();
		loot.PickupDistance = 0.5f;
		loot.PickupSfx = Sounds();
		return Asset("Prefabs/ThrownItem", thrown);
	}

	static GameObject TextEffect(string name)
	{
		GameObject effect = new GameObject(name);
		TextVisualEffectClientObject text = effect.AddComponent<TextVisualEffectClientObject>();
		text.RootAnimation = Point("Root", effect, 0f, 0f);
		text.TextMeshRef = text.RootAnimation.AddComponent<TextMeshPro>();
		text.AlphaObjects = new[] { text.RootAnimation };
		text.ScaleCurveOverTime = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		text.AlphaCurveOverTime = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
		text.LengthInSeconds = 0.8f;
		return Asset(EffectPath + name + ".prefab", effect);
	}

	static GameObject Effect(string name)
	{
		GameObject effect = new GameObject(name);
		VisualEffectClientObject visual = effect.AddComponent<VisualEffectClientObject>();
		visual.PrefabPath = EffectPath + name + ".prefab";
		visual.Textures = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
		return Asset(visual.PrefabPath, effect);
	}

	// A camera shake that rumbles for as long as its timer runs.
	static GameObject Shake(string name)
	{
		GameObject effect = new GameObject(name);
		effect.AddComponent<AudioSource>().clip = new AudioClip();
		effect.AddComponent<ShakeEffectLoopClientObject>().PrefabPath = EffectPath + name + ".prefab";
		return Asset(EffectPath + name + ".prefab", effect);
	}

	// The effects the ability scripts and deaths play: camera shakes, the rolling head and the dropped gear of a decapitable gladiator, sprite flashes, the ground aura.
	static GameObject[] AbilityEffects()
	{
		GameObject shake = new GameObject("DefaultShakeEffect");
		shake.AddComponent<ShakeEffectClientObject>().PrefabPath = EffectPath + shake.name + ".prefab";
		GameObject single = new GameObject("OneOffSingleShakeEffect");
		single.AddComponent<SingleShakeClientObject>().PrefabPath = EffectPath + single.name + ".prefab";
		GameObject aura = new GameObject("GroundAura");
		aura.AddComponent<UIAlphaFader>();
		aura.AddComponent<GroundAuraEffect>().PrefabPath = EffectPath + aura.name + ".prefab";
		return new[]
		{
			Asset(EffectPath + shake.name + ".prefab", shake), Asset(EffectPath + single.name + ".prefab", single), Asset(EffectPath + aura.name + ".prefab", aura), HeadRoll(), Dismember(),
			Effect("ShieldBashEffect"), Effect("ShieldSplash1"), Effect("Healing"), Effect("DivineShield"), Effect("LightingStrikeEffect"), Effect("ShieldBlockImpactFx")
		};
	}

	// The head that rolls off: child 0 the head (a body with a collider and a quad showing the gladiator's atlas), child 1 the floor it lands on.
	static GameObject HeadRoll()
	{
		GameObject effect = new GameObject("DecapitateHeadRoll");
		HeadRollEffect roll = effect.AddComponent<HeadRollEffect>();
		roll.PrefabPath = EffectPath + effect.name + ".prefab";
		roll.Roothead = Point("Head", effect, 0f, 1f);
		roll.Roothead.AddComponent<Rigidbody>();
		roll.Roothead.AddComponent<MeshCollider>();
		roll.MeshRegions = new[] { new HeadRollEffect.MeshRegionData { MeshFilterMesh = Quad(roll.Roothead), Name = "head", QuadUVEnd = Vector2.one } };
		roll.SlotsToHide = new[] { "head" };
		roll.FloorCollider = Point("Floor", effect, 0f, 0f);
		roll.FloorCollider.AddComponent<MeshCollider>();
		roll.AnimationLength = 1f;
		roll.Force = new Vector3(150f, 250f, 0f);
		roll.DefaultAngular = 0.5f;
		return Asset(roll.PrefabPath, effect);
	}

	// The gear a dying decapitable gladiator drops: groups head and helmet, shield, weapons, helmet alone, each a falling body whose child 0 lists the slots it hides.
	static GameObject Dismember()
	{
		GameObject effect = new GameObject("BodyDismemberEffect");
		BodyPartDismemberEffect dismember = effect.AddComponent<BodyPartDismemberEffect>();
		dismember.PrefabPath = EffectPath + effect.name + ".prefab";
		dismember.MeshRegions = new HeadRollEffect.MeshRegionData[0];
		dismember.Groups = new GameObject[4];
		string[][] slots = { new[] { "head", "helmet" }, new[] { "shield" }, new[] { "weapon" }, new[] { "helmet" } };
		string[] names = { "HelmetAndHead", "Shield", "Weapons", "HelmetOnly" };
		for (int i = 0; i < names.Length; i++)
		{
			dismember.Groups[i] = Point(names[i], effect, 0f, 0.5f);
			dismember.Groups[i].AddComponent<Rigidbody2D>();
			dismember.Groups[i].AddComponent<BoxCollider2D>();
			GameObject parts = Point("Parts", dismember.Groups[i], 0f, 0f);
			foreach (string slot in slots[i])
			{
				Point(slot, parts, 0f, 0f);
			}
		}
		dismember.FloorCollider = Point("Floor", effect, 0f, 0f);
		dismember.FloorCollider.AddComponent<BoxCollider2D>();
		dismember.Force = new Vector3(100f, 200f, 0f);
		dismember.DefaultAngular = 0.5f;
		return Asset(dismember.PrefabPath, effect);
	}

	static MeshFilter Quad(GameObject parent)
	{
		GameObject quad = Point("Quad", parent, 0f, 0f);
		quad.AddComponent<MeshRenderer>();
		quad.AddComponent<DefaultMeshRenderer>().DefaultMaterial = new Material(new Shader("Unlit/Texture"));
		return quad.AddComponent<MeshFilter>();
	}

	static Text Label(string name, GameObject parent)
	{
		return BootScenes.Ui(name, parent, true).AddComponent<Text>();
	}

	static AudioClip[] Sounds()
	{
		return new[] { new AudioClip() };
	}
}
