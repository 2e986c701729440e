/*
 * Active critical strike. Using the ability subscribes before- and after-attack handlers on the
 * caster and makes it attack forward, tagged with AttackSpecialId. The before handler boosts only
 * the tagged attack, adding Helper.Percent of its damage for the level's DamageFactor, and shows
 * the new total as floating text. The after handler removes both subscriptions when the tagged
 * attack finishes, so the caster's other basic attacks are left alone.
 */
namespace AlsaRa.Server.Scripts
{
    public class CriticalStrikeScript : BaseScript
    {
        private string AttackSpecialId {
            get { return "CriticalStrikeScript"; }
        }

        private UseAbilityEventData SavedAbilityArgs;
        
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnUseAbility:
                {
                    SavedAbilityArgs = eventArgs as UseAbilityEventData;
                    var data = this.DataRef as CriticalStrikeScriptData;
                    // The handlers are subscribed before AttackForward, so the attack it starts
                    // finds them in place.
                    SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
                    SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
                    SavedAbilityArgs.CasterRef.AttackForward(false, attackSpecialId: AttackSpecialId);
                    break;
                }
            }
        }

        void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = this.DataRef as CriticalStrikeScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            // Untagged attacks that finish in the meantime leave the subscriptions in place.
            if (args.SpecialAttackId == AttackSpecialId)
            {
                SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, OnBeforePerformBasicAttack);
                SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            }
        }
        
        void OnBeforePerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            CriticalStrikeScriptData data = this.DataRef as CriticalStrikeScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            if (args.SpecialAttackId == AttackSpecialId)
            {
                PlayVisualEffect("DefaultShakeEffect", args.AttackerRef);
                // DamageFactor is indexed directly by ability level with no clamp, so it needs an
                // entry for each level.
                var bonusDamage = Helper.Percent(args.Damage, data.DamageFactor[GetComponent<Ability>().Level]);
                args.Damage += bonusDamage;
                BaseScript.PlayTextEffect("CriticalStrikeEffect", args.AttackerRef.transform.position, args.Damage.ToString());
            }
        }
    }
}
