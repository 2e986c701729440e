/*
 * Runs a lunging special attack whose hits gain extra damage and which marks dead defenders as
 * decapitated. OnEventTriggered handles the ability use. It calls Activate to subscribe three
 * creature events. It then pushes the caster forward and starts an attack tagged with this
 * object's name. The damage and after-attack handlers act only on attacks carrying that tag.
 * Either the after-attack handler or a state change out of Attack calls Deactivate, which
 * unsubscribes and destroys the object.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class DecapitationScript : BaseScript
    {
        /// <summary>
        /// Kept from the ability use so the caster stays reachable after the event arguments go out
        /// of scope.
        /// </summary>
        private UseAbilityEventData SavedAbilityArgs;
        /// <summary>
        /// The caster whose events Activate subscribed to; Deactivate needs the same creature to
        /// unsubscribe.
        /// </summary>
        private Creature CreatureRef;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                // Activate must run before AttackForward, so the handlers are already listening
                // when the attack's events fire.
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                DecapitationScriptData data = DataRef as DecapitationScriptData;
                Activate(SavedAbilityArgs.CasterRef);
                // The skite follows the facing: (1, 0) when facing right, otherwise (-1, 0), with
                // speed and distance from the script data.
                if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                {
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                }
                else
                {
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1, 0), data.OwnerSkiteSpeed, data.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                }
                // The object's name is passed as the special attack id, and the two handlers later
                // compare against it to recognise this attack.
                SavedAbilityArgs.CasterRef.AttackForward(false, name, useSpecificAttackAnimation: data.AttackAnimation);
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            CreatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, OnStateJustChanged);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            // The base class runs first; the subscriptions are then removed from the stored
            // creature, and the object is destroyed.
            base.Deactivate(creatureRef);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, this.OnAfterPerformBasicAttack);
            CreatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, OnStateJustChanged);
            Destroy(gameObject);
        }

        private void OnStateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = eventArgs as StateChangedEventData;
            // Any state other than Attack, such as being interrupted or returning to idle, ends
            // the ability.
            if (data.NewState != StateId.Attack)
                Deactivate(CreatureRef);
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            DecapitationScriptData data = DataRef as DecapitationScriptData;
            DamageSourceEventArgs eventData = eventArgs as DamageSourceEventArgs;
            // Only damage from this ability's tagged attack is boosted; other attacks by the same
            // creature pass through unchanged.
            if (eventData.AttackSpecialId == name)
            {
                BaseScript.PlayVisualEffect("DefaultShakeEffect", eventData.Attacker);
                if (eventData.Defender != null)
                {
                    // Adds to the modifier instead of replacing it, so other modifiers on the same
                    // damage source stack. DamageFactor needs an entry for every ability level,
                    // since the level is used directly as the index.
                    eventData.PercentDamageModifier += data.DamageFactor[GetComponent<Ability>().Level];
                }
            }
        }

        private void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            PerformBasicAttackEventData eventData = eventArgs as PerformBasicAttackEventData;
            // Checks the tag first, then guards against a null or empty defender list before
            // looping.
            if (eventData.SpecialAttackId == name && eventData.DefenderRef != null && eventData.DefenderRef.Count > 0)
            {
                for (int i = 0; i < eventData.DefenderRef.Count; i++)
                {
                    if (eventData.DefenderRef[i].State == StateId.Dead)
                    {
                        var creatureData = eventData.DefenderRef[i].GetComponent<CreatureData>();
                        // A dead defender counts only if its CreatureData allows decapitation;
                        // creatures that refuse it give no score, favor or head roll.
                        if (creatureData.CanBeDecapitated)
                        {
                            CreatureRef.AwardScoreBonusForAction(ScoreBonusSystemId.Decapitation);
                            CreatureRef.AwardCrowdFavorIfIAmHero(CrowdPleasureId.Decapitation);
                            BaseScript.PlayHeadRoll(eventData.DefenderRef[i], CreatureRef.ForwardDirection);
                            eventData.DefenderRef[i].Attributes.IsDecapitated = true;
                            //unlock achievement
                            if (CreatureRef.IsPlayerHero())
                            {
                                // The campaign tally counts only the player hero's decapitations.
                                SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.Decapitations++;

                                // Uses an equality test, so the unlock call happens on the tally's
                                // step from 19 to 20 and not on later kills.
                                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.Decapitations == 20)
                                {
                                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.DECAPITATION_ACH);
                                }
                            }
                        }
                    }
                }
            }
            // Runs whether or not this was the tagged attack, so the ability ends after the first
            // basic attack that completes.
            Deactivate(CreatureRef);
        }
    }
}
