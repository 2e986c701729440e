/*
 * Strengthens basic attacks the owner lands while facing the same way as the defender. Before
 * damage is applied, it plays a shake effect and the trigger effect, adds the level's extra
 * percent to the damage modifier, and tags the hit as Backstab. After damage is applied, it stuns
 * the defender for the level's stun length when that length is positive. Both handlers index their
 * data arrays by the Ability component's level.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
	public class BackstabStrikeScript : BaseScript
	{
		Creature CreatureRef;

		protected override void Activate(Creature creatureRef)
		{
			CreatureRef = creatureRef;
			CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
			CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterIApplyDamageSourceToEnemy, OnAfterIApplyDamageSourceToEnemy);
		}

		void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			BackstabStrikeScriptData data = DataRef as BackstabStrikeScriptData;
			DamageSourceEventArgs damageEventArgs = eventArgs as DamageSourceEventArgs;

			// Same facing is the test here: for example, both facing Right qualifies, while Right
			// against Left does not.
			if (damageEventArgs.IsBasicAttack &&
			damageEventArgs.Attacker.ForwardDirection == damageEventArgs.Defender.ForwardDirection)
			{
				BaseScript.PlayVisualEffect("DefaultShakeEffect", damageEventArgs.Attacker);
				damageEventArgs.PercentDamageModifier += data.ExtraDamagePercent[GetComponent<Ability>().Level];
				damageEventArgs.DamageModifiers.Add(DamageSourceModifierId.Backstab);

				PlayTriggerFx();
			}
		}

		void OnAfterIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
		{
			BackstabStrikeScriptData data = DataRef as BackstabStrikeScriptData;
			DamageSourceEventArgs damageEventArgs = eventArgs as DamageSourceEventArgs;

			if (damageEventArgs.IsBasicAttack &&
			damageEventArgs.Attacker.ForwardDirection == damageEventArgs.Defender.ForwardDirection)
			{
				// A length of zero for a level turns the stun off at that level.
				if (data.StunLengthPerLevel[GetComponent<Ability>().Level] > 0)
				{
					damageEventArgs.Defender.Stun(data.StunLengthPerLevel[GetComponent<Ability>().Level]);
				}
			}
		}
	}
}
