/*
 * Carries out a one-shot shield bash. On use the caster is locked out of commands and plays the
 * bash animation, every enemy in front within the bash range is stunned, and the caster may skid
 * forward. Effects play at once and the sound follows 0.1 s later. Update repeats the stun sweep
 * every frame so enemies entering range later are hit too, with AlreadyStuned limiting each one to
 * a single stun. Attacks from the facing side are partly blocked. EndSpell ends the bash once the
 * scaled animation time passes its length or the caster changes state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public class ShieldBashScript : BaseScript
    {
        private UseAbilityEventData SavedAbilityArgs;
        private float Timer;
        /// <summary>
        /// Enemies already hit by this bash; each sweep skips them, so each enemy is stunned or
        /// knocked back at most once.
        /// </summary>
        private List<Creature> AlreadyStuned = new List<Creature>();


        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            if (eventId == GameServerObjectEventId.OnUseAbility)
            {
                SavedAbilityArgs = eventArgs as UseAbilityEventData;
                ShieldBashScriptData TData = (ShieldBashScriptData)DataRef;
                // These subscriptions and the command lock are exactly what EndSpell removes.
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
                SavedAbilityArgs.CasterRef.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                SavedAbilityArgs.CasterRef.GetComponent<CreatureAnimationClientObject>().PlayAnimation("bash", false, TData.BashAnimationSpeed);
                SavedAbilityArgs.CasterRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
                // The first sweep runs on the cast frame, and Update keeps sweeping on every later
                // frame.
                StunAllEnemiesNow();
                BaseScript.PlayVisualEffectBindAndFace("ShieldBashEffect", SavedAbilityArgs.CasterRef);
                // An optional forward skid for the caster along its facing, without changing its
                // state.
                if(TData.OwnerSkitesOnGround == true)
                {
                    if (SavedAbilityArgs.CasterRef.ForwardDirection == CreatureForwardDirectionId.Right)
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                    else
                        SavedAbilityArgs.CasterRef.PushDirection(new Vector2(-1f, 0f), TData.OwnerSkiteSpeed, TData.OwnerSkiteDistance, PushbackType.SkiteWithNoStateChange);
                }
                BaseScript.PlayVisualEffect("DefaultShakeEffect", SavedAbilityArgs.CasterRef);
                // The coroutine runs on this object, so if EndSpell destroys it before 0.1 s has
                // passed the sound does not play.
                StartCoroutine(PlayDelayedSfx(0.1f));

            }
        }

        private System.Collections.IEnumerator PlayDelayedSfx(float time)
        {
            yield return new WaitForSeconds(time);
            ArenaAudioManager.Instance.PlayShieldBash();
        }

        private void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            // Any state change of the caster ends the bash, not only hurtful ones.
            EndSpell();
        }

        void Update()
        {
            CreatureData.AnimationData TData = SavedAbilityArgs.CasterRef.CreatureDataRef.GetAnimationData("bash");
            ShieldBashScriptData TData2 = (ShieldBashScriptData)DataRef;
            StunAllEnemiesNow();
            Timer += UnityEngine.Time.deltaTime;
            // Timer counts real seconds, so multiplying by the animation speed gives animation
            // time. For example, a 0.8 s bash at speed 2 ends after 0.4 real seconds.
            if (Timer*TData2.BashAnimationSpeed >= TData.LengthInSeconds)
            {
                EndSpell();
                // Stop is called only on this timed end, not when a state change ends the bash.
                SavedAbilityArgs.CasterRef.Stop();
            }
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
            ShieldBashScriptData TData = (ShieldBashScriptData)DataRef;
            // Enemies in forward range. Rolling enemies are skipped without being recorded, so a
            // later sweep can still hit them once their roll is over.
            List<Creature> InEnemyRangeCopy = BaseScript.FindAllNonFriendsInForwardAttackRange(SavedAbilityArgs.CasterRef, TData.BashRange, SavedAbilityArgs.CasterRef.Attributes.VerticalRange,true);
            for (int i = 0; i < InEnemyRangeCopy.Count; i++)
            {
                if (AlreadyStuned.Contains(InEnemyRangeCopy[i]) == false)
                {
                    if (InEnemyRangeCopy[i].IsInModifiedState(ModifiedStateId.RollDodge) == false)
                    {
                        // Only the horizontal sign of the offset is kept. An enemy to the left
                        // gets (-1, 0), and any other, including one at the same x, gets (1, 0).
                        Vector2 Direction = (InEnemyRangeCopy[i].Position - SavedAbilityArgs.CasterRef.Position).normalized;
                        Direction.y = 0;
                        if (Direction.x < 0)
                            Direction.x = -1;
                        else
                            Direction.x = 1;
                        // Knockback turns the enemy toward the caster and sends it into a
                        // fly-fall. Otherwise it gets a short stun push over a random distance of
                        // 0.14 to 0.20.
                        if(TData.Knockback == true)
                        {
                            InEnemyRangeCopy[i].FaceDirectionBasedOnPoint(SavedAbilityArgs.CasterRef.Position);
                            // StunLength is indexed by the ability level, like the pushback stun
                            // below.
                            InEnemyRangeCopy[i].FlyFall(SavedAbilityArgs.CasterRef, 1f, Direction, TData.Speed, TData.PushBackDistance,TData.StunLength[SavedAbilityArgs.AbilityRef.Level]);
                        }
                        else
                        {
                            float Distance = UnityEngine.Random.Range(0.14f, 0.20f);
                            InEnemyRangeCopy[i].PushDirection(Direction, 1f, Distance,PushbackType.StunPushback,TData.StunLength[SavedAbilityArgs.AbilityRef.Level]);
                        }
                        AlreadyStuned.Add(InEnemyRangeCopy[i]);
                    }
                }

            }
           
        }

        /// <summary>
        /// Blocks a basic attack whose attacker is level with or ahead of the caster on its facing
        /// side. For example, facing right with the caster at x 3, an attacker at x 5 is blocked
        /// but one at x 2 is not. The blocked share comes from a new random block roll for each
        /// attack.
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
            if(BlockedAttack == true)
                TData.CreaturesWhoBlockedAttack.Add(new PerformBasicAttackEventData.BlockData() { CreatureRef = SavedAbilityArgs.CasterRef, PercentDamageBlocked = SavedAbilityArgs.CasterRef.Attributes.GetRandomBlockChance() });
        }


    }
}
