/*
 * Gives the caster a passive chance to frighten the targets of its basic attacks. Activate hooks
 * the caster's after-attack event and seeds the roller from the configured attack counts. Each
 * attack that did not miss completely rolls once. On success, every defender that is not dead,
 * fly-falling or stunned and did not block or dodge gets an AfraidScript, added if absent, with
 * its timer set to the fear time.
 */
using System;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class StrikeOfFearScript : BaseScript
    {
        private Creature CreatureRef;
        private bool ApplyCriticalStrike;
        private PseudoRandom RandomRoller = new PseudoRandom();
        private string AttackSpecialId { get { return name; } }

        protected override void Activate(Creature creatureRef)
        {
            CreatureRef = creatureRef;
            CreatureRef.SubscribeEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, OnAfterPerformBasicAttack);
            StrikeOfFearScriptData TData = (StrikeOfFearScriptData)DataRef;
            RandomRoller.Seed(TData.MinAttacksToTrigger, TData.TotalAttacks);
        }

        void OnAfterPerformBasicAttack(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            StrikeOfFearScriptData TData = (StrikeOfFearScriptData)DataRef;
            PerformBasicAttackEventData TData2 = (eventArgs as PerformBasicAttackEventData);
                if (TData2.AttackerMissedCompletely == false)
                    {
                    // There is one roll per attack, not per defender, so one success can frighten
                    // several targets.
                    if (RandomRoller.Roll() == true)
                    {
                        int Num = 0;
                        for (int i = 0; i < TData2.DefenderRef.Count; i++)
                        {
                            if (TData2.DefenderRef[i].State != StateId.Dead && TData2.DefenderRef[i].State != StateId.FlyFall && TData2.DefenderRef[i].State != StateId.Stunned)
                            {
                                if (TData2.HasCreatureBlockedSuccesfully(TData2.DefenderRef[i]) == false && TData2.CreaturesWhoDodgedAttack.Contains(TData2.DefenderRef[i]) == false)
                                {
                                    Num++;
                                    AfraidScript Afraid = TData2.DefenderRef[i].gameObject.GetComponent<AfraidScript>();
                                    if (Afraid == null)
                                    {
                                        Afraid = TData2.DefenderRef[i].gameObject.AddComponent<AfraidScript>();
                                    }
                                    // An existing AfraidScript has its timer reset to the full
                                    // fear time, not extended.
                                    Afraid.Timer = TData.FearTime;
                                }
                            }
                        }
                        // Trigger effects play only when at least one target was frightened.
                        if (Num > 0)
                            PlayTriggerFx();
                    }
                }
        }
    }
}
