
/*
 * Channeled block. Using the ability plays the block animation, starts the block timer, clears
 * shield charges, and through Activate marks the caster Blocking and subscribes to incoming basic
 * attacks and state changes. Each basic attack from the side the caster faces is recorded as
 * blocked with a random percentage, and at ability level 1 or more it adds a shield charge, capped
 * at 3. The combo button spends charges by turning the next Attack state into a counterattack
 * ability. A state change, a destroy event, or a stop request after the timer expires ends the
 * block.
 */
namespace AlsaRa.Server.Scripts
{
    public class BlockScript : BaseScript
    {
        private Creature CreatureRef;
        private float Timer;
        public float LeaveAnimationAtPercent;
        public float TimePercentCanLeaveBlockToAttack;
        private bool HadSuccesfullBlock;
        private bool StopBlocking;
        /// <summary>
        /// Set by the combo button and read in CanLeaveChannelingModeToAttack and StateJustChanged.
        /// It is cleared once the Attack state is reached.
        /// </summary>
        private bool TreatAttackAsCounterattack;
        /// <summary>
        /// Kept from OnUseAbility so the channeling movement callbacks can reach the caster's
        /// animation component.
        /// </summary>
        private UseAbilityEventData SavedArgs;
        
        public override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnUseAbility:
                {
                    SavedArgs = eventArgs as UseAbilityEventData;
                    var data = this.DataRef as BlockScriptData;
                    var targetAnimation = SavedArgs.CasterRef.CreatureDataRef.GetAnimationData("block_attack");
                    SavedArgs.CasterRef.GetComponent<CreatureAnimationClientObject>().Block(1);
                    this.Timer = data.BlockTime;
                    // Charges start from zero on each new block, so a counterattack only uses
                    // charges earned during this block.
                    SavedArgs.CasterRef.Attributes.ShieldCharges = 0;
                    this.Activate(SavedArgs.CasterRef);
                    
                    break;
                }
                case GameServerObjectEventId.OnDestroyObject:
                {
                    this.Deactivate(this.CreatureRef);

                    break;
                }
                case GameServerObjectEventId.UseSpecialComboButtonPower:
                {
                    // A counterattack needs ability level 1 or more and at least one charge;
                    // otherwise the press is ignored.
                    if ((GetComponent<Ability>().Level >= 1))
                    {
                        if (CreatureRef.Attributes.ShieldCharges > 0)
                        {
                            TreatAttackAsCounterattack = true;
                            CreatureRef.AttackForward();
                        }
                    }
                    
                    break;
                }
            }
        }

        /// <summary>
        /// While moving, the block pose plays; when movement stops, block_attack plays. Each
        /// animation is started only if it isn't already playing, so repeated calls don't restart
        /// it.
        /// </summary>
        public override void OnMoveDuringChanneling()
        {
            var animationClient = SavedArgs.CasterRef.GetComponent<CreatureAnimationClientObject>();
            if (!animationClient.IsPlayingAnimation("block"))
            {
                animationClient.PlayAnimation("block");
            }
        }

        public override void OnStopMovingDuringChanneling()
        {
            var animationClient = SavedArgs.CasterRef.GetComponent<CreatureAnimationClientObject>();
            if (!animationClient.IsPlayingAnimation("block_attack"))
            {
                animationClient.PlayAnimation("block_attack");
            }
        }

        public override bool CanLeaveChannelingModeToAttack()
        {
            var data = this.DataRef as BlockScriptData;
            if (TreatAttackAsCounterattack)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only sets a flag. The block actually ends in Update, once the timer has also run out.
        /// </summary>
        public override void StopChannelingAsSoonAsYouCan()
        {
            StopBlocking = true;
        }

        /// <summary>
        /// Ending needs both conditions: the timer at or below zero and a stop request. Without a
        /// stop request, a block whose timer has expired keeps going.
        /// </summary>
        private void Update()
        {
            Timer -= UnityEngine.Time.deltaTime;
            if (Timer <= 0)
            {
                if (StopBlocking)
                {
                    Deactivate(CreatureRef);
                    this.CreatureRef.Stop();
                }
            }
        }

        protected override void Activate(Creature creatureRef)
        {
            this.CreatureRef = creatureRef;
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
            this.CreatureRef.SubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            this.CreatureRef.AddModifiedState(ModifiedStateId.Blocking);
            this.AddActiveEffect(this.CreatureRef, this.ScriptOwnerRef);
        }

        /// <summary>
        /// Undoes Activate and destroys the script's GameObject. Unity destroys the object at the
        /// end of the frame, so code after this call in the same handler still runs with
        /// CreatureRef set.
        /// </summary>
        protected override void Deactivate(Creature creatureRef)
        {
            this.CreatureRef.RemoveModifiedState(ModifiedStateId.Blocking);
            this.CreatureRef.UnsubscribeEvent(GameServerObjectEventId.StateJustChanged, StateJustChanged);
            creatureRef.UnsubscribeEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, OnBeforeReceiveBasicAttackFromEnemy);
            this.RemoveActiveEffect(this.CreatureRef, this.ScriptOwnerRef);
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Any state change ends the block first. If a counterattack was requested and the new
        /// state is Attack, the plain attack is swapped for the counterattack ability at skill
        /// level charges minus one: 3 charges cast it at level 2, 1 charge at level 0. The charges
        /// are then spent.
        /// </summary>
        void StateJustChanged(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            BlockScriptData data = this.DataRef as BlockScriptData;
            var args = eventArgs as StateChangedEventData;
            this.Deactivate(this.CreatureRef);

            if (TreatAttackAsCounterattack)
            {
                if (args.NewState == StateId.Attack)
                {
                    this.TreatAttackAsCounterattack = false;
                    
                    if (CreatureRef.Attributes.ShieldCharges > 0)
                    {
                        args.AbandonAttackAndCastAbilityInstead = true;
                        args.AbilityToCast = new MemorizedAbility()
                        {
                            DataRef = data.CounterAttackRef.GetComponent<AbilityData>(),
                            Charges = 1,
                            SkillLevel = CreatureRef.Attributes.ShieldCharges - 1,
                        };

                        CreatureRef.Attributes.ShieldCharges = 0;
                    }
                }
            }
        }

        void OnBeforeReceiveBasicAttackFromEnemy(GameServerObject gameObject, GameObjectEventArgs eventArgs)
        {
            var data = DataRef as BlockScriptData;
            var args = eventArgs as PerformBasicAttackEventData;

            bool isFacingTheAttacker = false;

            // An attacker at the same x counts as faced whichever way the creature looks. An
            // attacker behind the creature is not blocked at all.
            if (args.AttackerRef.Position.x >= CreatureRef.Position.x && CreatureRef.ForwardDirection == CreatureForwardDirectionId.Right)
            {
                //i am facing right and the attacker is on my right
                isFacingTheAttacker = true;
            }
            else if (args.AttackerRef.Position.x <= CreatureRef.Position.x && CreatureRef.ForwardDirection == CreatureForwardDirectionId.Left)
            {
                //the attacker is on my left and i am facing left
                isFacingTheAttacker = true;
            }

            if (isFacingTheAttacker)
            {
                PlayVisualEffect("DefaultShakeEffect", CreatureRef);

                if (data.ApplyKnockback)
                {
                    this.CreatureRef.MiniKnockback(data.MinKnockbackDistance, data.MaxKnockbackDistance);
                }
                
                // The block percentage is rolled for each attack from the creature's attributes
                // and stored on the attack data alongside the blocker.
                var percentDamageBlocked = this.CreatureRef.Attributes.GetRandomBlockChance();
                args.CreaturesWhoBlockedAttack.Add(new PerformBasicAttackEventData.BlockData()
                {
                    CreatureRef = CreatureRef, 
                    PercentDamageBlocked = percentDamageBlocked
                });
                var effect = PlayVisualEffect("ShieldSplash1", CreatureRef);
                // The splash is mirrored against the facing: x scale is -1 when facing right and 1
                // when facing left, and y and z are kept.
                if (this.CreatureRef.ForwardDirection == CreatureForwardDirectionId.Right)
                {
                    effect.transform.localScale = new UnityEngine.Vector3(-1, effect.transform.localScale.y, effect.transform.localScale.z);
                }
                else
                {
                    effect.transform.localScale = new UnityEngine.Vector3(1, effect.transform.localScale.y, effect.transform.localScale.z);
                }

                if ((GetComponent<Ability>().Level >= 1))
                {
                    // Example: successive blocks at level 1 raise charges 0, 1, 2, 3, and further
                    // blocks keep them at 3.
                    CreatureRef.Attributes.ShieldCharges++;
                    if (CreatureRef.Attributes.ShieldCharges > 3)
                    {
                        CreatureRef.Attributes.ShieldCharges = 3;
                    }
                }
                
                this.HadSuccesfullBlock = true;
            }
        }
    }
}
