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
	// A boss's reinforcements, one prefab per boss from this id on.
	public const long ReleaseManualWaveId = 131763423319484410L;

	public static void Add(PrefabDatabase database)
	{
		KickScriptData kick = Skill<KickScriptData, KickScript>(database, KickId, HotkeyId.SecondaryActionButton, 8f, 2);
		kick.TimeToStayOnGround = 0.5f;
		kick.TimeToStunAfterGetUp = new[] { 1f, 1.5f, 2f };
		kick.KickRange = 1.5f;
		kick.KickVerticalRange = 0.3f;
		kick.HealthAsDamagePercent = new[] { 5f, 7.5f, 10f };

		DecapitationScriptData decapitation = Skill<DecapitationScriptData, DecapitationScript>(database, DecapitationId, HotkeyId.ThirdActionButton, 10f, 3);
		decapitation.GetComponent<AbilityData>().IsInstant = true;
		decapitation.DamageFactor = new[] { 25, 50, 75 };
		decapitation.AttackAnimation = "attack2";

		CriticalStrikeScriptData critical = Skill<CriticalStrikeScriptData, CriticalStrikePassiveScript>(database, CriticalStrikeId, HotkeyId.Count, 0f, 0);
		critical.GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;
		critical.MinAttacksToTrigger = 3;
		critical.TotalAttacks = 5;
		critical.DamageFactor = new[] { 50, 75, 100 };
		critical.PiercesBlock = new[] { false, false, true };

		Skill<MoraleScriptData, MoraleScript>(database, MoraleId, HotkeyId.Count, 0f, 0).GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;

		// The ultimates of Jupiter, Mars and Juno (the temple's order) last up to ten seconds at full crowd favour.
		Ability<EarthquakeScriptData, EarthquakeScript>(database, VillageScene.GodUltimateIds[0], HotkeyId.FifthActionButton).StunLength = 10f;
		Ability<MomentOfMadnessScriptData, MomentOfMadnessScript>(database, VillageScene.GodUltimateIds[1], HotkeyId.FifthActionButton).TimeLength = 10f;
		DivinePowerHeraScriptData hera = Ability<DivinePowerHeraScriptData, DivinePowerHeraScript>(database, VillageScene.GodUltimateIds[2], HotkeyId.FifthActionButton);
		hera.MovementSpeed = 6f;
		hera.AttackSpeed = 0.5f;
		hera.TimeLength = 10f;
	}

	// The general store's wares: potions drunk with H in battle, paid in dinari, a few charges each. The store sells them in this order.
	public static readonly long[] StoreWareIds = { 131990500000000001L, 131990500000000002L };

	public static void AddStoreWares(PrefabDatabase database)
	{
		Ware(database, StoreWareIds[0], "Healing potion", 25f, 3, 100);
		Ware(database, StoreWareIds[1], "Elixir of life", 60f, 1, 150);
	}

	static void Ware(PrefabDatabase database, long id, string name, float healPercent, int charges, int cost)
	{
		HealingScriptData potion = Ability<HealingScriptData, HealingScript>(database, id, HotkeyId.SixthActionButton);
		potion.HealingAmount = new[] { 0f };
		potion.HealingAmountPercent = new[] { healPercent };
		AbilityData ware = potion.GetComponent<AbilityData>();
		ware.DisplayName = name;
		ware.BasicDescription = "A draught for the arena.";
		ware.UsesCharges = true;
		ware.Charges = charges;
		ware.UnlockCost = cost;
	}

	// A passive that calls in a boss's manual waves one by one as his health falls below even steps (two waves: 66 %, 33 %).
	public static AbilityData ReleaseManualWave(PrefabDatabase database, long id, int waves)
	{
		ReleaseManualWaveOnHealthLossScriptData data = Ability<ReleaseManualWaveOnHealthLossScriptData, ReleaseManualWaveOnHealthLossScript>(database, id, HotkeyId.Count);
		data.HealthPercentToTrigger = new int[waves];
		for (int i = 0; i < waves; i++)
		{
			data.HealthPercentToTrigger[i] = 100 * (waves - i) / (waves + 1);
		}
		data.GetComponent<AbilityData>().CastMethod = SuperAbilityCastMethodId.Passive;
		return data.GetComponent<AbilityData>();
	}

	// A skill of three levels that costs a skill point.
	static TData Skill<TData, TScript>(PrefabDatabase database, long id, HotkeyId hotkey, float cooldown, int energySlots) where TData : BaseScriptData where TScript : BaseScript
	{
		TData data = Ability<TData, TScript>(database, id, hotkey);
		AbilityData ability = data.GetComponent<AbilityData>();
		ability.Cooldown = cooldown;
		ability.EnergySlotCost = energySlots;
		ability.MaxLevelToUpgrade = 3;
		ability.UnlockCost = 1;
		return data;
	}

	static TData Ability<TData, TScript>(PrefabDatabase database, long id, HotkeyId hotkey) where TData : BaseScriptData where TScript : BaseScript
	{
		AbilityData ability = BootScenes.Prefab<AbilityData>(database, id);
		ability.TriggersWithHotkey_Keyboard = ability.TriggersWithHotkey_ControllerForPC = hotkey;
		ability.gameObject.AddComponent<Ability>();
		TData data = ability.gameObject.AddComponent<TData>();
		ability.gameObject.AddComponent<TScript>().DataRef = data;
		return data;
	}
}
