// The ability prefabs of the PrefabDatabase: skills the trainer teaches and the gods' ultimates. Each is the ability's data, its script's data and the script (with the DataRef the editor set), and the Ability that runs them.
using AlsaRa.Server;
using AlsaRa.Server.Scripts;
using UnityEngine;

public static class AbilityPrefabs
{
	public const long KickId = 131763423319484400L;
	public const long CriticalStrikeId = 131763423319484401L;
	public const long DecapitationId = 131763423319484402L;
	public const long MoraleId = 131763423319484403L;
	// The hero's skills and passives that the trainer teaches besides the four above.
	public const long BlockId = 131763423319484404L;
	public const long RollDodgeId = 131763423319484405L;
	public const long PassiveRunId = 131763423319484406L;
	public const long ShieldPushbackId = 131763423319484407L;
	public const long PowerJumbAttackId = 131763423319484408L;
	public const long BackstabStrikeId = 131763423319484409L;
	public const long AthleticsId = 131763423319484410L;
	public const long FasterAttackSpeedId = 131763423319484411L;
	// The gladiators' tactics; the level-up blast keeps the id that Creature.CastLevelUpPower loads.
	public const long ShieldBashId = 131763423319484412L;
	public const long SprintStrikeId = 131763423319484413L;
	public const long FrenzyStrikeId = 131763423319484414L;
	public const long StrikeOfFearId = 131763423319484415L;
	public const long BlindingRayId = 131763423319484416L;
	public const long BattleCryId = 131763423319484417L;
	public const long RageId = 131763423319484418L;
	public const long LightingStormId = 131763423319484419L;
	public const long LightingStrikeId = 131763423319484420L;
	public const long HealingId = 131763423319484421L;
	public const long MassHealId = 131763423319484422L;
	public const long DivineShieldId = 131763423319484423L;
	public const long CheatDeathId = 131763423319484424L;
	public const long ThickSkinId = 131763423319484425L;
	public const long DamageReductionId = 131763423319484426L;
	public const long ImmunitiesId = 131763423319484427L;
	public const long IncreaseMaxHealthId = 131763423319484428L;
	public const long AmplifyDamageId = 131763423319484429L;
	public const long AuraBonusId = 131763423319484430L;
	public const long PassiveModifiersId = 131763423319484431L;
	public const long KickPassiveId = 131763423319484432L;
	public const long KnockbackAttackId = 131763423319484433L;
	public const long PushbackAttackId = 131763423319484434L;
	public const long LevelUpId = 131980849885835821L;
	// A boss's reinforcements, one prefab per boss from this id on.
	public const long ReleaseManualWaveId = 131763423319484440L;

	/// <summary>
	/// Builds every ability prefab into the given database in a fixed order: the four trainer
	/// skills and the three god ultimates, then AddHeroSkills, then AddTactics. Each builder goes
	/// through BootScenes.Prefab, which appends a new PrefabDatabase entry and registers a resource
	/// per call, so Add should run once per database.
	/// </summary>
	public static void Add(PrefabDatabase database)
	{
		// Kick is built before the other helpers run because AddTactics needs its GameObject for
		// KickPassiveScript. The three-element arrays hold one value per level, matching the
		// MaxLevelToUpgrade of 3 that Skill sets.
		KickScriptData kick = Skill<KickScriptData, KickScript>(database, KickId, HotkeyId.SecondaryActionButton, 8f, 2);
		kick.TimeToStayOnGround = 0.5f;
		kick.TimeToStunAfterGetUp = new[] { 1f, 1.5f, 2f };
		kick.KickRange = 1.5f;
		kick.KickVerticalRange = 0.3f;
		kick.HealthAsDamagePercent = new[] { 5f, 7.5f, 10f };

		DecapitationScriptData decapitation = Skill<DecapitationScriptData, DecapitationScript>(database, DecapitationId, HotkeyId.ThirdActionButton, 10f, 3);
		// Setting IsInstant by hand on a Skill result gives the same AbilityData as the Instant
		// helper would.
		decapitation.GetComponent<AbilityData>().IsInstant = true;
		decapitation.DamageFactor = new[] { 25, 50, 75 };
		decapitation.AttackAnimation = "attack2";

		// HotkeyId.Count is what this file passes for every ability that has no key of its own.
		// The zero cooldown and zero energy match the passive cast method set on the next line.
		CriticalStrikeScriptData critical = Skill<CriticalStrikeScriptData, CriticalStrikePassiveScript>(database, CriticalStrikeId, HotkeyId.Count, 0f, 0);
		critical.GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;
		critical.MinAttacksToTrigger = 3;
		critical.TotalAttacks = 5;
		critical.DamageFactor = new[] { 50, 75, 100 };
		// Block piercing only comes at the third level, the last entry of the array.
		critical.PiercesBlock = new[] { false, false, true };

		// Only the passive flag is set, so MoraleScriptData keeps its component defaults.
		Skill<MoraleScriptData, MoraleScript>(database, MoraleId, HotkeyId.Count, 0f, 0).GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;

		// The ultimates of Jupiter, Mars and Juno (the temple's order) last up to ten seconds at full crowd favour.
		Ability<EarthquakeScriptData, EarthquakeScript>(database, VillageScene.GodUltimateIds[0], HotkeyId.FifthActionButton).StunLength = 10f;
		// The three ultimates are built through Ability alone. Their Cooldown, EnergySlotCost,
		// MaxLevelToUpgrade and UnlockCost therefore keep the AbilityData defaults, unlike the
		// trainer's skills.
		Ability<MomentOfMadnessScriptData, MomentOfMadnessScript>(database, VillageScene.GodUltimateIds[1], HotkeyId.FifthActionButton).TimeLength = 10f;
		DivinePowerHeraScriptData hera = Ability<DivinePowerHeraScriptData, DivinePowerHeraScript>(database, VillageScene.GodUltimateIds[2], HotkeyId.FifthActionButton);
		hera.MovementSpeed = 6f;
		// Set next to the hero skill arrays, these are single values, not per level, because this
		// prefab never passes through Skill.
		hera.AttackSpeed = 0.5f;
		hera.TimeLength = 10f;

		// AddHeroSkills also registers the ShieldBash prefab, as Block's counter-attack. The kick
		// GameObject built above is handed to AddTactics for KickPassiveScript.KickAbilityRef.
		AddHeroSkills(database);
		AddTactics(database, kick.gameObject);
	}

	// The trainer's other skills (H blocks while held, Space rolls, L runs; K while blocking pushes with the shield, I while running jumps) and passives.
	static void AddHeroSkills(PrefabDatabase database)
	{
		// Block goes through Skill, not Instant, because it is channelled. It costs one energy
		// slot and has no cooldown.
		BlockScriptData block = Skill<BlockScriptData, BlockScript>(database, BlockId, HotkeyId.SixthActionButton, 0f, 1);
		AbilityData blocking = block.GetComponent<AbilityData>();
		// This chained assignment sets all five channelling flags to true on the same AbilityData.
		blocking.IsChanneling = blocking.TriggersByHavingButtonDown = blocking.StopChannelingOnKeyUp = blocking.HasSpecialComboButtonWhenChanneling = blocking.CanMoveWhileChanneling = true;
		blocking.MovePenalty = 0.5f;
		// ShieldBash is registered here rather than in AddTactics, so its prefab exists as soon as
		// Block does. Its 6-second cooldown is set even though it has no hotkey. The stun array is
		// then written through the AbilityData's own GameObject.
		block.CounterAttackRef = Instant<ShieldBashScriptData, ShieldBashScript>(database, ShieldBashId, HotkeyId.Count, 6f, 0).GetComponent<AbilityData>();
		block.CounterAttackRef.GetComponent<ShieldBashScriptData>().StunLength = new[] { 1f, 1.5f, 2f };

		RollDodgeScriptData roll = Instant<RollDodgeScriptData, RollDodgeScript>(database, RollDodgeId, HotkeyId.SeventhActionButton, 1f, 2);
		roll.Speed = new[] { 1f, 1.25f, 1.5f };
		roll.Distance = 2.5f;
		roll.RunDistance = 3.5f;

		PassiveRunScriptData run = Instant<PassiveRunScriptData, PassiveRunScript>(database, PassiveRunId, HotkeyId.FourthActionButton, 3f, 1);
		run.TimeLength = new[] { 2f, 3f, 4f };
		// Four keyframes: the curve rises from 0 to 1 by time 0.2, holds 1 until 0.8, and falls
		// back to 0 at 1.
		run.AccelerationDeceleration = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(0.8f, 1f), new Keyframe(1f, 0f));
		run.RunAttackSkiteSpeed = 4f;
		run.RunAttackSkiteDistance = 1f;

		ShieldPushbackScriptData pushback = Instant<ShieldPushbackScriptData, ShieldPushbackScript>(database, ShieldPushbackId, HotkeyId.SecondaryActionButton, 5f, 2);
		// Both the primary and alternative combo fields require an active block. This is what
		// separates this SecondaryActionButton use from Kick's, which is bound to the same button.
		pushback.GetComponent<AbilityData>().TriggersAsCombo = pushback.GetComponent<AbilityData>().AlternativeTriggersAsCombo = ComboHotkeyId.BlockMustBeActive;
		pushback.Radius = 1.5f;
		pushback.OwnerSkiteSpeed = 4f;
		pushback.OwnerSkiteDistance = new[] { 1f, 1.5f, 2f };
		pushback.StunLengthPerLevel = new[] { 1f, 1.5f, 2f };
		pushback.SelfPushDistance = 0.3f;
		pushback.SelfPushSpeed = 3f;
		pushback.RunPushDistance = 1f;
		pushback.RunPushSpeed = 5f;

		PowerJumbAttackScriptData jump = Instant<PowerJumbAttackScriptData, PowerJumbAttackScript>(database, PowerJumbAttackId, HotkeyId.ThirdActionButton, 5f, 2);
		// Same pattern as the shield push, but gated on a running state. It shares
		// ThirdActionButton with Decapitation.
		jump.GetComponent<AbilityData>().TriggersAsCombo = jump.GetComponent<AbilityData>().AlternativeTriggersAsCombo = ComboHotkeyId.RunMustBeActive;
		jump.DamageFactor = new[] { 50, 75, 100 };
		// Block piercing starts at level two, while stun and hurt immunity only comes at level
		// three.
		jump.PiercesBlock = new[] { false, true, true };
		jump.ImmuneToStunAndHurt = new[] { false, false, true };
		jump.AttackAnimation = "attack2";
		jump.BonusDamagePercentIfRunning = 25f;
		jump.OwnerSkiteSpeed = 4f;
		jump.OwnerSkiteDistance = 1.5f;

		// Passive still goes through Skill, so backstab has three levels and an unlock cost of 1
		// skill point.
		BackstabStrikeScriptData backstab = Passive<BackstabStrikeScriptData, BackstabStrikeScript>(database, BackstabStrikeId);
		backstab.ExtraDamagePercent = new[] { 25, 50, 100 };
		// Only the third level adds a stun; the first two are pure extra damage.
		backstab.StunLengthPerLevel = new[] { 0f, 0f, 1f };
		Passive<AthleticsScriptData, AthleticsScript>(database, AthleticsId).EnergySlots = new[] { 1, 2, 3 };
		Passive<FasterAttackSpeedScriptData, FasterAttackSpeedScript>(database, FasterAttackSpeedId).NewAttackSpeed = new[] { 1.1f, 1.2f, 1.3f };
	}

	// What only the gladiators use: strikes and spells their AI casts before an attack or when idle, and passives on from their entrance.
	static void AddTactics(PrefabDatabase database, GameObject kick)
	{
		// Gladiator tactics pass zero energy slots and no hotkey, so only their cooldowns limit
		// how often they are cast.
		SprintStrikeScriptData sprint = Instant<SprintStrikeScriptData, SprintStrikeScript>(database, SprintStrikeId, HotkeyId.Count, 4f, 0);
		sprint.AttackAnimationName = "attack1";
		sprint.AttackAnimationSpeed = 1f;
		sprint.OwnerSkiteSpeed = 6f;
		sprint.OwnerSkiteDistance = 2f;
		sprint.ThrowThemOnGround = true;
		FrenzyStrikeScriptData frenzy = Instant<FrenzyStrikeScriptData, FrenzyStrikeScript>(database, FrenzyStrikeId, HotkeyId.Count, 8f, 0);
		frenzy.Attacks = new[] { 3, 4, 5 };
		frenzy.AttackSpeed = 1.5f;
		// The level-up blast is built here under LevelUpId, with a 10-second cooldown and a
		// knockdown shaped like Kick's: ground time, then a per-level stun.
		LevelUpScriptData blast = Instant<LevelUpScriptData, LevelUpScript>(database, LevelUpId, HotkeyId.Count, 10f, 0);
		blast.TimeToStayOnGround = 1f;
		blast.TimeToStunAfterGetUp = new[] { 1f, 1.5f, 2f };
		blast.Range = 1.5f;

		// Spells cast with the "skill" clip.
		BlindingRayScriptData ray = Skill<BlindingRayScriptData, BlindingRayScript>(database, BlindingRayId, HotkeyId.Count, 12f, 0);
		// Duration is in milliseconds here, so 3000 is three seconds.
		ray.Milliseconds = 3000;
		ray.Range = 3f;
		BattleCryScriptData cry = Skill<BattleCryScriptData, BattleCryScript>(database, BattleCryId, HotkeyId.Count, 15f, 0);
		cry.DamageReductionPercent = 20;
		cry.Milliseconds = 5000;
		// At a 60-second cooldown, this is the slowest of the tactics. Bolts fall every 2 to 4
		// seconds, up to 5 of them, within a 6-unit range.
		LightingStormScriptData storm = Skill<LightingStormScriptData, LightingStormScript>(database, LightingStormId, HotkeyId.Count, 60f, 0);
		storm.LightingIntervalMin = 2f;
		storm.LightingIntervalMax = 4f;
		storm.MaxRange = 6f;
		storm.MaxDamage = 3;
		storm.MaxBolts = 5;
		Skill<LightingStrikeScriptData, LightingStrikeScript>(database, LightingStrikeId, HotkeyId.Count, 8f, 0).Damage = 5;
		HealingScriptData healing = Skill<HealingScriptData, HealingScript>(database, HealingId, HotkeyId.Count, 10f, 0);
		// Each level has both a flat and a percentage amount. At level one, that is 5 flat and 10
		// percent.
		healing.HealingAmount = new[] { 5f, 8f, 12f };
		healing.HealingAmountPercent = new[] { 10f, 15f, 20f };
		Skill<MassHealScriptData, MassHealScript>(database, MassHealId, HotkeyId.Count, 20f, 0).Amount = 5;
		// No fields are set, so DivineShieldScriptData keeps its defaults; the same holds for
		// Rage, CheatDeath, Immunities, KnockbackAttack and PushbackAttack below.
		Skill<DivineShieldScriptData, DivineShieldScript>(database, DivineShieldId, HotkeyId.Count, 20f, 0);
		Skill<ThickSkinScriptData, ThickSkinScript>(database, ThickSkinId, HotkeyId.Count, 15f, 0).TimeLength = new[] { 4f, 6f, 8f };

		StrikeOfFearScriptData fear = Passive<StrikeOfFearScriptData, StrikeOfFearScript>(database, StrikeOfFearId);
		fear.FearTime = 2f;
		fear.MinAttacksToTrigger = 2;
		fear.TotalAttacks = 4;
		Passive<RageScriptData, RageScript>(database, RageId);
		Passive<CheatDeathScriptData, CheatDeathScript>(database, CheatDeathId);
		DamageReductionScriptData reduction = Passive<DamageReductionScriptData, DamageReductionScript>(database, DamageReductionId);
		// Under the smallest strike a gladiator lands (a tenth of a point: 1 point, nine tenths blocked), so every hit still hurts.
		reduction.DamageReductionA = 0.05f;
		reduction.DamageReductionB = 0.08f;
		// The formula is chosen by the enum member as it is named, RandomBetweenAndB, using the
		// two values above.
		reduction.Formula = DamageReductionScriptData.DamageReductionFormulaId.RandomBetweenAndB;
		Passive<ImmunitiesScriptData, ImmunitiesScript>(database, ImmunitiesId);
		Passive<IncreaseMaxHealthScriptData, IncreaseMaxHealthScript>(database, IncreaseMaxHealthId).Amount = 10;
		AmplifyDamageScriptData amplify = Passive<AmplifyDamageScriptData, AmplifyDamageScript>(database, AmplifyDamageId);
		amplify.AmountInPercent = 10;
		// Only physical damage is amplified, by 10 percent.
		amplify.DamageType = new[] { DamageType.Physical };
		AuraBonusScriptData aura = Passive<AuraBonusScriptData, AuraBonusScript>(database, AuraBonusId);
		aura.BonusDamagePercent = 10;
		// An empty GameObject is parented to the aura prefab, so it sits inside that prefab's
		// hierarchy.
		aura.AuraEffectRef = new GameObject("GroundAura");
		aura.AuraEffectRef.transform.SetParent(aura.transform);
		PassiveModifiersScriptData modifiers = Passive<PassiveModifiersScriptData, PassiveModifiersScript>(database, PassiveModifiersId);
		modifiers.PiercesBlock = true;
		modifiers.StunAfterAttack = 0.5f;
		KickPassiveScriptData kicks = Passive<KickPassiveScriptData, KickPassiveScript>(database, KickPassiveId);
		kicks.MaxAttacks = 2;
		kicks.KickRange = 1.5f;
		// The reference is set on the script component, not the data. It points at the Kick
		// prefab's GameObject that Add built first.
		kicks.GetComponent<KickPassiveScript>().KickAbilityRef = kick;
		Passive<KnockbackAttackScriptData, KnockbackAttackScript>(database, KnockbackAttackId);
		Passive<PushbackAttackScriptData, PushbackAttackScript>(database, PushbackAttackId);
	}

	// A skill cast at once, whose script plays its own clip and moves.
	static TData Instant<TData, TScript>(PrefabDatabase database, long id, HotkeyId hotkey, float cooldown, int energySlots) where TData : BaseScriptData where TScript : BaseScript
	{
		// Same as Skill, plus the IsInstant flag.
		TData data = Skill<TData, TScript>(database, id, hotkey, cooldown, energySlots);
		data.GetComponent<AbilityData>().IsInstant = true;
		return data;
	}

	// A skill that is on from the battle's start.
	static TData Passive<TData, TScript>(PrefabDatabase database, long id) where TData : BaseScriptData where TScript : BaseScript
	{
		// Passives get no hotkey, no cooldown and no energy cost, but keep Skill's three levels
		// and unlock cost of 1.
		TData data = Skill<TData, TScript>(database, id, HotkeyId.Count, 0f, 0);
		data.GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;
		return data;
	}

	// The general store's wares: potions drunk with H in battle, paid in dinari, a few charges each. The store sells them in this order.
	public static readonly long[] StoreWareIds = { 131990500000000001L, 131990500000000002L };

	public static void AddStoreWares(PrefabDatabase database)
	{
		// These are indexed by StoreWareIds position, so the array order and these two calls must
		// stay in step.
		Ware(database, StoreWareIds[0], "Healing potion", 25f, 3, 100);
		Ware(database, StoreWareIds[1], "Elixir of life", 60f, 1, 150);
	}

	static void Ware(PrefabDatabase database, long id, string name, float healPercent, int charges, int cost)
	{
		// Built through Ability only, so MaxLevelToUpgrade is not set here, and the UnlockCost
		// below is the ware's price rather than a skill point. The DisplayName derived in Ability
		// is overwritten with the given name.
		HealingScriptData potion = Ability<HealingScriptData, HealingScript>(database, id, HotkeyId.SixthActionButton);
		// Both arrays hold a single entry, and the flat amount is 0, so only the percentage heals:
		// 25 for the healing potion, 60 for the elixir.
		potion.HealingAmount = new[] { 0f };
		potion.HealingAmountPercent = new[] { healPercent };
		AbilityData ware = potion.GetComponent<AbilityData>();
		ware.DisplayName = name;
		ware.BasicDescription = "A draught for the arena.";
		// The charge counts are 3 for the healing potion and 1 for the elixir, as passed in
		// AddStoreWares.
		ware.UsesCharges = true;
		ware.Charges = charges;
		ware.UnlockCost = cost;
	}

	// A passive that calls in a boss's manual waves one by one as his health falls below even steps (two waves: 66 %, 33 %).
	public static AbilityData ReleaseManualWave(PrefabDatabase database, long id, int waves)
	{
		ReleaseManualWaveOnHealthLossScriptData data = Ability<ReleaseManualWaveOnHealthLossScriptData, ReleaseManualWaveOnHealthLossScript>(database, id, HotkeyId.Count);
		// One threshold per wave. A waves of 0 leaves an empty array, and a negative count throws
		// an OverflowException when the array is created.
		data.HealthPercentToTrigger = new int[waves];
		for (int i = 0; i < waves; i++)
		{
			// Integer division truncates. With waves 2: i=0 gives 200/3=66 and i=1 gives 100/3=33.
			// With waves 3: 75, 50, 25.
			data.HealthPercentToTrigger[i] = 100 * (waves - i) / (waves + 1);
		}
		data.GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;
		// Returns the AbilityData rather than the script data. The cast method is set just before
		// on the same component.
		return data.GetComponent<AbilityData>();
	}

	// A skill of three levels that costs a skill point.
	static TData Skill<TData, TScript>(PrefabDatabase database, long id, HotkeyId hotkey, float cooldown, int energySlots) where TData : BaseScriptData where TScript : BaseScript
	{
		// Ability first creates the prefab and its three components; the fields below are only the
		// per-skill economy.
		TData data = Ability<TData, TScript>(database, id, hotkey);
		AbilityData ability = data.GetComponent<AbilityData>();
		ability.Cooldown = cooldown;
		ability.EnergySlotCost = energySlots;
		ability.MaxLevelToUpgrade = 3;
		// A cost of 1 is the one skill point. Ware later overwrites this same field with a price
		// for store items.
		ability.UnlockCost = 1;
		return data;
	}

	static TData Ability<TData, TScript>(PrefabDatabase database, long id, HotkeyId hotkey) where TData : BaseScriptData where TScript : BaseScript
	{
		// Prefab creates a GameObject named after the id, lists it in the database, and registers
		// it as a resource.
		AbilityData ability = BootScenes.Prefab<AbilityData>(database, id);
		// Every "Script" substring is removed from the script type's name. KickScript becomes
		// "Kick", and CriticalStrikePassiveScript becomes "CriticalStrikePassive".
		ability.DisplayName = typeof(TScript).Name.Replace("Script", "");
		// The keyboard and the PC controller both get the same hotkey.
		ability.TriggersWithHotkey_Keyboard = ability.TriggersWithHotkey_ControllerForPC = hotkey;
		ability.gameObject.AddComponent<Ability>();
		TData data = ability.gameObject.AddComponent<TData>();
		// The data component is added before the script so the script's DataRef can point at it.
		// Both live on the same GameObject as AbilityData and Ability.
		ability.gameObject.AddComponent<TScript>().DataRef = data;
		return data;
	}
}
