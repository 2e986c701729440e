/*
 * Runs a shield push. On use the caster skids forward, gets a second forward push if the cast came
 * while running, and is locked out of commands while the bash animation plays. Update tracks
 * animation time, and once it passes a configured fraction of the animation the sound and effects
 * play once. From then on, every frame sweeps enemies in front, turning each toward the caster and
 * pushing it away with a level-sized stun. Attacks from the facing side are partly blocked.
 * EndSpell finishes at the animation's end or on any state change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class ShieldPushbackScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        /// <summary>
        /// Enemies already pushed; each sweep skips them so no enemy is stunned twice by one push.
        /// </summary>
        private List<Creature> AlreadyStuned = new List<Creature>();
        /// <summary>
        /// Real seconds since the cast.
        /// </summary>
        private float Timer;
        /// <summary>
        /// Limits the sound and effects to the first frame past the trigger point, since the sweep
        /// itself repeats on every later frame.
        /// </summary>
        private bool EffectPlayed;

        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                
                ShieldPushbackScriptData TData = (ShieldPushbackScriptData)DataRef;
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
                SavedAbilityArgs.CasterRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation("bash", false, TData.BashAnimationSpeed);
                // The standing push always happens, along the caster's facing.
                if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1f, 0f), TData.SelfPushSpeed, TData.SelfPushDistance, PushbackType.SkiteWithNoStateChange);
                else
                    SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1f, 0f), TData.SelfPushSpeed, TData.SelfPushDistance, PushbackType.SkiteWithNoStateChange);
                // A cast made while running adds a second push with the run values, issued right
                // after the standing push.
                if (SavedAbilityArgs.CastState.Contains(ModifiedStateId.IsRunning) == true)
                {
                    if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1f, 0f), TData.RunPushSpeed, TData.RunPushDistance, PushbackType.SkiteWithNoStateChange);
                    else
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1f, 0f), TData.RunPushSpeed, TData.RunPushDistance, PushbackType.SkiteWithNoStateChange);
                }
            }
        }

        void Update()
        {
            CreatureData.AnimationData TData = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("bash");
            ShieldPushbackScriptData TData2 = (ShieldPushbackScriptData)DataRef;
            Timer += UnityEngine.Time.deltaTime;
            // Progress is a fraction of the animation. With a 1 s animation at speed 2 and trigger
            // point 0.5, sweeping begins 0.25 real seconds in (0.25 × 2 / 1 = 0.5).
            if (Timer * TData2.BashAnimationSpeed / TData.LengthInSeconds >= TData2.AnimationBashTriggerPointPercent)
            {
                if(EffectPlayed == false)
                {
                    ArenaAudioManager.Instance.PlayShieldBash();
                    BaseScript.PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);
                    BaseScript.PlayVisualEffectBindAndFace("ShieldBashEffect", SavedAbilityArgs.CasterRef);
                    EffectPlayed = true;
                }
                StunAllEnemiesNow();
            }
            // The push ends when animation time reaches the full length, and Stop is called only
            // on this timed end.
            if(Timer*TData2.BashAnimationSpeed >= TData.LengthInSeconds)
            {
                EndSpell();
                SavedAbilityArgs.CasterRef.Stop();
            }
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Any state change of the caster ends the push early.
            EndSpell();
        }

        private void EndSpell()
        {
            SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
            SavedAbilityArgs.CasterRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            SavedAbilityArgs.CasterRef.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            UnityEngine.Object.Destroy(gameObject);
            
        }

        private void StunAllEnemiesNow()
        {
            ShieldPushbackScriptData TData = (ShieldPushbackScriptData)DataRef;
            // Radius sets the forward reach here, not the caster's attack range.
            List<Creature> InEnemyRangeCopy = BaseScript.FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef,TData.Radius,SavedAbilityArgs.CasterRef.Attributes.VerticalRange,false);
            for (int i = 0; i < InEnemyRangeCopy.Count; i++)
            {
                if (AlreadyStuned.Contains(InEnemyRangeCopy[i]) == false)
                {
                    // Rolling enemies are skipped without being recorded, so they can still be
                    // pushed once their roll ends.
                    if (InEnemyRangeCopy[i].IsInModifiedState(ModifiedStateId.RollDodge) == false)
                    {
                        Vector2 Direction = (InEnemyRangeCopy[i].Position - SavedAbilityArgs.CasterRef.Position).normalized;
                        Direction.y = 0;
                        if (Direction.x < 0)
                            Direction.x = -1;
                        else
                            Direction.x = 1;
                        // After the enemy turns toward the caster's position, it is pushed
                        // opposite to its new facing. Push distance and stun length are both
                        // indexed by the ability level.
                        InEnemyRangeCopy[i].FaceDirectionBasedOnPoint(SavedAbilityArgs.CasterRef.Position);
                        if(InEnemyRangeCopy[i].ForwardDirection == CreatureForwardDirectionId.Right)
                            InEnemyRangeCopy[i].PushDirection(new Vector2(-1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance[GetComponent<Ability>().Level], PushbackType.StunPushback, TData.StunLengthPerLevel[GetComponent<Ability>().Level]);
                        else
                            InEnemyRangeCopy[i].PushDirection(new Vector2(1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance[GetComponent<Ability>().Level], PushbackType.StunPushback, TData.StunLengthPerLevel[GetComponent<Ability>().Level]);

                        // Recording the enemy keeps later frames of the sweep from pushing it
                        // again.
                        AlreadyStuned.Add(InEnemyRangeCopy[i]);
                    }
                }

            }
        }

        /// <summary>
        /// Uses the same facing-side rule as the shield bash. The attack is blocked when the
        /// attacker is level with or ahead of the caster on the side it faces, for a random block
        /// share.
        /// </summary>
        private void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            ShieldBashScriptData GroundShakeData = DataRef as ShieldBashScriptData;
            PerformBasicAttackEventData TData = (eventArgs as PerformBasicAttackEventData);
            bool BlockedAttack = false;
            if (TData.AttackerRef.Position.x >= SavedAbilityArgs.CasterRef.Position.x && SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                BlockedAttack = true;
            }
            else if (TData.AttackerRef.Position.x <= SavedAbilityArgs.CasterRef.Position.x && SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Left)
            {
                BlockedAttack = true;
            }
            if (BlockedAttack == true)
                TData.CreaturesWhoBlockedAttack.Add(new PerformBasicAttackEventData.BlockData() { CreatureRef = SavedAbilityArgs.CasterRef, PercentDamageBlocked = SavedAbilityArgs.CasterRef.Attributes.GetRandomBlockChance() });
        }
    }
}
