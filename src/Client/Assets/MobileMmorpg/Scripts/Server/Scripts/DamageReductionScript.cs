/*
 * Passive that lowers incoming damage. Activate and Deactivate add and remove a handler on the
 * creature's before-damage event, and the handler subtracts from the source's flat damage modifier
 * according to the data's formula.
 */
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class DamageReductionScript : BaseScript
    {
        protected override void Activate(Creature creatureRef)
        {
            creatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
        }

        protected override void Deactivate(Creature creatureRef)
        {
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, OnBeforeReceiveDamageSource);
        }

        private void OnBeforeReceiveDamageSource(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as DamageReductionScriptData;
            var args = eventArgs as DamageSourceEventArgs;

            // Fixed subtracts A; RandomBetweenAndB subtracts RandomNumber.Range(A, B). With Fixed
            // and A = 5, a modifier of 0 becomes -5. Any other formula value leaves the modifier
            // unchanged.
            switch (data.Formula)
            {
                case DamageReductionScriptData.DamageReductionFormulaId.Fixed:
                    args.FlatDamageModifier -= data.DamageReductionA;
                    break;
                case DamageReductionScriptData.DamageReductionFormulaId.RandomBetweenAndB:
                    args.FlatDamageModifier -= RandomNumber.Range(data.DamageReductionA, data.DamageReductionB);
                    break;
            }
        }
    }
}
