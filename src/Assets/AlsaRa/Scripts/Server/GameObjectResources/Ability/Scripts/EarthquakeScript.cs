/*
 * Stuns every enemy that magic can harm for a duration scaled by crowd favor, and shows a looping
 * shake effect for the same time. Activate sets the timer and applies the stuns. Update counts the
 * timer down and raises OnDestroyObject at zero. OnEventTriggered answers that event with
 * Deactivate, which destroys the object. Under the Jupiter campaign bonus, Update also damages all
 * living gladiators once per second while the effect runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{

    public class EarthquakeScript : BaseScript
    {

        private MovementBonusModifierData MovementModifier = new MovementBonusModifierData();
        private float CooldownTimer;
        private Creature Caster;
        /// <summary>
        /// Enemies stunned when the ability was used.
        /// </summary>
        private List<Creature> creatures;
        private ShakeEffectLoopClientObject ShakeEffect;
        /// <summary>
        /// Seconds until the next Jupiter damage tick; it starts at zero, so the first tick lands
        /// on the first Update.
        /// </summary>
        private float DamageTimer;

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

        private void Update()
        {
            //7% of max health lost per second for Olympus
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId == TempleGodId.Jupiter)
            {
                DamageTimer -= Time.deltaTime;
                if (DamageTimer <= 0)
                {
                    // Ticks fire once per second. A long frame still yields only one tick, because
                    // the timer is reset to 1 rather than adding 1 to the leftover.
                    DamageTimer = 1;//reset to 1 sec
                    // The loop walks an array copy rather than the live collection while damage is
                    // dealt.
                    var aliveCreatures = SingletonMonoBehaviour<GameAIManager>.Instance.AliveGladiators.ToArray();
                    for (int i = 0; i < aliveCreatures.Length; i++)
                    {
                        // Creatures already in the Dead state are skipped, so corpses take no
                        // further damage.
                        if (aliveCreatures[i].State != StateId.Dead)
                        {
                            // For example, a gladiator with 200 max health takes 14 per tick. The
                            // damage source is the caster, and the caster is not excluded from the
                            // list.
                            float damage = Helper.Percent(aliveCreatures[i].Attributes.MaxHealth, 7);
                            aliveCreatures[i].ReceiveDamageSource(damage, Caster, DamageType.Physical, false, string.Empty);
                        }
                    }
                }
            }
            CooldownTimer -= Time.deltaTime;
            if (CooldownTimer <= 0)
            {
                GetComponent<Ability>().RaiseEvent(GameServerObjectEventId.OnDestroyObject, null);
            }
            else
            {
                // When the game ends early, the timer is forced to zero, so the next frame ends
                // the effect.
                if (SingletonMonoBehaviour<GameServer>.Instance.IsGameCompletedInTermsOfGameplay())
                {
                    CooldownTimer = 0;
                }
            }
        }

        public void Activate()
        {
            EarthquakeScriptData data = DataRef as EarthquakeScriptData;
            // Duration is favor / 100 × (StunLength + amulet bonus). For example, favor 80 with
            // StunLength 5 and 0 bonus gives 4 seconds.
            CooldownTimer = (SingletonMonoBehaviour<ArenaCrowndManager>.Instance.CrowndFavor / 100f);

            float time = 0;
            time = data.StunLength + SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetExtraGodtimeForAmulet();
            CooldownTimer *= time;
            // float.MaxValue removes the distance limit, so every eligible enemy in the arena is
            // affected.
            creatures = GetAllEnemiesThatCanBeHarmedByMagic(Caster, Caster.Position, float.MaxValue);
            for (int i = 0; i < creatures.Count; i++)
            {
                // Each stun lasts exactly the effect duration, so the stuns and the shake end
                // together.
                creatures[i].Stun(CooldownTimer);
            }
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.UltimateMaxTime = CooldownTimer;
            SingletonMonoBehaviour<ArenaCrowndManager>.Instance.IsUltimateActiveTimer = CooldownTimer;

            ShakeEffect = BaseScript.PlayVisualEffect("EarthquakeEffect", Caster).GetComponent<ShakeEffectLoopClientObject>();
            ShakeEffect.Timer = CooldownTimer;
        }

        /// <summary>
        /// The data is read but not applied; the object is simply destroyed, and the stuns run out
        /// on their own durations.
        /// </summary>
        public void Deactivate()
        {
            Debug.Log($"deactivate started");
            EarthquakeScriptData data = DataRef as EarthquakeScriptData;
            Debug.Log($"deactivate completed");

            Destroy(gameObject);
        }
    }

}
