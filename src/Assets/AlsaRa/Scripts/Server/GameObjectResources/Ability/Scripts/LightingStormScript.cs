/*
 * Repeatedly strikes one random enemy that magic can harm within range of the caster, with random
 * magic damage. The ability use stores the caster and plays a single shake. Update counts the
 * timer down, and at each expiry strikes once and draws a new random interval.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class LightingStormScript : BaseScript
    {
        /// <summary>
        /// Seconds until the next strike; it starts at zero, so the first strike happens on the
        /// first Update.
        /// </summary>
        private float Timer;
        private Creature Caster;
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                var data = eventArgs as UseAbilityEventData;
                var localData = DataRef as LightingStormScriptData;
                Caster = data.CasterRef;
                PlayVisualEffect("OneOffSingleShakeEffect", Caster);
            }
        }

        private void Update()
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                LightingStormScriptData data = DataRef as LightingStormScriptData;
                List<Creature> enemies = GetAllEnemiesThatCanBeHarmedByMagic(Caster, Caster.Position, data.MaxRange);
                if (enemies.Count > 0)
                {
                    // Picks a single creature. The loop is kept general over whatever
                    // SelectRandomCreatures returns.
                    var random = SelectRandomCreatures(enemies, 1);
                    for (int i = 0; i < random.Count; i++)
                    {
                        PlayVisualEffect("LightingStrikeEffect", random[i]);
                        int randomDamage = RandomNumber.Range(data.MinDamage, data.MaxDamage + 1);
                        Damage(Caster, random[i], randomDamage, DamageType.Magic);
                    }
                }
                // The timer is redrawn even when no enemy was in range, so strikes keep their
                // rhythm.
                Timer = Random.Range(data.LightingIntervalMin, data.LightingIntervalMax);
            }
        }
    }

}
