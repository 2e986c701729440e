/*
 * Passive critical strike split across two events. Before each basic attack, a pseudo-random roll
 * decides whether it crits and tags the attack's damage modifiers. When the next basic-attack
 * damage source is applied, the bonus percentage for the ability level is added. The
 * ApplyCriticalStrike flag carries the roll result from the first handler to the second.
 */
namespace AlsaRa.Server.Scripts
{
    public class CriticalStrikePassiveScript : BaseScript
    {
        private PseudoRandom RandomRoller = new PseudoRandom();
        private Creature CreatureRef;
        private bool ApplyCriticalStrike;
        
        private string AttackSpecialId {
            get { return "CriticalStrikeScript"; }
        }

        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, OnBeforeIApplyDamageSourceToEnemy);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
            var data = this.DataRef as CriticalStrikeScriptData;
            // The roller is seeded from the data's minimum and total attack counts each time the
            // script is activated.
            RandomRoller.Seed(data.MinAttacksToTrigger, data.TotalAttacks);
        }

        void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            CriticalStrikeScriptData data = this.DataRef as CriticalStrikeScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            if (RandomRoller.Roll() == true)
            {
                ApplyCriticalStrike = true;
                args.DamageModifiers.Add(DamageSourceModifierId.CriticalStrike);

                // PiercesBlock is indexed directly by ability level, so it needs an entry for each
                // level the ability reaches.
                if (data.PiercesBlock[GetComponent<Ability>().Level])
                {
                    args.DamageModifiers.Add(DamageSourceModifierId.PiercesBlock);
                }
            }
            else
            {
                // A failed roll clears the flag, so an earlier success cannot carry over to this
                // attack.
                ApplyCriticalStrike = false;
            }
        }

        void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var args = eventArgs as DamageSourceEventArgs;
            if (args.IsBasicAttack)
            {
                if (ApplyCriticalStrike)
                {
                    // Cleared before use so that one roll boosts only one damage source.
                    ApplyCriticalStrike = false;
                    TriggerCriticalStrike(args);
                }
            }
        }
        
        public void TriggerCriticalStrike(DamageSourceEventArgs args)
        {
            CriticalStrikeScriptData data = this.DataRef as CriticalStrikeScriptData;
            PlayVisualEffect("DefaultShakeEffect", args.Attacker);
            // The level is clamped to the last DamageFactor entry: with three factors, level 5
            // uses index 2.
            int percentBonusDamage = GetComponent<Ability>().Level;
            if (percentBonusDamage >= data.DamageFactor.Length)
            {
                percentBonusDamage = data.DamageFactor.Length - 1;
            }
            args.PercentDamageModifier += data.DamageFactor[percentBonusDamage];
            this.PlayTriggerFx();
        }
    }
}
