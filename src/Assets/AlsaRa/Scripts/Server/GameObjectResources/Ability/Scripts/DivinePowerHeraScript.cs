/*
 * Grants the caster a timed god-power buff: a clamped movement speed, faster attacks, running
 * state, and block-piercing primary attacks. Activate applies each change when the ability is
 * used. Update counts the timer down, and at zero raises OnDestroyObject on the Ability component.
 * OnEventTriggered answers that event with Deactivate, which reverses each change and destroys the
 * object. The Juno campaign bonus also adds three protective states for the duration.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class DivinePowerHeraScript : BaseScript
    {

        /// <summary>
        /// One instance is added to both the minimum and maximum speed clamp lists. Removal in
        /// Deactivate relies on it being this same object.
        /// </summary>
        private MovementBonusModifierData MovementModifier = new MovementBonusModifierData();
        /// <summary>
        /// Remaining duration in seconds, also used for the shake effect and the arena's ultimate
        /// timers.
        /// </summary>
        private float CooldownTimer;
        private Creature Caster;
        private ShakeEffectLoopClientObject ShakeEffect;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnDestroyObject)
            {
                Deactivate();
                return;
            }
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                var data = eventArgs as UseAbilityEventData;
                Caster = data.CasterRef;
                Activate();
                return;
            }

        }

        /// <summary>
        /// When the game ends early, the timer is forced to zero, so the next frame takes the
        /// destroy branch.
        /// </summary>
        private void Update()
        {
            CooldownTimer -= Time.deltaTime;
            if (CooldownTimer <= 0)
            {
                GetComponent<Ability>().RaiseEvent(GameServerObjectEventId.OnDestroyObject, null);
            }
            else
            {
                if (SingletonMonoBehaviour<GameServer>.Instance.IsGameCompletedInTermsOfGameplay())
                {
                    CooldownTimer = 0;
                }
            }
        }

        public void Activate()
        {
            DivinePowerHeraScriptData data = DataRef as DivinePowerHeraScriptData;
            // Duration scales with crowd favor. For example, favor 50 with TimeLength 10 and 2
            // extra amulet seconds gives 0.5 × 12 = 6 seconds.
            CooldownTimer = (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor / 100f);
            CooldownTimer *= (data.TimeLength + SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetExtraGodtimeForAmulet());
            MovementModifier.Amount = data.MovementSpeed;
            // With the same modifier in both the min and max clamps, the caster's speed is pinned
            // to MovementSpeed while the buff lasts.
            Caster.MinMovementSpeedRequiredClamps.Add(MovementModifier);
            Caster.MaxMovementSpeedRequiredClamps.Add(MovementModifier);
            Caster.AddModifiedState(ModifiedStateId.IsRunning);
            // Added here and subtracted in Deactivate, so other changes made to the multiplier
            // meanwhile are kept.
            Caster.Attributes.AttackSpeedMultiplier += data.AttackSpeed;
            Caster.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
            // A creature already moving must refresh its walk or run animation to match the new
            // speed.
            if (Caster.State == StateId.DirectionalMove || Caster.State == StateId.Move)
            {
                Caster.GetComponent<CreatureClientObject>().SetWalkOrRunBasedOnMovementSpeed();
            }
            // Deactivate checks the same campaign flag, so the three states are removed only if
            // they were added.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId == TempleGodId.Juno)
            {
                Caster.AddModifiedState(ModifiedStateId.CannotBeHurt);
                Caster.AddModifiedState(ModifiedStateId.CannotBeStuned);
                Caster.AddModifiedState(ModifiedStateId.Invulnerable);
            }

            ShakeEffect = BaseScript.PlayVisualEffect("EarthquakeEffect", Caster).GetComponent<ShakeEffectLoopClientObject>();
            ShakeEffect.Timer = CooldownTimer;
            // The arena crowd manager receives the same duration, so its ultimate timers match
            // this effect.
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.UltimateMaxTime = CooldownTimer;
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer = CooldownTimer;
        }

        public void Deactivate()
        {
            DivinePowerHeraScriptData data = DataRef as DivinePowerHeraScriptData;
            Caster.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.OnBeforePerformBasicAttack);
            Caster.RemoveModifiedState(ModifiedStateId.IsRunning);
            Caster.MinMovementSpeedRequiredClamps.Remove(MovementModifier);
            Caster.MaxMovementSpeedRequiredClamps.Remove(MovementModifier);
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId == TempleGodId.Juno)
            {
                Caster.RemoveModifiedState(ModifiedStateId.CannotBeHurt);
                Caster.RemoveModifiedState(ModifiedStateId.CannotBeStuned);
                Caster.RemoveModifiedState(ModifiedStateId.Invulnerable);
            }
            // Reverses the addition from Activate using the same data value.
            Caster.Attributes.AttackSpeedMultiplier -= data.AttackSpeed;
            if (Caster.State == StateId.DirectionalMove || Caster.State == StateId.Move)
            {
                Caster.GetComponent<CreatureClientObject>().SetWalkOrRunBasedOnMovementSpeed();
            }
            Destroy(gameObject);
        }

        private void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as DivinePowerHeraScriptData;
            PerformBasicAttackEventData eventData = eventArgs as PerformBasicAttackEventData;

            // Only primary attacks gain the block-piercing modifier.
            if (eventData.IsPrimaryAttack == true)
            {
                eventData.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
            }
        }

    }

}
