/*
 * Watches the creature's health and announces a rage level that grows with missing health.
 * Activate subscribes a health handler and a damage handler. The health handler computes a
 * whole-number level and shows a text event whenever that level changes.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class RageScript : BaseScript
    {
        private Creature CreatureRef = null;
        private int CurrentBonus = 0;
        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnHealthModified, this.OnHealthModified);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, this.OnBeforeIApplyDamageSourceToEnemy);
        }

        private void OnBeforeIApplyDamageSourceToEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = this.DataRef as RageScriptData;
            DamageSourceEventArgs args = eventArgs as DamageSourceEventArgs;
            if (args.IsBasicAttack)
            {
            }
        }

        private void OnHealthModified(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = this.DataRef as RageScriptData;
            HealthModifiedEventData args = eventArgs as HealthModifiedEventData;
            // At or above max health nothing is recomputed, so level 0 and the Unraged text come
            // only from losses smaller than one step.
            if (args.NewHealth < args.NewMaxHealth)
            {
                // The level is missing health divided by MissingHealthPoints, truncated: with max
                // 100, health 65 and 10 points per level, (100-65)/10 = 3.5 becomes 3.
                int newBonus = (int)((args.NewMaxHealth - args.NewHealth) / data.MissingHealthPoints);
                if (newBonus != this.CurrentBonus)
                {
                    this.CurrentBonus = newBonus;
                    string text = string.Format("Rage({0})!", this.CurrentBonus);
                    if (this.CurrentBonus == 0)
                    {
                        text = string.Format("Unraged!");
                    }
                    BaseScript.PlayTextInfoEvent(this.CreatureRef, text);

                }
            }
        }

    }
}
