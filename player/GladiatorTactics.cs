// The gladiator templates' kits, chosen after each gladiator's name (nothing in the code gives them): the abilities each kind of gladiator fights with (their levels rising with the chapter), the ones its AI casts before an attack, when idle or when an enemy comes too close, how it moves (taunts, flees, runs off after a hit, sprints in, rolls in), and whether its head can come off.
using System.Linq;
using AlsaRa.Server;
using UnityEngine;
using Id = AbilityPrefabs;

public static class GladiatorTactics
{
	// Ways: decapitable, taunt, flee (when an enemy comes near while moving), shy (runs when an enemy is too close), hitandrun, sprint, roll, flurry (two or three strikes an attack), inrange (the ability before an attack waits for hit range), tooclose (that ability is cast at an enemy too close instead).
	static readonly (string Name, string Ways, long BeforeAttack, long Idle, long[] Tactics)[] Kits =
	{
		("GreekSlave", "taunt", 0, 0, new[] { Id.PassiveRunId }),
		("GreekShieldSword", "decapitable inrange", Id.ShieldBashId, 0, new[] { Id.BlockId, Id.DamageReductionId, Id.ShieldBashId, Id.KickPassiveId }),
		("GreekSpearmanThrow", "flee shy", Id.LightingStrikeId, 0, new[] { Id.RollDodgeId, Id.LightingStrikeId }),
		("GreekSpearman", "", 0, 0, new[] { Id.PushbackAttackId, Id.IncreaseMaxHealthId, Id.BlockId }),
		("GreekEliteSword", "roll", 0, 0, new[] { Id.BlockId, Id.RollDodgeId, Id.CheatDeathId }),
		("GreekDoubleSwords", "inrange hitandrun flurry", Id.FrenzyStrikeId, 0, new[] { Id.FrenzyStrikeId, Id.RollDodgeId, Id.BackstabStrikeId }),
		("GreekSpartanSpear", "sprint", 0, 0, new[] { Id.BlockId, Id.SprintStrikeId, Id.PassiveRunId }),
		("GreekSpartanThrow", "flurry", 0, 0, new[] { Id.BlockId, Id.KickPassiveId }),
		("GreekBulldozer", "", Id.PowerJumbAttackId, Id.ThickSkinId, new[] { Id.ImmunitiesId, Id.PowerJumbAttackId, Id.ThickSkinId }),
		("GreekCommander", "taunt", 0, Id.BattleCryId, new[] { Id.BlockId, Id.AuraBonusId, Id.BattleCryId }),
		("AfricanBeastmaster", "", 0, Id.LightingStormId, new[] { Id.LightingStormId }),
		("AfricanWarrior", "decapitable", 0, 0, new[] { Id.BlockId, Id.RageId }),
		("AfricanProudStyleWarrior", "taunt roll", 0, 0, new[] { Id.BlockId, Id.RollDodgeId, Id.AmplifyDamageId }),
		("AfricanDartThrow", "flee shy", 0, Id.BlindingRayId, new[] { Id.RollDodgeId, Id.BlindingRayId }),
		("AfricanBarbarian", "", 0, 0, new[] { Id.RageId, Id.KnockbackAttackId }),
		("AfricanLongSwordWarrior", "", 0, 0, new[] { Id.BlockId, Id.PassiveModifiersId }),
		("AfricanCanibal", "decapitable taunt hitandrun", 0, 0, new[] { Id.StrikeOfFearId, Id.PassiveRunId }),
		("AfricanDoubleAxeWarrior", "inrange", Id.FrenzyStrikeId, 0, new[] { Id.FrenzyStrikeId, Id.BlockId }),
		("AfricanBoss", "inrange", Id.LevelUpId, 0, new[] { Id.BlockId, Id.ImmunitiesId, Id.LevelUpId }),
		("AfricanChief", "", Id.LightingStrikeId, Id.HealingId, new[] { Id.AuraBonusId, Id.HealingId, Id.LightingStrikeId }),
		("AfricanTriBlade", "roll", 0, Id.ThickSkinId, new[] { Id.RollDodgeId, Id.FasterAttackSpeedId, Id.ThickSkinId }),
		("AfricanEliteWarrior", "inrange", Id.ShieldPushbackId, 0, new[] { Id.BlockId, Id.RollDodgeId, Id.CheatDeathId, Id.ShieldPushbackId }),
		("RomanWarrior", "decapitable", 0, 0, new[] { Id.BlockId, Id.DamageReductionId }),
		("RomanBoss", "inrange", Id.LevelUpId, 0, new[] { Id.BlockId, Id.LevelUpId, Id.IncreaseMaxHealthId }),
		("RomanDoubleHammer", "", 0, 0, new[] { Id.KnockbackAttackId, Id.ImmunitiesId, Id.BlockId }),
		("RomanDoubleAxe", "inrange", Id.FrenzyStrikeId, 0, new[] { Id.FrenzyStrikeId, Id.RageId }),
		("RomanDoubleSword", "roll hitandrun flurry", 0, 0, new[] { Id.RollDodgeId, Id.PassiveModifiersId, Id.BackstabStrikeId }),
		("RomanEliteWarrior", "inrange", Id.ShieldPushbackId, 0, new[] { Id.BlockId, Id.RollDodgeId, Id.ShieldPushbackId, Id.CheatDeathId }),
		("RomanFlag", "taunt", 0, Id.BattleCryId, new[] { Id.AuraBonusId, Id.BattleCryId, Id.BlockId }),
		("RomanTuba", "tooclose", Id.DivineShieldId, Id.MassHealId, new[] { Id.AmplifyDamageId, Id.MassHealId, Id.DivineShieldId })
	};

	// Gives the template at path the kit its name starts with, at level 1, 2 or 3 by chapter.
	public static void Assign(GladiatorTemplateData template, string path, AvatarData decapitable)
	{
		var kit = Kits.FirstOrDefault(k => template.name.StartsWith(k.Name));
		if (kit.Name == null)
		{
			return;
		}
		int power = path.StartsWith("Greeks") ? 0 : path.StartsWith("Afrikans") ? 1 : 2;
		template.Tactics = kit.Tactics.Select(id => new GladiatorTemplateData.StartingAbilityData { Power = power, AbilityRef = Ability(id) }).ToArray();
		if (kit.Tactics.Contains(Id.BlockId))
		{
			// The shield that blocks carries the half to four fifths of a strike.
			template.StartingAttributes.ShieldDamageBlockPercentageMin = 50f;
			template.StartingAttributes.ShieldDamageBlockPercentageMax = 80f;
		}
		if (kit.Ways.Contains("decapitable"))
		{
			template.AvatarTemplate = decapitable;
		}

		AIGladiatorBehaviourSettings behave = template.AIBehaviour;
		behave.AbilityToUseBeforeAnAttack = kit.BeforeAttack == 0 || kit.Ways.Contains("tooclose") ? null : Ability(kit.BeforeAttack);
		behave.AbilityToUseBeforeAnAttack_MustBeInHitRange = kit.Ways.Contains("inrange");
		behave.AbilityToUseWhenIdle = kit.Idle == 0 ? null : Ability(kit.Idle);
		if (kit.Ways.Contains("tooclose"))
		{
			behave.EnemyTooCloseAction = AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.UseAbility;
			behave.EnemyTooCloseAbilityToUse = Ability(kit.BeforeAttack);
		}
		if (kit.Ways.Contains("shy"))
		{
			behave.EnemyTooCloseAction = AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.RunAway;
		}
		if (kit.Ways.Contains("taunt"))
		{
			behave.TauntAnimations = new[] { "victory" };
			behave.TauntSfx = new[] { new AudioClip() };
			behave.CheerCrowdOnTaunt = true;
		}
		behave.FleeIfEnemyComesNearWhenMoving = kit.Ways.Contains("flee");
		behave.RunAwayAfterSuccesfullAttack = kit.Ways.Contains("hitandrun");
		behave.UseRollDodgeToSupriseAttack = kit.Ways.Contains("roll");
		if (kit.Ways.Contains("flurry"))
		{
			behave.AttackStrikesPerAttackInitiation = new AIGladiatorBehaviourSettings.StrikesPerAttack { Min = 2, Max = 3 };
		}
		if (kit.Ways.Contains("sprint"))
		{
			behave.AttackMethod = AIGladiatorBehaviourSettings.AttackMethodId.SprintStrike;
		}
	}

	static AbilityData Ability(long id)
	{
		return SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(id).LoadComponentFromGameObject<AbilityData>();
	}
}
