/*
 * Passive ability that raises the creature's max health by a fixed data amount on activation and
 * lowers it by the same amount on deactivation.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class IncreaseMaxHealthScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            IncreaseMaxHealthScriptData data = DataRef as IncreaseMaxHealthScriptData;
            creatureRef.ModifyMaxHealthByAmount(data.Amount);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            IncreaseMaxHealthScriptData data = DataRef as IncreaseMaxHealthScriptData;
            // Negating the same Amount exactly undoes Activate's change.
            creatureRef.ModifyMaxHealthByAmount(-data.Amount);
        }
    }
}
