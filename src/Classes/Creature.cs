/*
 * Runs the server side of one arena combatant as a state machine over State (Stopped, Move,
 * DirectionalMove, Attack, UseAbility, Stunned, Hurt, FlyFall, Dead, Pickup) refined by SubState.
 * Command methods such as Move, MoveBasedOnDirection, AttackForward, UseAbility, Stun, Hurt,
 * PushDirection, FlyFall and Die check the current state, switch it, stop the two movement
 * controllers where the new state forbids motion, raise StateJustChanged and hand the new state to
 * CreatureClientObject for animation. OnTick runs once per frame and FixedUpdate once per physics
 * step. Between them they advance the energy, cooldown, attack, spell and stun timers, and those
 * timers end states by casting, hitting or calling Stop. A melee hit flows UpdateAttackState to
 * ApplyAttackHit to each target's ReceiveDamageSource and, when health falls below 1, to Die.
 * Listeners receive mutable event data along the way and can veto or alter the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaRa.Server.Scripts;

namespace AlsaRa.Server
{

    public abstract class Creature : WorldServerObject
    {
        /// <summary>
        /// Left or right facing. It sets the projectile direction, the side a facing-based
        /// knockback pushes toward and the direction of the death skite in Die.
        /// </summary>
        public CreatureForwardDirectionId ForwardDirection;
        /// <summary>
        /// Backing field for State. The setter raises no event, so every method that changes state
        /// raises StateJustChanged itself.
        /// </summary>
        StateId MyState;
        /// <summary>
        /// Stamped with Time.time by the state-changing methods here, so listeners can measure how
        /// long the current state has lasted.
        /// </summary>
        public float TimeEnteredCurrentStateInWorldTimeInSeconds;
        /// <summary>
        /// Captured from Position when the OnObjectCreated event arrives, not when Awake runs.
        /// </summary>
        public Vector2 SpawnPosition;
        /// <summary>
        /// Refines State. Attack uses PreparingAttack, then MadeHitWaitingForAttackSwing, then
        /// AttackIsAlmostFinishedAndCanMakeInputAction. UseAbility uses None, FinishingSpellTimer
        /// or Channeling. Dead starts in FirstDeathUpdate.
        /// </summary>
        public CreatureSubStateId SubState;
        /// <summary>
        /// Decremented every tick while the creature is Dead.
        /// </summary>
        float DeathTimer;
        /// <summary>
        /// Seconds elapsed in the current attack swing. AttackForward resets it to 0 and
        /// UpdateAttackState compares it against AttackLength.
        /// </summary>
        float Timer;
        /// <summary>
        /// Swing duration in seconds: the animation length divided by the total speed multiplier,
        /// with 1.5 used when that result is zero.
        /// </summary>
        float AttackLength;
        public bool AttackIsPrimaryAttack = false;
        public string AttackSpecialAttackId = null;
        /// <summary>
        /// Animation picked for the current swing. Its TriggerPointPercent sets the moment of
        /// impact inside AttackLength.
        /// </summary>
        CreatureData.AnimationData AttackAnimationData;
        /// <summary>
        /// Animation for a timed (non-instant, non-channeled) cast. OnTick uses its length and
        /// trigger point to schedule the cast and the end of the state.
        /// </summary>
        CreatureData.AnimationData SpellAnimationData;
        /// <summary>
        /// Idle-variation countdown. While Stopped it is re-rolled to 5 to 10 each time it expires,
        /// and Stop also re-rolls it.
        /// </summary>
        float DoIdle2Timer;
        float SpawnTimer;
        float TimerForBlock;

        /// <summary>
        /// Radius in world units for IsInInteractRange; a distance exactly equal to it still counts
        /// as in range.
        /// </summary>
        float InteractRange = .4f;

        [NonSerialized] public List<Item> Inventory = new List<Item>();
        [NonSerialized] public List<EquipableItem> EquipedItems = new List<EquipableItem>();
        /// <summary>
        /// Active status flags. Duplicates are kept and List.Remove drops only one occurrence, so a
        /// flag added twice stays active until it is removed twice.
        /// </summary>
        List<ModifiedStateId> ModifiedState = new List<ModifiedStateId>();

        /// <summary>
        /// Pushback and fly-fall share these five fields: direction times speed gives the per-step
        /// motion, and the distance covered from the start position ends the motion.
        /// </summary>
        Vector2 PushbackDirection;
        Vector2 PushbackStartPosition;
        float PushbackSpeed;
        float StunTimer;
        float PushbackDistance;

        /// <summary>
        /// Stun length applied once a fly-fall's ground time runs out. Zero means the creature just
        /// stops.
        /// </summary>
        float AfterStunForFlyFall = 0;

        /// <summary>
        /// Cleared when a push or fly-fall starts. Whoever sets it true ends the motion at the next
        /// end check, whatever distance remains.
        /// </summary>
        public bool PushbackDetectedCollision = false;

        Creature TargetAttacking;

        ServerAbilityCastTargetData TargetInteractOnEnterRangeData;

        Item ItemToInteractWith;
        WorldServerObject TargetInteractOnEnterRange;
        WorldObjectData DataObjectToInteractWith;

        Vector2 DataObjectInteractPosition;

        bool IsCastingSpell;
        /// <summary>
        /// Seconds since a timed cast began. It runs through both cast phases without reset.
        /// </summary>
        float SpellCastTimer;

        public Vector2 MyDirectionMoving;

        public CreatureAttributes Attributes;

        /// <summary>
        /// Filled by CreateAbilityOnFirstAvailableMemorySlot. Each slot's SlotIndex equals its list
        /// position, and UseAbility(int) relies on that.
        /// </summary>
        [NonSerialized] public List<MemorizedAbility> MemorizedAbilities;
        [NonSerialized] public MemorizedAbility UltimateAbility;

        /// <summary>
        /// The slot and target of the cast in progress. UseAbility sets both, and OnTick and
        /// CastTheSelectedAbility read them until the next cast replaces them.
        /// </summary>
        public MemorizedAbility SpellToCast_MemorySlot;
        ServerAbilityCastTargetData SpellToCast_TargetData;

        public CreatureMovement MovementController;
        public CreatureDirectionalMovement DirectionMovement;

        /// <summary>
        /// Null unless exhaustion was triggered. UseAbility sets it to 0.8 seconds, and while it
        /// has a value OnTick drives Energy from it instead of regenerating.
        /// </summary>
        float? ExhaustedCooldownTimer;
        /// <summary>
        /// Set by CastUltimateAbility on success, limiting the ultimate to one use while it stays
        /// true.
        /// </summary>
        public bool UsedUltimate;

        /// <summary>
        /// Cleared by every accepted UseAbility call. OnEnterRangeWithTarget reads them to retry a
        /// cast once the target is in range.
        /// </summary>
        ServerAbilityCastTargetData OnGetInRangeCastTarget;
        MemorizedAbility OnGetInRangeCastMemorySlot;

        /// <summary>
        /// A C# cast of DataRef, so it throws if the attached data is not a CreatureData.
        /// </summary>
        public CreatureData CreatureDataRef
        {
            get
            {
                return (CreatureData)DataRef;
            }

        }
        public StateId State
        {
            get
            {
                return MyState;
            }
            set
            {
                MyState = value;
            }
        }
        /// <summary>
        /// Kind of push in progress, None otherwise. FixedUpdate and OnTick only run the pushback
        /// logic while it is not None.
        /// </summary>
        public PushbackType IsPushbackDirection { get; private set; }
        /// <summary>
        /// Sums base speed and every bonus, then applies clamps. Every max clamp runs first, so the
        /// lowest max wins, then every min clamp, so the highest min wins even over a max. Example:
        /// base 2 with bonuses +0.5 and -0.3 gives 2.2; max clamps 2.0 and 1.8 give 1.8; a min
        /// clamp of 1.9 lifts it to 1.9.
        /// </summary>
        public float FinalMovementSpeedNow
        {
            get
            {
                float finalSpeed = Attributes.MovementSpeed;

                for (int i = 0; i < ExtraMovementBonus.Count; i++)
                {
                    finalSpeed += ExtraMovementBonus[i].Amount;
                }

                float finalFinalSpped = finalSpeed;

                for (int i = 0; i < this.MaxMovementSpeedRequiredClamps.Count; i++)
                {
                    if (finalFinalSpped > this.MaxMovementSpeedRequiredClamps[i].Amount)
                    {
                        finalFinalSpped = this.MaxMovementSpeedRequiredClamps[i].Amount;
                    }
                }

                for (int i = 0; i < this.MinMovementSpeedRequiredClamps.Count; i++)
                {
                    if (finalFinalSpped < this.MinMovementSpeedRequiredClamps[i].Amount)
                    {
                        finalFinalSpped = this.MinMovementSpeedRequiredClamps[i].Amount;
                    }
                }
           
                // Channeling with movement allowed scales the result, for example 1.9 times a
                // MovePenalty of 0.5 gives 0.95. This reads SpellToCast_MemorySlot, which a
                // channel state always has set by UseAbility.
                if (State == StateId.UseAbility && SubState == CreatureSubStateId.Channeling && SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
                {
                    finalFinalSpped *= SpellToCast_MemorySlot.DataRef.MovePenalty;
                }

                    
                return finalFinalSpped;
            }
        }

        public List<MovementBonusModifierData> MinMovementSpeedRequiredClamps = new List<MovementBonusModifierData>();
        public List<MovementBonusModifierData> ExtraMovementBonus = new List<MovementBonusModifierData>();
        public List<MovementBonusModifierData> MaxMovementSpeedRequiredClamps = new List<MovementBonusModifierData>();

        public int ScoreBonus { get; private set; }
        /// <summary>
        /// Adds fixed points per action. Ids without a case, such as Block passed from
        /// ApplyAttackHit, leave the score unchanged.
        /// </summary>
        public void AwardScoreBonusForAction(ScoreBonusSystemId bonusForAction)
        {
            switch (bonusForAction)
            {
                case ScoreBonusSystemId.Kill:
                    ScoreBonus += 15;
                    break;
                case ScoreBonusSystemId.BackstabKill:
                    ScoreBonus += 40;
                    break;
                case ScoreBonusSystemId.FleshStab:
                    ScoreBonus += 1;
                    break;
                case ScoreBonusSystemId.Decapitation:
                    ScoreBonus += 60;
                    break;
            }
        }
        /// <summary>
        /// Builds the helper objects before any tick can run. The movement controllers receive this
        /// creature, so Attributes must exist before they read it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this.Attributes = new CreatureAttributes();
            this.MovementController = new CreatureMovement(this);
            this.DirectionMovement = new CreatureDirectionalMovement(this);
            this.MemorizedAbilities = new List<MemorizedAbility>();
            UltimateAbility = new MemorizedAbility();
        }
        public void AddModifiedState(ModifiedStateId id)
        {
            ModifiedState.Add(id);
        }
        public void RemoveModifiedState(ModifiedStateId id)
        {
            ModifiedState.Remove(id);
        }

        /// <summary>
        /// True while at least one copy of the flag remains in ModifiedState.
        /// </summary>
        public bool IsInModifiedState(ModifiedStateId id)
        {
            if (ModifiedState.Contains(id))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Instantiates each prefab found for the asset ids, parents it under this creature and
        /// equips it. Ids with no prefab are skipped. EquipItem ignores the request while the
        /// creature is Dead or Stunned.
        /// </summary>
        public void CreateEquipment(List<AssetId> equipment)
        {
            for (int i = 0; i < equipment.Count; i++)
            {
                var prefab = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(equipment[i]);
                if (prefab != null)
                {
                    var instance = prefab.LoadGameObjectAndCreateInstance();
                    instance.transform.SetParent(this.transform);
                    this.EquipItem(instance.GetComponent<EquipableItem>());
                }
            }
        }
        /// <summary>
        /// Order matters. It copies the defaults, then sets health from the skin, then adds each
        /// item's bonuses, then lets weapon and shield data overwrite their fields (the last weapon
        /// or shield in the list wins), then applies meal percentages to the health that already
        /// includes item bonuses.
        /// </summary>
        public void AdjustAttributesFromData(CreatureAttributes defaultAttributes, HeroGladiatorWeaponArmorSkin skin, GladiatorDataStruct data, List<EquipableItem> equipment)
        {
            this.Attributes.CopyFrom(defaultAttributes);
            // Health and MaxHealth both start at the skin value, replacing whatever the defaults
            // held.
            this.Attributes.MaxHealth = this.Attributes.Health = skin.Health;

            if (equipment != null)
            {
                for (int i = 0; i < equipment.Count; i++)
                {
                    this.Attributes.MovementSpeed += equipment[i].MyData<EquipmentItemData>().BonusMovement;
                    this.Attributes.BonusAttackDamage += equipment[i].MyData<EquipmentItemData>().BonusDamage;
                    this.Attributes.Health += equipment[i].MyData<EquipmentItemData>().BonusHealth;
                    this.Attributes.MaxHealth += equipment[i].MyData<EquipmentItemData>().BonusHealth;
                    this.Attributes.UltimateSlot += equipment[i].MyData<EquipmentItemData>().BonusUltimateSlot;

                    // Weapon stats replace the defaults rather than adding to them, so range,
                    // damage, types and animations come entirely from the weapon.
                    WeaponItem myWeapon = equipment[i] as WeaponItem;
                    if (myWeapon != null)
                    {
                        this.Attributes.HorizontalRange = myWeapon.WeaponDataRef.HorizontalRange;
                        this.Attributes.MinDamage = myWeapon.WeaponDataRef.MinDamage;
                        this.Attributes.MaxDamage = myWeapon.WeaponDataRef.MaxDamage;
                        this.Attributes.AttackTypeId = myWeapon.WeaponDataRef.AttackTypeId;
                        this.Attributes.DamageTypeId = myWeapon.WeaponDataRef.DamageTypeId;
                        this.Attributes.WeaponAttackAnimations = myWeapon.WeaponDataRef.WeaponAttackAnimations;
                        this.Attributes.WeaponAttackSpeedMultiplier = myWeapon.WeaponDataRef.WeaponAttackSpeedModifier;
                    }
                    if (equipment[i].MyData<EquipmentItemData>().Class == EquipmentClass.Shield)
                    {
                        this.Attributes.ShieldMaterial = equipment[i].MyData<EquipmentItemData>().ShieldMaterial;
                        this.Attributes.ShieldDamageBlockPercentageMin = equipment[i].MyData<EquipmentItemData>().ShieldDamageBlockPercentageMin;
                        this.Attributes.ShieldDamageBlockPercentageMax = equipment[i].MyData<EquipmentItemData>().ShieldDamageBlockPercentageMax;

                    }
                }
            }

            int healthBonusFromFood = 0;
            int damageBonusFromFood = 0;
            // Without an active campaign, the meal bonuses are skipped and MaxHealth keeps the
            // value built from equipment.
            if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null)
            {
                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal != UITavernMealSlot.MealId.None)
                {
                    var meal = UITavernMealSlot.MealStaticData.GetMeal(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal);
                    healthBonusFromFood += meal.BonusHealthPercent;
                    damageBonusFromFood += meal.BonusDamagePercent;
                   this. Attributes.MaxEnergySlots += meal.ExtraEnergy;
                }
                // The damage bonus is a percentage of MaxDamage and adds to BonusAttackDamage. The
                // health bonus is a percentage of current Health, and MaxHealth is then set equal
                // to the result, so a 20 percent meal on 100 health gives 120 of 120.
                this.Attributes.BonusAttackDamage += Helper.Percent(this.Attributes.MaxDamage, damageBonusFromFood);
                this.Attributes.Health += Helper.Percent(this.Attributes.Health, healthBonusFromFood);
                this.Attributes.MaxHealth = this.Attributes.Health;
            }

        }
        /// <summary>
        /// On creation it records the spawn point and rolls how many hurts make a sequence. Other
        /// events only go to the base handler.
        /// </summary>
        protected override void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            base.OnEventTriggered(eventId, eventArgs);
            if (eventId == GameServerObjectEventId.OnObjectCreated)
            {
                this.SpawnPosition = this.Position;
				this.SetMaxHurtSequence();
            }
        }

        /// <summary>
        /// With the flag set it also requires one of the movement controllers to report motion, so
        /// a creature in Move state whose path has ended returns false.
        /// </summary>
        public bool IsInMovingState(bool shouldControllerMustAlsoBeMoving = false)
        {
            if (this.State == StateId.Move || this.State == StateId.DirectionalMove)
            {

                if (shouldControllerMustAlsoBeMoving)
                {
                    if (this.DirectionMovement.IsMoving || this.MovementController.IsMoving) 
                        return true;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets the slot's usage: used charges 0, last-use time 0 and the given level. Passive
        /// abilities are instantiated at once and owned by this creature, so they act without being
        /// cast.
        /// </summary>
        public void CreateAbilityOnSpecificSlot(AbilityData data, int charges, MemorizedAbility ability, int skillLevel = 0)
        {
            ability.IsSlotUsed = true;
            ability.DataRef = data;
            ability.Charges = charges;
            ability.ChargesUsed = 0;
            ability.LastTimeAbilityUsed = 0;
            ability.SkillLevel = skillLevel;
            if (data.CastMethod == SuperAbilityCastMethodId.Passive)
            {
                var instance = SingletonMonoBehaviour<ZoneManager>.Instance.CreateFromPrefabAndGetComponent<Ability>(data.gameObject);
                instance.Level = skillLevel;
                instance.CreatureOwnerRef = this;
                ability.PassiveAbilityRef = instance;
            }
        }

        /// <summary>
        /// Always appends a new slot rather than reusing one freed by RemoveMemorizedAbility.
        /// SlotIndex is set to the count before the add, so it matches the slot's list position.
        /// </summary>
        public void CreateAbilityOnFirstAvailableMemorySlot(AbilityData data, int skillLevel)
        {

            var newMemorySlot = new MemorizedAbility { SlotIndex = MemorizedAbilities.Count, IsSlotUsed = false };
            this.MemorizedAbilities.Add(newMemorySlot);
            this.CreateAbilityOnSpecificSlot(data, data.Charges, newMemorySlot, skillLevel);
        }

        /// <summary>
        /// Leaves the slot in the list so other indices do not shift. UseAbility(int) then rejects
        /// it because IsSlotUsed is false.
        /// </summary>
        public void RemoveMemorizedAbility(int slotIndex)
        {
            this.MemorizedAbilities[slotIndex].DataRef = null;
            this.MemorizedAbilities[slotIndex].IsSlotUsed = false;
        }


        /// <summary>
        /// Compares against the input manager's active character, and returns false when there is
        /// no InputManager instance.
        /// </summary>
        public bool IsPlayerHero()
        {


            if (SingletonMonoBehaviour<InputManager>.Instance != null && SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter == this.gameObject)
                return true;

            return false;
        }

        /// <summary>
        /// Unlike IsPlayerHero, the hero's pet also earns crowd favor.
        /// </summary>
        public void AwardCrowdFavorIfIAmHero(CrowdPleasureId id)
        {
            if (SingletonMonoBehaviour<InputManager>.Instance != null)
            {
                if (SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter == this.gameObject || SingletonMonoBehaviour<InputManager>.Instance.MyPet == this.gameObject)
                {
                    SingletonMonoBehaviour<ArenaCrowndManager>.Instance.ModifyCrowdPleasure(id);
                }
            }
        }

        /// <summary>
        /// The controllers step first, then at most one forced-motion routine runs. FlyFall takes
        /// precedence over an active pushback.
        /// </summary>
        private void FixedUpdate()
        {
            this.DirectionMovement.FixedUpdate();
            this.MovementController.FixedUpdate();
            if (this.State == StateId.FlyFall)
            {
                this.FixedUpdateFlyState();
            }
            else if (this.IsPushbackDirection != PushbackType.None)
            {
                this.FixedUpdatePushBackState();
            }
        }

        /// <summary>
        /// Energy here is a load that abilities raise and time lowers. While the exhaustion timer
        /// runs, Energy is set to timer times MaxEnergy: with MaxEnergy 100 it reads 80 on the
        /// first tick and falls toward 0 over 0.8 seconds. When the timer expires while still
        /// exhausted, the creature is stunned for 2 seconds and Energy resets to 0.
        /// </summary>
        protected override void OnTick()
        {
            base.OnTick();
            if (this.ExhaustedCooldownTimer.HasValue)
            {
                // A dead creature freezes the exhaustion timer, so it never expires after death.
                if (this.State != StateId.Dead)
                {
                    Attributes.Energy = this.ExhaustedCooldownTimer.Value * Attributes.MaxEnergy;
                    this.ExhaustedCooldownTimer -= Time.deltaTime;
                    if (this.ExhaustedCooldownTimer <= 0)
                    {
                        this.ExhaustedCooldownTimer = null;
                        if (Attributes.IsExhausted)
                        {
                            this.Stun(2);
                            this.Speak("I am exhausted!");
                            this.Attributes.IsExhausted = false;
                            this.Attributes.Energy = 0;
                            this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.Exhausted);
                            if (this.IsPlayerHero())
                            {
                                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayExhausted();
                            }
                        }
                    }
                }
            }
            else
            {
                // Normal decay uses the regeneration rate. While exhausted without a timer, the
                // exhausted recovery rate is used instead. The result is clamped to 0 through
                // MaxEnergy.
                float amount = Attributes.EnergyRegenerationRatePerSecond;
                if (Attributes.IsExhausted)
                {
                    amount = Attributes.EnergyExhaustedRecoveryRatePerSecond;
                }
                Attributes.Energy -= amount * Time.deltaTime;
                Attributes.Energy = Mathf.Clamp(Attributes.Energy, 0, Attributes.MaxEnergy);
            }

            // Cooldowns tick down for every slot, including unused ones, and are floored at 0 so
            // the UseAbility check of at most 0 passes.
            for (int i = 0; i < this.MemorizedAbilities.Count; i++)
            {
                this.MemorizedAbilities[i].CooldownInSecondsRemaining -= Time.deltaTime;
                if (this.MemorizedAbilities[i].CooldownInSecondsRemaining <= 0)
                {
                    this.MemorizedAbilities[i].CooldownInSecondsRemaining = 0;
                }
            }

            // The end checks also run once per frame, after the controllers update, besides the
            // checks in FixedUpdate.
            this.DirectionMovement.Update();
            this.MovementController.Update();
            if (this.State == StateId.FlyFall)
            {
                this.DetectEndOfFlyState();
            }
            else if (this.IsPushbackDirection != PushbackType.None)
            {
                this.DetectForEndOfPushback();
            }

            switch (this.State)
            {
                // Only the idle-variation timer runs while Stopped; nothing here changes state.
                case StateId.Stopped:
                    this.DoIdle2Timer -= Time.deltaTime;
                    if (this.DoIdle2Timer <= 0)
                    {
                        this.DoIdle2Timer = RandomNumber.Range(5, 10);
                    }
                    break;
                case StateId.Stunned:
                case StateId.Hurt:
                    // A stun pushback holds the stun at its 9999 placeholder. The countdown starts
                    // only after DetectForEndOfPushback ends the push and sets a real stun or
                    // stops.
                    if (this.IsPushbackDirection != PushbackType.StunPushback)
                    {
                        this.StunTimer -= Time.deltaTime;
                        if (this.StunTimer <= 0)
                        {
                            this.Stop();
                        }
                    }
                    break;
                case StateId.Attack:
                    this.UpdateAttackState();
                    break;
                case StateId.Dead:
                    // FirstDeathUpdate lasts only from Die until the next tick, giving listeners
                    // one frame to tell a fresh death apart.
                    if (this.SubState == CreatureSubStateId.FirstDeathUpdate)
                    {
                        this.SubState = CreatureSubStateId.None;
                    }
                    this.DeathTimer -= Time.deltaTime;
                    break;
                case StateId.UseAbility:
                    // Channeled abilities end themselves, so the channel substate gets no timer
                    // here.
                    if (this.SubState != CreatureSubStateId.Channeling)
                    {
                        // Second phase: the spell already fired and the state ends at the full
                        // animation length over the cast speed. Example: a 2 second animation at
                        // speed 2 stops at 1 second.
                        if (this.SubState == CreatureSubStateId.FinishingSpellTimer)
                        {
                            this.SpellCastTimer += Time.deltaTime;
                            if (this.SpellCastTimer >= this.SpellAnimationData.LengthInSeconds * (1f / this.SpellToCast_MemorySlot.DataRef.CastAnimationSpeed))
                            {
                                this.Stop();

                            }
                        }
                        else
                        {
                            if (this.SpellToCast_MemorySlot != null && this.SpellToCast_TargetData != null)
                            {
                                this.SpellCastTimer += Time.deltaTime;

                                // First phase: the cast fires at the trigger point. Example: a 2
                                // second animation, trigger 0.5 and speed 2 fire at 0.5 seconds,
                                // then the substate moves to the finishing phase.
                                float spellEndTrigger = this.SpellAnimationData.LengthInSeconds * this.SpellAnimationData.TriggerPointPercent * (1f / this.SpellToCast_MemorySlot.DataRef.CastAnimationSpeed);

                                if (this.SpellCastTimer >= spellEndTrigger)
                                {

                                    this.CastTheSelectedAbility();
                                    this.SubState = CreatureSubStateId.FinishingSpellTimer;
                                }
                            }

                        }


                    }
                    break;
            }
        }

        /// <summary>
        /// Loads an ability prefab by a fixed asset id and casts it at the creature's own position
        /// through a temporary one-charge slot. It goes through UseAbility, so the same state,
        /// cooldown, exhaustion and energy rules apply.
        /// </summary>
        public void CastLevelUpPower()
        {
            var prefab = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.GetPrefab(new AssetId(131980849885835821));
            var abilityData = prefab.LoadComponentFromGameObject<AbilityData>();
            MemorizedAbility newAbility = new MemorizedAbility
            {
                DataRef = abilityData,
                IsSlotUsed = true,
                Charges = 1
            };

            this.UseAbility(newAbility, new ServerAbilityCastTargetData { Caster = this, TargetLocation = Position });
        }
        /// <summary>
        /// One ultimate per creature. It needs enough crowd favor, and a refusal speaks a line and
        /// leaves UsedUltimate false so it can be tried again. It bypasses UseAbility, so no
        /// energy, cooldown or charge is spent, and the ability receives only the caster as its
        /// target.
        /// </summary>
        public void CastUltimateAbility()
        {
            if (this.State != StateId.Dead && this.State != StateId.FlyFall && !this.UsedUltimate && (this.UltimateAbility == null || this.UltimateAbility.DataRef != null))
            {
                if (!SingletonMonoBehaviour<ArenaCrowndManager>.Instance.HasEnoughFavorToCallGods())
                {
                    this.Speak("The energy of the crowd is too low for the gods to hear me");
                    return;
                }

                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SingletonMonoBehaviour<ArenaAudioManager>.Instance.CastUltimate);

                var instance = SingletonMonoBehaviour<ZoneManager>.Instance.CreateFromPrefabAndGetComponent<Ability>(this.UltimateAbility.DataRef.gameObject);
                instance.RaiseEvent(GameServerObjectEventId.OnUseAbility, new UseAbilityEventData { CasterRef = this, AbilityRef = instance, Targets = new ServerAbilityCastTargetData { Caster = this } });

                UsedUltimate = true;
            }
        }

        public Ability LastAbilityCasted
        {
            get;
            private set;
        }

        /// <summary>
        /// Spawns the ability and sets its level from the slot or from an explicit target override.
        /// It then starts the cooldown and raises CreatureIsAboutToUseAbility on the caster before
        /// OnUseAbility on the ability. Both receive the same event object, so caster listeners can
        /// change what the ability sees. A charge is counted only for abilities that use charges.
        /// </summary>
        void CastTheSelectedAbility(List<ModifiedStateId> modifiedStateAtCastPoint = null)
        {
            LastAbilityCasted = SingletonMonoBehaviour<ZoneManager>.Instance.CreateFromPrefabAndGetComponent<Ability>(this.SpellToCast_MemorySlot.DataRef.gameObject);
            LastAbilityCasted.Level = SpellToCast_MemorySlot.SkillLevel;
            if (this.SpellToCast_TargetData.UseSpecificLevel.HasValue)
            {
                LastAbilityCasted.Level = this.SpellToCast_TargetData.UseSpecificLevel.Value;
            }
            this.SpellToCast_MemorySlot.CooldownInSecondsRemaining = this.SpellToCast_MemorySlot.DataRef.Cooldown;

            UseAbilityEventData eventData = new UseAbilityEventData { CasterRef = this, CastState = modifiedStateAtCastPoint, AbilityRef = LastAbilityCasted, Targets = this.SpellToCast_TargetData };

            RaiseEvent(GameServerObjectEventId.CreatureIsAboutToUseAbility, eventData);

            this.SpellToCast_MemorySlot.LastTimeAbilityUsed = Time.time;

            LastAbilityCasted.RaiseEvent(GameServerObjectEventId.OnUseAbility, eventData);

            if (this.SpellToCast_MemorySlot.DataRef.UsesCharges)
            {
                this.SpellToCast_MemorySlot.ChargesUsed++;
            }
        }

        /// <summary>
        /// Needs a CreatureClientObject on the same GameObject to show the overhead text.
        /// </summary>
        public void Speak(string message)
        {
            this.GetComponent<CreatureClientObject>().OverheadChatInstance.Speak(message);
        }

        /// <summary>
        /// Resolves one melee swing against every creature found in range. The bonus starts at
        /// zero. Three or more offensive charges add charges times 10 percent of the base damage,
        /// crowd-favor charges add favor times 40 percent, and either one marks the hit a critical
        /// strike. Example: base 20 with 3 charges and 1 favor adds 6 and 8, so an unblocked hit
        /// deals 34. Charges are spent only when at least one enemy is in range.
        /// </summary>
        public void ApplyAttackHit(PerformBasicAttackEventData attackData, List<Creature> enemiesInRange)
        {
            bool somebodyBlocked = false;
            bool somebodyTookDamage = false;
            ShieldMaterialId shieldWhoBlockedMaterial = ShieldMaterialId.Wood;
            int numberOfEnemiesKilled = 0;
            Creature  firstEnemyWhoTookDamage = null;
			bool isAPiercingAttack = false;
            int numberOfBeastsKilled = 0;

			float totalDamageWithBonusFromChargesOrFavor = 0;

            bool consumeOffensiveCharges = false; ;

            if (enemiesInRange.Count > 0)
            {
                if (Attributes.OffensiveCharges >= 3)
                {
                    consumeOffensiveCharges = true;

                    totalDamageWithBonusFromChargesOrFavor = Helper.Percent(attackData.Damage, Attributes.OffensiveCharges * 10);
                    Attributes.OffensiveCharges = 0;

                    attackData.DamageModifiers.Add(DamageSourceModifierId.CriticalStrike);
                }

                if (Attributes.CrowdFavorOffensiveCharges > 0)
                {
                    attackData.DamageModifiers.Add(DamageSourceModifierId.CriticalStrike);
                    totalDamageWithBonusFromChargesOrFavor += Helper.Percent(attackData.Damage, Attributes.CrowdFavorOffensiveCharges * 40);
                    Attributes.CrowdFavorOffensiveCharges = 0;
                }

            }

            for (int i = 0; i < enemiesInRange.Count; i++)
            {
                // A piercing attack ignores blocks; the flag only drives the text shown after the
                // swing.
                var blockData = attackData.HasCreatureBlocked(enemiesInRange[i]);

                if (blockData != null)
                {
                    if (attackData.IsPiercingBlockAttack())
                    {
                        isAPiercingAttack = true;
                    }
                }
                // Creatures listed as having dodged get no damage, sound or score from this swing.
                if (!attackData.CreaturesWhoDodgedAttack.Contains(enemiesInRange[i]))
                {
                    // A non-piercing block reduces the full damage, bonus included, by the blocked
                    // percentage: 34 damage at 50 percent blocked deals 17. The last blocker's
                    // shield material picks the impact sound.
                    if (blockData != null && attackData.IsPiercingBlockAttack() == false)
                    {

                        BaseScript.PlayTextEffect("BlockTextEffect", enemiesInRange[i].Position + new Vector2(0, 0.69f), blockData.PercentDamageBlocked + "%");
                        somebodyBlocked = true;
                        shieldWhoBlockedMaterial = enemiesInRange[i].Attributes.ShieldMaterial;
                        enemiesInRange[i].AwardCrowdFavorIfIAmHero(CrowdPleasureId.BlockAttack);
                        enemiesInRange[i].AwardScoreBonusForAction(ScoreBonusSystemId.Block);
                        // Send modified dmg based on percentage...
                        enemiesInRange[i].ReceiveDamageSource(Helper.Percent(attackData.Damage + totalDamageWithBonusFromChargesOrFavor, 100 - blockData.PercentDamageBlocked), attackData.AttackerRef, DamageType.Physical, AttackIsPrimaryAttack, attackData.SpecialAttackId, attackData.DamageModifiers);
                    }

                    else
                    {
                        // Only the first creature that takes an unblocked hit plays hurt vocals,
                        // so a multi-hit swing sounds one voice.
                        if (firstEnemyWhoTookDamage == null)
                        {
                            firstEnemyWhoTookDamage = enemiesInRange[i];
                        }
                        this.AwardScoreBonusForAction(ScoreBonusSystemId.FleshStab);
                        
                        this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.Hit);
                        somebodyTookDamage = true;
                        enemiesInRange[i].ReceiveDamageSource(attackData.Damage + totalDamageWithBonusFromChargesOrFavor, attackData.AttackerRef, DamageType.Physical, AttackIsPrimaryAttack, attackData.SpecialAttackId, attackData.DamageModifiers);
                        // The hurt reaction comes after damage, and creatures the hit killed or
                        // sent flying are skipped.
                        if (Attributes.AttackHurtStuns)
                        {
                            if (enemiesInRange[i].State != StateId.Dead && enemiesInRange[i].State != StateId.FlyFall)
                            {
                                enemiesInRange[i].Hurt(attackData.AttackerRef);
                            }
                        }
                        // Kills are read from each target's state after the hit and are used for
                        // the multi-kill rewards below.
                        if (enemiesInRange[i].State == StateId.Dead)
                        {
                            numberOfEnemiesKilled++;
                            if (enemiesInRange[i].CreatureDataRef.IsAnimal)
                            {
                                numberOfBeastsKilled++;
                            }
                        }
                        // The mini knockback pushes each surviving, hurtable target away from the
                        // attacker along the x axis.
                        if (Attributes.AttackHurtStuns && !enemiesInRange[i].IsInModifiedState(ModifiedStateId.CannotBeHurt) && enemiesInRange[i].State != StateId.Dead && enemiesInRange[i].State != StateId.FlyFall)
                        {
                            enemiesInRange[i].MiniKnockback(Position, Attributes.AttackMiniKnockbackMinDistance, Attributes.AttackMiniKnockbackMaxDistance, Attributes.AttackMiniKnockbackSpeed);
                        }
                    }
                }
            }

            // Impact sounds play once per swing, not once per target.
            if (somebodyBlocked)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlaySwordHitShield(shieldWhoBlockedMaterial);
            }
            if (somebodyTookDamage)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlaySwordHitFlesh();

                if (firstEnemyWhoTookDamage != null)
                {
                    firstEnemyWhoTookDamage.PlayMyHurtVocals();
                }

                if (isAPiercingAttack)
                {
                    BaseScript.PlayTextEffect("BlockTextEffect", attackData.AttackerRef.Position + new Vector2(0, 0.69f), "Piece");
                }
            }

            // Tiers are exclusive: three or more kills earn the triple-kill reward, exactly two
            // earn the double-kill reward.
            if (numberOfEnemiesKilled >= 3)
            {
                this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroTripleKillAndAbove);
                if (this.IsPlayerHero())
                {
                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.TRIPLEKILL_ACH);
                }
            }
            else if (numberOfEnemiesKilled >= 2)
            {
                this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroDoubleKill);

                if (this.IsPlayerHero())
                {
                    SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.DOUBLEKILL_ACH);
                }
            }
            // Campaign stats rise by one per killing swing, not per creature killed. Because the
            // checks use equality, the first-blood and beast-slayer unlocks fire only when the
            // counters reach 1 and 25.
            if (numberOfEnemiesKilled > 0)
            {
                if (this.IsPlayerHero())
                {
                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.EnemiesSlain++;
                    if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.EnemiesSlain == 1)
                    {
                        SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.FIRSTBLOOD_ACH);
                    }
                    if (attackData.DamageModifiers.Contains(DamageSourceModifierId.Backstab))
                    {
                        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.BackstabKills++;
                        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.BackstabKills == 1)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.BACKSTAB_ACH);

                        }
                    }
                    if (numberOfBeastsKilled > 0)
                    {
                        SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.BeastsSlain++;
                        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Stats.BeastsSlain == 25)
                        {
                            SingletonMonoBehaviour<AchievementManager>.Instance.UnlockAchievement(Achievement.BEASTSLAYER_ACH);
                        }
                    }
                }
            }

            if (consumeOffensiveCharges)
            {
                Attributes.OffensiveCharges = 0;
            }
        }

        /// <summary>
        /// Per-creature clips take priority. Without them the hero and other creatures use
        /// different shared vocal sets. The hurt and attack variants below follow the same rule.
        /// </summary>
        public void PlayMyDeathVocals()
        {
            if (this.CreatureDataRef.DeathVocals != null && this.CreatureDataRef.DeathVocals.Length > 0)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.CreatureDataRef.DeathVocals);
            }
            else
            {
                if (IsPlayerHero())
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayHeroVocalDeath();
                }
                else
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayVocalDeath();
                }
            }
        }

        public void PlayMyHurtVocals()
        {
            if (this.CreatureDataRef.HurtVocals != null && this.CreatureDataRef.HurtVocals.Length > 0)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.CreatureDataRef.HurtVocals);
            }
            else
            {
                if (IsPlayerHero())
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayHeroVocalHurt();
                }
                else
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayVocalHurt();
                }
            }
        }

        public void PlayMyAttackVocals()
        {

            if (this.CreatureDataRef.AttackVocals != null && this.CreatureDataRef.AttackVocals.Length > 0)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(this.CreatureDataRef.AttackVocals);
            }
            else
            {
                if (IsPlayerHero())
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayHeroVocalAttack();
                }
                else
                {
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayVocalAttack();
                }
            }
        }


        /// <summary>
        /// Advances the current swing. PreparingAttack waits for the impact point, then hits. The
        /// swing then waits through the rest of the animation, allows input from 80 percent of its
        /// length and finishes at full length. Example: AttackLength 1.2 and trigger 0.5 give
        /// impact at 0.6, input from 0.96 and completion at 1.2 seconds.
        /// </summary>
        private void UpdateAttackState()
        {

            switch (this.SubState)
            {

                case CreatureSubStateId.GetInRange:
                case CreatureSubStateId.Channeling:
                default:
                    break;
                case CreatureSubStateId.PreparingAttack:
                    this.Timer += Time.deltaTime;
                    float attackImpactPointInAnimation = this.AttackLength * this.AttackAnimationData.TriggerPointPercent;
                    if (this.Timer >= attackImpactPointInAnimation)
                    {
                        // Damage is rolled once per swing and shared by every target or by the
                        // projectile.
                        float totalDamage = Attributes.GetRandomTotalDamage();

                        // Ranged attackers launch a projectile horizontally along their facing,
                        // and the basic-attack events below are not raised for them.
                        if (this.Attributes.ProjectilePrefab != null)
                        {
                            Vector2 forwardDirection = new Vector2(-1, 0);
                            if (ForwardDirection == CreatureForwardDirectionId.Right)
                            {
                                forwardDirection = new Vector2(1, 0);
                            }

                            var newProjectile = Instantiate(this.Attributes.ProjectilePrefab);
                            newProjectile.transform.SetParent(SingletonMonoBehaviour<ZoneManager>.Instance.OtherInstances.transform);
                            newProjectile.transform.localScale = Vector3.one;
                            var projScript = newProjectile.GetComponent<Projectile>();
                            projScript.Launch(this, forwardDirection, null, totalDamage);
                        }
                        else
                        {
                            List<Creature> enemies = BaseScript.FindAllNonFriendsInForwardAttackRange(this, Attributes.HorizontalRange, Attributes.VerticalRange);

                            PerformBasicAttackEventData attackData = new PerformBasicAttackEventData { AttackerRef = this, DefenderRef = enemies, IsPrimaryAttack = this.AttackIsPrimaryAttack, SpecialAttackId = this.AttackSpecialAttackId, Damage = totalDamage };

                            // A roll at or below MissChance marks a complete miss. The
                            // before-events that follow may still clear or set that flag.
                            if (this.Attributes.MissChance > 0)
                            {
                                if (RandomNumber.Range(1, 101) <= this.Attributes.MissChance)
                                {
                                    attackData.AttackerMissedCompletely = true;
                                }
                            }
                            // Event order: the attacker's before-event, each defender's
                            // before-event, the hit, then the matching after-events.
                            // Before-listeners can change the shared attack data, such as damage,
                            // dodges or the miss flag, before ApplyAttackHit reads it.
                            RaiseEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, attackData);

                            for (int i = 0; i < enemies.Count; i++)
                            {
                                enemies[i].RaiseEvent(GameServerObjectEventId.OnBeforeReceiveBasicAttackFromEnemy, attackData);
                            }

                            if (attackData.AttackerMissedCompletely)
                            {
                                BaseScript.PlayTextInfoEvent(this, "Miss!");
                            }
                            else
                            {
                                this.ApplyAttackHit(attackData, enemies);
                            }

                            RaiseEvent(GameServerObjectEventId.OnAfterPerformBasicAttack, attackData);
                            for (int i = 0; i < enemies.Count; i++)
                            {
                                enemies[i].RaiseEvent(GameServerObjectEventId.OnAfterReceiveBasicAttackFromEnemy, attackData);
                            }

                        }

                        this.SubState = CreatureSubStateId.MadeHitWaitingForAttackSwing;
                    }
                    break;
                case CreatureSubStateId.MadeHitWaitingForAttackSwing:
                case CreatureSubStateId.AttackIsAlmostFinishedAndCanMakeInputAction:
                    this.Timer += Time.deltaTime;
                    if (this.Timer >= Helper.Percent(this.AttackLength, 80))
                    {
                        this.SubState = CreatureSubStateId.AttackIsAlmostFinishedAndCanMakeInputAction;
                    }
                    // At completion, listeners may set DoNotExecuteStopOrAttack to keep the
                    // creature from stopping, for example to chain into another action.
                    if (this.Timer >= this.AttackLength)
                    {
                        this.SubState = CreatureSubStateId.None;

                        AttackCycleCompletedEventData completed = new AttackCycleCompletedEventData { CreatureRef = this };
                        RaiseEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, completed);

                        if (!completed.DoNotExecuteStopOrAttack)
                        {
                            this.Stop();
                        }
                    }
                    break;
            } 
        }

        /// <summary>
        /// Moves the rigidbody by direction times speed per physics step: speed 4 at 0.02 seconds
        /// moves 0.08 units. The direction is not normalized here, so its length scales the speed.
        /// </summary>
        private void FixedUpdatePushBackState()
        {
            Rigidbody2D body2D = GetComponent<Rigidbody2D>();
            Vector2 movement = this.PushbackDirection * this.PushbackSpeed * Time.fixedDeltaTime;
            body2D.MovePosition(body2D.position + movement);
            this.DetectForEndOfPushback();
        }

        /// <summary>
        /// The push ends once the straight-line distance from the start reaches the target distance
        /// or a collision was flagged. The command lock is lifted either way. Only a stun pushback
        /// changes state; other kinds, such as a death skite, leave the state as it is.
        /// </summary>
        private void DetectForEndOfPushback()
        {
            Rigidbody2D body2D = GetComponent<Rigidbody2D>();
            float distanceFromStart = Vector2.Distance(body2D.position, this.PushbackStartPosition);
            if (distanceFromStart >= this.PushbackDistance || this.PushbackDetectedCollision)
            {
                this.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                this.PushbackDirection = Vector2.zero;
                if (this.IsPushbackDirection == PushbackType.StunPushback)
                {
                    // StunTimer is zeroed first so that Stun's longer-stun-wins check and Stop's
                    // remaining-stun check both let the follow-up through.
                    StunTimer = 0;
                    this.IsPushbackDirection = PushbackType.None;
                    if (this.OnStunPushbackCompletedStunLength > 0)
                    {
                        this.Stun(OnStunPushbackCompletedStunLength);
                    }
                    else
                    {
                        this.Stop();
                    }
                }
                else
                {
                    this.IsPushbackDirection = PushbackType.None;
                }
            }
        }

        /// <summary>
        /// Reset by FlyFall. It keeps the landing dust and sound to once per fly-fall, since the
        /// end check runs every frame and physics step.
        /// </summary>
        public bool FlyFallHasLanded { get; private set; } = false;

        /// <summary>
        /// Same motion as a pushback, but FixedUpdate picks it by State rather than by pushback
        /// kind.
        /// </summary>
        void FixedUpdateFlyState()
        {
            Rigidbody2D body2D = GetComponent<Rigidbody2D>();
            Vector2 movement = this.PushbackDirection * this.PushbackSpeed * Time.fixedDeltaTime;
            body2D.MovePosition(body2D.position + movement);

            this.DetectEndOfFlyState();

        }
        /// <summary>
        /// After landing, the collision flag is forced true so later checks stay landed, and ground
        /// time counts down through StunTimer on every call. When it runs out, commands unlock and
        /// the creature either stops or takes the after-getup stun.
        /// </summary>
        void DetectEndOfFlyState()
        {
            Rigidbody2D body2D = GetComponent<Rigidbody2D>();
            float distanceFromStart = Vector2.Distance(body2D.position, this.PushbackStartPosition);

            bool flyIsCompleted = false;

            if (distanceFromStart >= this.PushbackDistance || this.PushbackDetectedCollision)
            {
                if (!FlyFallHasLanded)
                {
                    BaseScript.PlayVisualEffect("DustImpact", this);
                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayFallOnFloor();
                }

                this.PushbackDirection = Vector2.zero;
                flyIsCompleted = true;
                FlyFallHasLanded = true;
                PushbackDetectedCollision = true;
            }

            if (flyIsCompleted)
            {
                this.StunTimer -= Time.deltaTime;
                if (this.StunTimer <= 0)
                {
                    this.RemoveModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
                    // The state is set to Stopped first because Stun refuses creatures in FlyFall.
                    // A creature that died while flying is left Dead, and Stun then refuses it.
                    if (this.AfterStunForFlyFall > 0)
                    {
                        if (this.State != StateId.Dead)
                        {
                            this.State = StateId.Stopped;
                        }

                        this.Stun(this.AfterStunForFlyFall);
                    }
                    else
                    {
                        this.Stop();
                    }
                }
            }

        }


        /// <summary>
        /// The direction is taken from the transform toward the point and normalized. A point on
        /// the creature gives a zero vector, which is passed on unchanged.
        /// </summary>
        public void MoveBasedOnDirectionUsingWorldPoint(Vector2 worldPosition)
        {
            Vector2 dirNow = worldPosition - new Vector2(this.transform.position.x, this.transform.position.y);
            dirNow.Normalize();
            MoveBasedOnDirection(dirNow);
        }

        /// <summary>
        /// Directional (stick-style) movement. A channel that allows movement steers without
        /// leaving UseAbility. DirectionalMove just updates its direction. Attacks before their
        /// late phase, stuns, hurts, casts and flights ignore the input. Any other state switches
        /// to DirectionalMove.
        /// </summary>
        public void MoveBasedOnDirection(Vector2 direction)
        {
            if (this.State != StateId.Dead)
            {
                if (this.State == StateId.UseAbility && this.SubState == CreatureSubStateId.Channeling && this.SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
                {
                    this.DirectionMovement.BeginMove();
                    this.DirectionMovement.UpdateDirection(direction);

                    if (LastAbilityCasted != null)
                    {
                        LastAbilityCasted.OnMoveDuringChanneling();
                    }
                }
                else
                {
                    if (this.State == StateId.DirectionalMove)
                    {
                        this.DirectionMovement.UpdateDirection(direction);
                    }
                    else if (this.State == StateId.Attack && (this.SubState == CreatureSubStateId.PreparingAttack || this.SubState == CreatureSubStateId.MadeHitWaitingForAttackSwing))
                    {
                        //cant move
                    }
                    else if (this.State == StateId.Stunned || this.State == StateId.UseAbility || this.State == StateId.Hurt || this.State == StateId.FlyFall)
                    {
                        //cant move
                    }
                    else
                    {
                        // In the late attack phase, movement first ends the swing. A completion
                        // listener can veto it, and the swing then continues untouched.
                        if (this.State == StateId.Attack && this.SubState == CreatureSubStateId.AttackIsAlmostFinishedAndCanMakeInputAction)
                        {
                            AttackCycleCompletedEventData completed = new AttackCycleCompletedEventData { CreatureRef = this };
                            RaiseEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, completed);

                            if (completed.DoNotExecuteStopOrAttack)
                            {
                                return;
                            }
                        }


                        this.State = StateId.DirectionalMove;

                        RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });

                        this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                        this.DirectionMovement.BeginMove();
                        this.DirectionMovement.UpdateDirection(direction);

                        this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState);
                    }
                }
            }
        }

        public void UpdateWalkRunAnimation()
        {
        }

        /// <summary>
        /// Path movement toward a location. It refuses the same states as MoveBasedOnDirection and
        /// also a channel that allows movement, which only directional input can steer. A swing in
        /// its late phase is replaced without the completion event.
        /// </summary>
        public void Move(Vector2 location, List<Vector3> path = null, bool isAggresiveMove = false)
        {
            if (this.State != StateId.Dead)
            {
                if (this.State == StateId.Attack && (this.SubState == CreatureSubStateId.PreparingAttack || this.SubState == CreatureSubStateId.MadeHitWaitingForAttackSwing))
                {
                    //cant move
                }
                else if (this.State == StateId.UseAbility && this.SubState == CreatureSubStateId.Channeling && this.SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
                {
                    //cant move
                }
                else if (this.State == StateId.Stunned || this.State == StateId.UseAbility || this.State == StateId.Hurt || this.State == StateId.FlyFall)
                {
                    //cant move
                }
                else
                {

                    this.State = StateId.Move;

                    RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });

                    this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                    this.MovementController.MoveTo(location, path);

                    this.GetComponent<CreatureClientObject>().ClearStunEffectIfActive(this.State);
                    this.GetComponent<CreatureClientObject>().SetWalkOrRunBasedOnMovementSpeed(isAggresiveMove);
                }
            }
        }

        /// <summary>
        /// Only asks the last cast ability to end its channel. The state change back is left to
        /// that ability.
        /// </summary>
        public void StopChanneling()
        {
            if (this.State == StateId.UseAbility && this.SubState == CreatureSubStateId.Channeling)
            {
                var data = LastAbilityCasted.MyData<AbilityData>();

                LastAbilityCasted.StopChannelingAsSoonAsYouCan();
            }
        }

        /// <summary>
        /// Refused while Dead or while a stun still has time left. StateJustChanged is raised only
        /// when the previous state was not already Stopped. The idle animation variant plays with a
        /// 1 in N chance: N of 4 rolls 1 to 4, so 25 percent.
        /// </summary>
        public void Stop(bool isAggresiveStop = false)
        {
            if (this.State != StateId.Dead)
            {
                if (this.State != StateId.Stunned || this.StunTimer <= 0)
                {
                    if (name == "HERO")
                    {
                        Debug.Log("STOP: ");
                    }
                    StateId prevState = this.State;
                    this.DoIdle2Timer = RandomNumber.Range(5, 10);
                    this.SubState = CreatureSubStateId.None;
                    this.State = StateId.Stopped;
                    if (prevState != StateId.Stopped)
                    {
                        RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });
                    }
                    this.MovementController.StopMoving();
                    this.DirectionMovement.StopMoving();
                    this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                    this.GetComponent<CreatureClientObject>().ClearStunEffectIfActive(this.State);
                    if (Attributes.AlternativeStopAnimations != null && Attributes.AlternativeStopAnimations.Length > 0)
                    {
                        if (UnityEngine.Random.Range(1, Attributes.AlternativeStopAnimationChanceToTrigger + 1) == 1)
                        {
                            this.GetComponent<CreatureAnimationClientObject>().Stand(Attributes.AlternativeStopAnimations[UnityEngine.Random.Range(0, Attributes.AlternativeStopAnimations.Length)]);
                        }
                        else
                        {
                            this.GetComponent<CreatureAnimationClientObject>().Stand();
                        }
                    }
                    else
                    {
                        this.GetComponent<CreatureAnimationClientObject>().Stand();
                    }
                }
            }
        }

        /// <summary>
        /// Out-of-range indices and freed slots are ignored silently.
        /// </summary>
        public void UseAbility(int memorySloIndex, ServerAbilityCastTargetData target)
        {
            MemorizedAbility ability = null;
            if (memorySloIndex >= 0 && memorySloIndex < this.MemorizedAbilities.Count)
            {
                ability = this.MemorizedAbilities[memorySloIndex];
                if (!ability.IsSlotUsed)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            this.UseAbility(ability, target);
        }

        public void UseGeneralStoreItem()
        {
            for (int i = 0; i < this.MemorizedAbilities.Count; i++)
            {

            }
        }

        /// <summary>
        /// Casts from a slot after a chain of gates: no swing in PreparingAttack, not already
        /// casting, not stunned or hurt unless the ability ignores it, not dead or flying, no
        /// cooldown, not exhausted, charges left and the ability's own CanBeCastedAtAll. A refused
        /// call changes nothing but the combo cancellation below.
        /// </summary>
        public void UseAbility(MemorizedAbility abilitySlot, ServerAbilityCastTargetData target)
        {
            // A copy of the flags at call time is passed to the cast, so later flag changes do not
            // alter what the ability sees.
            List<ModifiedStateId> stateWhenCasting = new List<ModifiedStateId>(this.ModifiedState);

            bool isAShield = abilitySlot.DataRef.GetComponent<ShieldPushbackScriptData>() != null;

            // A combo ability cancels the ability being cast and drops to Stopped without an
            // event, so the UseAbility gate below lets the new cast through.
            if (abilitySlot.DataRef.TriggersAsCombo != ComboHotkeyId.None)
            {
                if (this.State == StateId.UseAbility)
                {

                    if (LastAbilityCasted != null)
                    {
                        LastAbilityCasted.RaiseEvent(GameServerObjectEventId.OnDestroyObject, null);
                        LastAbilityCasted = null;
                        this.State = StateId.Stopped;
                    }
                }
            }

            bool consumedGeneralStoreItemMenuActionCharge = false;

            // The hero's general store item is paid from the store charge count instead of energy,
            // and the method returns early when no store charges are left.
            if (IsPlayerHero() && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null && SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItem == abilitySlot.DataRef.UniqueAssetId)
            {
                consumedGeneralStoreItemMenuActionCharge = true;


                if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges <= 0)
                {
                    return;
                }
            }


            if (this.State != StateId.Attack || this.SubState != CreatureSubStateId.PreparingAttack)
            {
                if (this.State != StateId.UseAbility)
                {
                    if (this.State != StateId.Stunned || abilitySlot.DataRef.IgnoreStunState == true)
                    {
                        if (this.State != StateId.Hurt || abilitySlot.DataRef.IgnoreHurtState == true)
                        {
                            if (this.State != StateId.Dead && this.State != StateId.FlyFall)
                            {
                                if (abilitySlot.CooldownInSecondsRemaining <= 0)
                                {
                                    if (!this.Attributes.IsExhausted)
                                    {
                                        if (abilitySlot.ChargesUsed < abilitySlot.Charges)
                                        {
                                            if (abilitySlot.DataRef.CanBeCastedAtAll(this))
                                            {
                                                this.SpellToCast_MemorySlot = null;
                                                this.SpellToCast_TargetData = null;
                                                OnGetInRangeCastTarget = null;
                                                OnGetInRangeCastMemorySlot = null;
                                                this.SpellToCast_MemorySlot = abilitySlot;
                                                this.SpellToCast_TargetData = target;
                                                if (consumedGeneralStoreItemMenuActionCharge)
                                                {
                                                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.GeneralStoreItemCharges--;
                                                }
                                                else
                                                {
                                                    // Each cost slot adds 10 energy. The exhaustion
                                                    // check ran before this line, so the cast that fills
                                                    // the bar still goes through. Example: MaxEnergy
                                                    // 100, Energy 75 and cost 3 give 105, clamped to
                                                    // 100, which triggers exhaustion and its 0.8 second
                                                    // timer.
                                                    Attributes.Energy += abilitySlot.DataRef.EnergySlotCost * 10;
                                                    Attributes.Energy = Mathf.Clamp(Attributes.Energy, 0, Attributes.MaxEnergy);
                                                    if (Attributes.Energy >= Attributes.MaxEnergy)
                                                    {
                                                        Attributes.IsExhausted = true;
                                                        ExhaustedCooldownTimer = .8f;
                                                    }
                                                }
                                                if (abilitySlot.DataRef.UseGeneralActionSoundOnUse)
                                                {
                                                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayGeneralAction();
                                                }
                                                else if (abilitySlot.DataRef.UseRandomAudioClipOnUse != null && abilitySlot.DataRef.UseRandomAudioClipOnUse != null)
                                                {
                                                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(abilitySlot.DataRef.UseRandomAudioClipOnUse);
                                                }
                                                // Instant abilities fire at once without changing
                                                // state, so a moving or attacking creature keeps its
                                                // state unless the data asks to stop movement.
                                                if (abilitySlot.DataRef.IsInstant == true)
                                                {
                                                    if (abilitySlot.DataRef.StopMovementForInstantSpells)
                                                    {
                                                        this.MovementController.StopMoving();
                                                        this.DirectionMovement.StopMoving();
                                                    }
                                                    this.CastTheSelectedAbility(stateWhenCasting);

                                                }
                                                else if (abilitySlot.DataRef.IsChanneling == true)
                                                {
                                                    this.MovementController.StopMoving();
                                                    this.DirectionMovement.StopMoving();

                                                    this.State = StateId.UseAbility;

                                                    RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });

                                                    this.SubState = CreatureSubStateId.Channeling;

                                                    this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                                                    this.CastTheSelectedAbility(stateWhenCasting);
                                                }
                                                else
                                                {
                                                    this.MovementController.StopMoving();
                                                    this.DirectionMovement.StopMoving();
                                                    this.State = StateId.UseAbility;

                                                    RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });

                                                    this.SubState = CreatureSubStateId.None;
                                                    this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                                                    string animationSpecialId = "skill";
                                                    float animationSpeedSpellManeuver = 1;
                                                    if (!string.IsNullOrEmpty(abilitySlot.DataRef.UseSpecificAnimation))
                                                    {
                                                        animationSpecialId = abilitySlot.DataRef.UseSpecificAnimation;
                                                        animationSpeedSpellManeuver = abilitySlot.DataRef.CastAnimationSpeed;
                                                    }

                                                    SpellAnimationData = this.GetComponent<CreatureData>().GetAnimationData(animationSpecialId);
                                                    this.SpellCastTimer = 0;
                                                    this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState, animationSpeedSpellManeuver, animationSpecialId);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the quantity from matching stacks in list order, removing emptied stacks and
        /// stepping the index back so the next stack is not skipped. Example: stacks of 3 and 5
        /// with 4 requested leave one stack of 4. A shortfall empties every match and leaves the
        /// remainder unconsumed.
        /// </summary>
        public void ConsumeItemFromInventory(ItemData itemType, int quantity)
        {
            List<ClientServerUniqueId> itemsToDestroy = new List<ClientServerUniqueId>();

            for (int i = 0; i < Inventory.Count; i++)
            {
                if (Inventory[i].DataRef.UniqueAssetId == itemType.UniqueAssetId)
                {
                    if (Inventory[i].Quantity >= quantity)
                    {
                        Inventory[i].Quantity -= quantity;
                        quantity = 0;
                    }
                    else
                    {
                        quantity -= Inventory[i].Quantity;
                        Inventory[i].Quantity = 0;
                    }

                    if (Inventory[i].Quantity <= 0)
                    {
                        Inventory.RemoveAt(i);
                        i--;
                    }

                    if (quantity <= 0)
                    {
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Only items in the Equipped state move back to the inventory, and only while the creature
        /// is neither Dead nor Stunned.
        /// </summary>
        public void UnequipItem(EquipableItem target)
        {
            if (this.State != StateId.Dead && this.State != StateId.Stunned)
            {
                if (target.State == ItemStateId.Equipped)
                {
                    this.EquipedItems.Remove(target);
                    target.State = ItemStateId.Inventory;
                    this.Inventory.Add(target);
                    target.RaiseEvent(GameServerObjectEventId.OnItemUnEquippedFromCharacter, new ItemEquipedUnequipedEventData { CreatureRef = this, ItemRef = target });

                }
            }
        }
        /// <summary>
        /// An item already in the inventory is taken out of it first. Items from elsewhere, such as
        /// fresh instances from CreateEquipment, are equipped directly.
        /// </summary>
        public void EquipItem(EquipableItem target)
        {
            if (this.State != StateId.Dead && this.State != StateId.Stunned)
            {
                if (target.State == ItemStateId.Inventory)
                {
                    this.Inventory.Remove(target);
                }
                target.State = ItemStateId.Equipped;
                this.EquipedItems.Add(target);
                target.RaiseEvent(GameServerObjectEventId.OnItemEquippedOnCharacter, new ItemEquipedUnequipedEventData { CreatureRef = this, ItemRef = target });


            }
        }


        /// <summary>
        /// The item is placed at the creature's position in the world state.
        /// </summary>
        public void DropInventoryItem(Item target)
        {
            if (this.State != StateId.Dead && this.State != StateId.Stunned)
            {
                this.Inventory.Remove(target);
                target.State = ItemStateId.World;
                target.Position = Position;
            }
        }


        /// <summary>
        /// Items not in this inventory are left alone, so a double call destroys the GameObject
        /// only once.
        /// </summary>
        public void ConsumeInventoryItemAndDestroy(Item item, bool updateInventoryToPlayer = true)
        {
            if (Inventory.Contains(item))
            {
                Inventory.Remove(item);
                Destroy(item.gameObject);
            }
        }

        public void AddItemToInventory(Item item)
        {
            item.State = ItemStateId.Inventory;
            Inventory.Add(item);
        }

        /// <summary>
        /// Enters Pickup and remembers the target. In range, a world item moves into the inventory
        /// and the creature stops. Out of range, it stays in Pickup without moving and
        /// OnEnterRangeWithTarget calls this again once it is in range. No StateJustChanged event
        /// is raised for Pickup.
        /// </summary>
        public void PickUpItem(WorldServerObject target)
        {
            if (this.State != StateId.Dead && this.State != StateId.Stunned)
            {
                this.TargetInteractOnEnterRange = target;
                this.State = StateId.Pickup;

                this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;
                if (this.IsInInteractRange(target))
                {
                    Item item = target as Item;
                    if (item != null)
                    {
                        if (item.State == ItemStateId.World)
                        {
                            this.AddItemToInventory(item);
                        }
                    }

                    this.Stop();
                }
            }
        }

		/// <summary>
		/// Primary attack in the current direction, with no special id or forced animation.
		/// </summary>
		public void AttackForward()
		{
			this.AttackForward(true, null);
		}

		/// <summary>
		/// Starts a swing. A primary attack cannot interrupt an earlier swing before its late
		/// phase, while a secondary attack is blocked only during PreparingAttack. A channel is
		/// abandoned only when its ability allows it. DisabledAttack, death, stuns, hurts and
		/// flights block it.
		/// </summary>
		public void AttackForward(bool isPrimaryAttack, string attackSpecialId, CreatureForwardDirectionId? newDirection = null, string useSpecificAttackAnimation = null)
		{
            bool disregardMagicForAttack = false;

            if (this.State == StateId.UseAbility && this.SubState == CreatureSubStateId.Channeling && LastAbilityCasted != null)
            {
                if (LastAbilityCasted.CanLeaveChannelingModeToAttack())
                {
                    disregardMagicForAttack = true;
                }
            }

			if (!(this.IsInModifiedState(ModifiedStateId.DisabledAttack) == true || this.State == StateId.Dead))
			{
				if (!(isPrimaryAttack && this.State == StateId.Attack && (this.SubState == CreatureSubStateId.PreparingAttack || this.SubState == CreatureSubStateId.MadeHitWaitingForAttackSwing)))
				{
                    if (!(!isPrimaryAttack && this.State == StateId.Attack && (this.SubState == CreatureSubStateId.PreparingAttack)))
                    {

                        if (!(this.State == StateId.Stunned || this.State == StateId.Hurt || this.State == StateId.FlyFall))
                        {
                            if (!(this.State == StateId.UseAbility && disregardMagicForAttack == false))
                            {
                                // In the late phase, the previous swing's completion event fires
                                // first, and a listener can cancel the new attack.
                                if (this.State == StateId.Attack && this.SubState == CreatureSubStateId.AttackIsAlmostFinishedAndCanMakeInputAction)
                                {
                                    AttackCycleCompletedEventData completed = new AttackCycleCompletedEventData { CreatureRef = this };
                                    RaiseEvent(GameServerObjectEventId.OnAttackAnimationCycleCompleted, completed);

                                    if (completed.DoNotExecuteStopOrAttack)
                                    {
                                        return;
                                    }

                                }

                                this.State = StateId.Attack;

                                StateChangedEventData stateChanged = new StateChangedEventData { NewState = this.State };
                                RaiseEvent(GameServerObjectEventId.StateJustChanged, stateChanged);

                                // A StateJustChanged listener can turn the attack into an ability
                                // cast, which is then attempted at the creature itself while the
                                // state already reads Attack.
                                if (stateChanged.AbandonAttackAndCastAbilityInstead)
                                {
                                    this.UseAbility(stateChanged.AbilityToCast, new ServerAbilityCastTargetData { Caster = this });
                                    return;
                                }

                                if (newDirection != null)
                                {
                                    ForwardDirection = newDirection.Value;
                                    this.GetComponent<CreatureClientObject>().FaceDirection(ForwardDirection);
                                }
                                this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;
                                this.MovementController.StopMoving();
                                this.DirectionMovement.StopMoving();

                                this.AttackIsPrimaryAttack = isPrimaryAttack;
                                this.AttackSpecialAttackId = attackSpecialId;

                                // Listeners on NewAttackForwardPhase may replace the forced
                                // animation name; an empty name falls back to a random weapon
                                // attack animation.
                                NewAttackForwardPhase newAttackData = new NewAttackForwardPhase { CreatureRef = this, UseSpecificAttackAnimation = useSpecificAttackAnimation };
                                RaiseEvent(GameServerObjectEventId.NewAttackForwardPhase, newAttackData);

                                if (!string.IsNullOrEmpty(newAttackData.UseSpecificAttackAnimation))
                                {
                                    this.AttackAnimationData = this.CreatureDataRef.GetAnimationData(newAttackData.UseSpecificAttackAnimation);
                                }
                                else
                                {
                                    this.AttackAnimationData = this.CreatureDataRef.GetRandomAttackAnimation(Attributes.WeaponAttackAnimations);
                                }

                                // The swing length shrinks with attack speed: a 0.9 second
                                // animation at multiplier 1.5 lasts 0.6 seconds.
                                var length = this.AttackAnimationData.LengthInSeconds * (1 / Attributes.TotalSpeedMultiplier);
                                if (length == 0)
                                {
                                    length = 1.5f;
                                }
                                this.AttackLength = length;
                                this.Timer = 0;
                                this.SubState = CreatureSubStateId.PreparingAttack;

                                this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState, this.Attributes.TotalSpeedMultiplier, this.AttackAnimationData.Name);

                                this.PlayMyAttackVocals();

                                if (this.CreatureDataRef.AttackAudioTypeSound == AttackAudioTypeSoundId.Shared)
                                {
                                    SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlaySwordAttack();
                                }
                            }
                        }
                    }
				}
			}
		}

		/// <summary>
		/// Pushes the creature backward relative to its facing by a random distance between min and
		/// max at speed 1, without changing its state.
		/// </summary>
		public void MiniKnockback( float min = .14f, float max = .18f)
		{
			float distance = UnityEngine.Random.Range(min, max);
			if (this.ForwardDirection == CreatureForwardDirectionId.Left)
			{
				this.PushDirection(new Vector2(1, 0), 1, distance, PushbackType.SkiteWithNoStateChange);
			}
			else
			{
				this.PushDirection(new Vector2(-1, 0), 1, distance, PushbackType.SkiteWithNoStateChange);
			}
		}


		/// <summary>
		/// Pushes along x away from the source point. A source at the same x pushes the creature
		/// left.
		/// </summary>
		public void MiniKnockback(Vector2 sourcePushFrom, float min = .14f, float max = .18f, float speed = 1)
		{
			float distance = UnityEngine.Random.Range(min, max);
			if (sourcePushFrom.x < this.Position.x)
			{
				this.PushDirection(new Vector2(1, 0), speed, distance, PushbackType.SkiteWithNoStateChange);
			}
			else
			{
				this.PushDirection(new Vector2(-1, 0), speed, distance, PushbackType.SkiteWithNoStateChange);
			}
		}

		/// <summary>
		/// Throws the creature. CannotFlyfall immunity and existing death or flight refuse it.
		/// Commands stay locked from launch until the ground time (stunOnGroundAfterFallTimeLength)
		/// runs out, and the motion reuses the pushback fields without changing the pushback kind.
		/// </summary>
		public void FlyFall(Creature attacker, float stunOnGroundAfterFallTimeLength, Vector2 direction, float speed, float pushDistance, float stunAfterGetUp)
		{
            if (IsInModifiedState(ModifiedStateId.CannotFlyfall))
            {
                return;
            }
			if (!(this.State == StateId.Dead || this.State == StateId.FlyFall))
			{
				this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroFallDown);

				FlyFallHasLanded = false;
				this.DirectionMovement.StopMoving();
				this.MovementController.StopMoving();
				this.State = StateId.FlyFall;
				RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });
				this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;
				this.PushbackDetectedCollision = false;
				this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState);
				this.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
				this.StunTimer = stunOnGroundAfterFallTimeLength;
				this.PushbackDirection = direction;
				this.PushbackSpeed = speed;
				this.PushbackStartPosition = this.GetComponent<Rigidbody2D>().position;
				this.PushbackDistance = pushDistance;
				this.AfterStunForFlyFall = stunAfterGetUp;
			}
		}

        /// <summary>
        /// The longer stun wins: with 3 seconds left, Stun(1) is ignored while Stun(5) replaces it.
        /// Stuns under 0.1 seconds skip the client state update. Dead or flying creatures and
        /// CannotBeStuned immunity refuse it.
        /// </summary>
        public void Stun(float length)
        {
            if (IsInModifiedState(ModifiedStateId.CannotBeStuned))
            {
                return;
            }
            if (!(this.State == StateId.Stunned && this.StunTimer > length))
			{
                if (!(this.State == StateId.Dead || this.State == StateId.FlyFall))
                {
                    this.DirectionMovement.StopMoving();
                    this.MovementController.StopMoving();
                    this.State = StateId.Stunned;
                    RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });
                    this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;
                    
                    if (length >= .1f)
                    {
                        this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState);
                    }
                    this.StunTimer = length;
                }
			}
		}

        /// <summary>
        /// Stun length to apply when a stun pushback ends. Every PushDirection call overwrites it,
        /// 0 by default.
        /// </summary>
        float OnStunPushbackCompletedStunLength = 0;

        /// <summary>
        /// Starts or redirects a push. Only a death skite moves the dead. Flights refuse pushes.
        /// The first push stops movement and locks commands once, and a push during a push only
        /// redirects it. Each call restarts the distance measurement from the current position.
        /// </summary>
        public void PushDirection(Vector2 direction, float speed, float pushDistance, PushbackType pushBackType, float stunLengthAfterPushbackCompleted = 0)
        {
            if (IsInModifiedState(ModifiedStateId.ImmuneToPushDirection))
            {
                return;
            }
            if (!(this.State != StateId.Dead || pushBackType == PushbackType.DeathSkite))
            {
                return;
            }
            if (this.State == StateId.FlyFall)
            {
                return;
            }

            this.OnStunPushbackCompletedStunLength = stunLengthAfterPushbackCompleted;
            if (this.IsPushbackDirection == PushbackType.None)
            {
                this.MovementController.StopMoving();
                this.DirectionMovement.StopMoving();
                this.AddModifiedState(ModifiedStateId.CannotBeIssuedCommandsFromPlayerOrAI);
            }
            if (pushBackType == PushbackType.StunPushback)
            {
                // A stun pushback keeps Stunned with a placeholder time until the push ends;
                // OnTick skips the countdown meanwhile.
                this.StunTimer = 9999;
                this.State = StateId.Stunned;
                RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });
                this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;
                this.GetComponent<CreatureAnimationClientObject>().Stun();
            }
            // Replacing a stun pushback with another kind zeroes the stun, so the next tick ends
            // the Stunned state through Stop.
            if (this.IsPushbackDirection == PushbackType.StunPushback && pushBackType != PushbackType.StunPushback)
            {
                this.StunTimer = 0;
            }

            this.PushbackDetectedCollision = false;
            this.IsPushbackDirection = pushBackType;
            this.PushbackDirection = direction;
            this.PushbackSpeed = speed;
            this.PushbackStartPosition = this.GetComponent<Rigidbody2D>().position;
            this.PushbackDistance = pushDistance;
        }

		public float LastTimeGotHurt { get; private set; }
		public float LastTimeGotHurtBeforeThat { get; private set; }

		int HurtSequenceCounter;
		int HurtSequenceMax;

		/// <summary>
		/// Unity's integer Random.Range excludes its maximum, so this picks 2 or 3.
		/// </summary>
		private void SetMaxHurtSequence ()
		{
			HurtSequenceMax = UnityEngine.Random.Range (2, 4);
		}

        /// <summary>
        /// A stunned creature only shows blood and stays stunned. Otherwise it enters Hurt for the
        /// hurt animation's length divided by its scaling, and the Hurt case in OnTick stops it
        /// afterwards. Example: 0.6 seconds at scaling 1.5 lasts 0.4 seconds. It turns toward the
        /// attacker and records the times of its last two hurts.
        /// </summary>
        public void Hurt(Creature attacker = null)
        {
            if (IsInModifiedState(ModifiedStateId.CannotBeHurt))
            {
                return;
            }
            if (!(this.State == StateId.Dead || this.State == StateId.FlyFall))
            {
                if (this.State == StateId.Stunned)
                {

                    BaseScript.PlayVisualEffect("BloodHit", this);

                    return;
                }

                this.DirectionMovement.StopMoving();
                this.MovementController.StopMoving();
                this.LastTimeGotHurtBeforeThat = this.LastTimeGotHurt;
                this.LastTimeGotHurt = Time.time;

                this.State = StateId.Hurt;

                RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });

                this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

                float animScale = this.CreatureDataRef.HurtAnimationScaling;

                var data = this.CreatureDataRef.GetRandomHurt();

                this.GetComponent<CreatureAnimationClientObject>().Hurt(data.Name, animScale);
                this.StunTimer = data.LengthInSeconds / animScale;

                if (attacker != null)
                {
                    this.FaceDirectionBasedOnPoint(attacker.transform.position);
                }

                BaseScript.PlayVisualEffect("BloodHit", this);

                // For the player's character, the remembered input direction is reset to the new
                // facing after the turn toward the attacker.
                if (SingletonMonoBehaviour<InputManager>.Instance != null && SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter == this.gameObject)
                {
                    SingletonMonoBehaviour<InputManager>.Instance.ResetKnownDirection(this.ForwardDirection);
                }
            }
        }
		/// <summary>
		/// Score and favor go to the killer first, with the backstab variant when the damage
		/// carried Backstab. OnBeforeDeath listeners can cancel by clearing IsDead. OnAfterDeath
		/// listeners can clear it again after the state is already Dead, which skips the remaining
		/// effects.
		/// </summary>
		public void Die(Creature killer, DeathType deathType = DeathType.Normal, DamageSourceEventArgs damageEventArgs = null)
		{
			if (this.State != StateId.Dead)
			{
				if (killer != null)
				{
                    if (damageEventArgs != null && damageEventArgs.DamageModifiers.Contains(DamageSourceModifierId.Backstab))
                    {
                        killer.AwardScoreBonusForAction(ScoreBonusSystemId.BackstabKill);
                        killer.AwardCrowdFavorIfIAmHero(CrowdPleasureId.BackstabKill);
                    }
                    else
                    {
                        killer.AwardScoreBonusForAction(ScoreBonusSystemId.Kill);
                        killer.AwardCrowdFavorIfIAmHero(CrowdPleasureId.Kill);
                    }
				}

				this.DirectionMovement.StopMoving();
				this.MovementController.StopMoving();

				DeathEventData dieEvent = new DeathEventData(killer, this);
				RaiseEvent(GameServerObjectEventId.OnBeforeDeath, dieEvent);
				if (dieEvent.IsDead)
				{
					if (deathType == DeathType.Normal)
					{
						BaseScript.PlayVisualEffect("BloodHit", this);
					}

					// Trace: when both face the same way, the victim turns around, so it always
					// ends facing against the killer. The skite goes opposite the victim's facing,
					// which is the killer's facing direction.
					if (killer != null && killer.ForwardDirection == this.ForwardDirection)
					{
						if (this.ForwardDirection == CreatureForwardDirectionId.Left)
						{
							this.ForwardDirection = CreatureForwardDirectionId.Right;
						}
						else
						{
							this.ForwardDirection = CreatureForwardDirectionId.Left;
						}
					}

					this.State = StateId.Dead;
                    this.SubState = CreatureSubStateId.FirstDeathUpdate;
					RaiseEvent(GameServerObjectEventId.StateJustChanged, new StateChangedEventData { NewState = this.State });
                    
					RaiseEvent(GameServerObjectEventId.OnAfterDeath, dieEvent);
					if (dieEvent.IsDead)
					{

						float animScale = 1;

						// A player hero earns an offensive charge per kill. ApplyAttackHit spends
						// charges once three are stored.
						if (killer != null)
                        {
                            if (killer.IsPlayerHero())
                            {
								killer.Attributes.OffensiveCharges++;
                            }
						}

						this.Attributes.Health = 0;
						// Normal and NoBlood deaths slide the body 0.2 to 1.5 units at speed 3.5
						// to 4. PushDirection accepts this for a Dead creature because the kind is
						// DeathSkite.
						if (deathType == DeathType.Normal || deathType == DeathType.NoBlood)
						{
                            this.StartCoroutine(PlayDustImpactWhenDeath());
							Vector2 direction = new Vector2(1, 0);
							if (this.ForwardDirection == CreatureForwardDirectionId.Right)
							{
								direction = new Vector2(-1, 0);
							}
							float pushDistance = UnityEngine.Random.Range(.2f, 1.5f);

							this.PushDirection(direction, UnityEngine.Random.Range(3.5f, 4.0f), pushDistance, PushbackType.DeathSkite);
						}


						if (deathType == DeathType.Normal)
						{
                            PlayMyDeathVocals();

							BaseScript.PlayVisualEffect("BloodFloorForever", this);

                            // Decapitable creatures drop their gear. A normal death throws it
                            // opposite the facing, while a surrender drops it in the facing
                            // direction.
                            if (this.CreatureDataRef.CanBeDecapitated == true)
                            {
                                BaseScript.PlayDropShieldAndWeapon(this, this.ForwardDirection == CreatureForwardDirectionId.Left ? CreatureForwardDirectionId.Right : CreatureForwardDirectionId.Left);
                            }

						}
						else if(deathType == DeathType.Surrender && this.CreatureDataRef.CanBeDecapitated == true)
                        {

                            BaseScript.PlayDropShieldAndWeapon(this, this.ForwardDirection);
                        }

						this.TimeEnteredCurrentStateInWorldTimeInSeconds = Time.time;

						// A surrender hides the death UI and shows a stun pose, falling back to
						// standing when no stun animation plays. Other deaths send the Dead state
						// to the client.
						if (deathType == DeathType.Surrender)
						{
							this.GetComponent<CreatureClientObject>().HideAfterDeathUI();
							if (!this.GetComponent<CreatureAnimationClientObject>().Stun())
							{
								this.GetComponent<CreatureAnimationClientObject>().Stand();
							}
						}
						else
						{
							this.GetComponent<CreatureClientObject>().SetStates(this.State, this.SubState, animScale);
						}

						if (deathType == DeathType.FallInsidePit)
						{
							this.GetComponent<CreatureClientObject>().VisualsRoot.SetActive(false);
						}
					}
				}
			}
		}

        /// <summary>
        /// The dust is delayed 0.25 seconds so it lands with the body.
        /// </summary>
        IEnumerator PlayDustImpactWhenDeath()
        {
            yield return new WaitForSeconds(0.25f);
            BaseScript.PlayVisualEffect("DustImpact", this);
        }


		/// <summary>
		/// Called when movement reaches its target range. It stops both controllers and resumes the
		/// pending action for the current state: attack, the cast kept in the OnGetInRange fields,
		/// or pickup. Any other state just stops.
		/// </summary>
		public void OnEnterRangeWithTarget(WorldServerObject target)
		{

			this.MovementController.StopMoving();
			this.DirectionMovement.StopMoving();
            switch (State)
            {
                case StateId.Attack:
                    this.AttackForward();
                    break;
                case StateId.UseAbility:
                    this.UseAbility(OnGetInRangeCastMemorySlot.SlotIndex, OnGetInRangeCastTarget);
                    break;
                case StateId.Pickup:
                    this.PickUpItem(this.TargetInteractOnEnterRange);
                    break;
                default:
                    this.Stop();
                    break;
            }
		}
		

		/// <summary>
		/// Dead creatures and those with MagicalImmunity or Invulnerable cannot be affected by
		/// magic.
		/// </summary>
		public bool CanCreatureBeAffectedByMagic()
		{

			if (this.State == StateId.Dead)
				return false;

			if (this.IsInModifiedState(ModifiedStateId.MagicalImmunity))
				return false;

			if (this.IsInModifiedState(ModifiedStateId.Invulnerable))
				return false;

			return true;
		}


		public bool IsInInteractRange(Vector2 target)
		{

			if (Vector2.Distance(this.Position, target) <= this.InteractRange)
				return true;

			return false;
		}

		public bool IsInInteractRange(WorldServerObject target)
		{

			return this.IsInInteractRange(target.Position);
		}

		public bool IsEnemyWith(Creature potentialEnemy)
		{
			return SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(this.CreatureDataRef.FactionReference, potentialEnemy.CreatureDataRef.FactionReference);
		}


		/// <summary>
		/// Checks both sides: the attacker must be alive and able to attack, and the target must be
		/// alive, on the ground and not physically immune, invulnerable or invisible.
		/// </summary>
		public bool CanAttack(Creature enemy)
		{

			if (this.State == StateId.Dead || enemy.State == StateId.Dead || enemy.State == StateId.FlyFall)
				return false;

			if (this.IsInModifiedState(ModifiedStateId.DisabledAttack))
			{
				return false;
			}

			if (enemy.IsInModifiedState(ModifiedStateId.PhysicalImmunity))
				return false;

			if (enemy.IsInModifiedState(ModifiedStateId.Invulnerable))
				return false;

			if (enemy.IsInModifiedState(ModifiedStateId.Invisible))
				return false;

			return true;
		}

		/// <summary>
		/// Same rules from the target's side, including its own DisabledAttack flag, so a creature
		/// with attacks disabled is also reported as not attackable.
		/// </summary>
		public bool CanBeAttackeD()
		{
			if (this.State == StateId.Dead || this.State == StateId.FlyFall)
				return false;

			if (this.IsInModifiedState(ModifiedStateId.DisabledAttack))
			{
				return false;
			}

			if (this.IsInModifiedState(ModifiedStateId.PhysicalImmunity))
				return false;

			if (this.IsInModifiedState(ModifiedStateId.Invulnerable))
				return false;

			if (this.IsInModifiedState(ModifiedStateId.Invisible))
				return false;

			return true;
		}
		public void OnReachedDestination()
		{
			this.Stop();
		}

		private float CalculateArmorReduction(float damage, DamageType dmgtype)
		{
			return 0;
		}

		public bool HasVisionOf(WorldServerObject creature)
		{
			return true;
		}

		/// <summary>
		/// Dead, invulnerable and magically immune creatures refuse healing. Health is capped at
		/// MaxHealth, while the floating text shows the requested amount: 90 of 100 healed by 25
		/// becomes 100 and shows +25.
		/// </summary>
		public void Heal(float health, Creature healer)
		{
			if (this.State == StateId.Dead)
			{
				return;
			}

			if (this.IsInModifiedState(ModifiedStateId.Invulnerable))
				return;

			if (this.IsInModifiedState(ModifiedStateId.MagicalImmunity))
				return;

            Attributes.Health += health;

            if (Attributes.Health >= Attributes.MaxHealth)
            {
                Attributes.Health = Attributes.MaxHealth;
            }
            BaseScript.PlayTextEffect("HealTextEffect", Position + new Vector2(0, 0.69f), "+" + ((int)health).ToString());

            this.RaiseEvent(GameServerObjectEventId.OnHealthModified, new HealthModifiedEventData { NewHealth = Attributes.Health, NewMaxHealth = Attributes.MaxHealth });
		}

        /// <summary>
        /// An increase adds the same amount to current health: 80 of 100 raised by 20 becomes 100
        /// of 120. A decrease sets health to the new maximum: 80 of 100 lowered by 10 becomes 90 of
        /// 90.
        /// </summary>
        public void ModifyMaxHealthByAmount(float extraMaxHealth)
        {
            float previousMaxHealth = Attributes.MaxHealth;
            Attributes.MaxHealth = Attributes.MaxHealth + extraMaxHealth;

            if (Attributes.MaxHealth - previousMaxHealth >= 0)
            {
                Attributes.Health += Attributes.MaxHealth - previousMaxHealth;
            }
            else
            {
                Attributes.Health = Attributes.MaxHealth;
            }
            
            this.RaiseEvent(GameServerObjectEventId.OnHealthModified, new HealthModifiedEventData { NewHealth = Attributes.Health, NewMaxHealth = Attributes.MaxHealth });
        }

        /// <summary>
        /// Does nothing here; subclasses can override it to deliver messages.
        /// </summary>
        public virtual void ReportMessageToPlayerOwner(ReportToClientMessage_Data.MessageId id)
        {

        }

        /// <summary>
        /// Dead or invulnerable targets return before any event. The event args collect the
        /// attacker's bonus percent and the defender's reduction percent. The attacker's
        /// before-event runs, then the defender's. The damage is skipped when the args come back
        /// marked missed, evaded or skipped, yet the after-events still fire for both.
        /// </summary>
        public void ReceiveDamageSource(float damage, Creature attacker, DamageType damageType, bool isBasicAttack = false, string actionSpecialId = null, List<DamageSourceModifierId> attackModifiers = null)
        {
            if (this.State == StateId.Dead)
            {
                return;
            }

            if (this.IsInModifiedState(ModifiedStateId.Invulnerable))
                return;

            if (Attributes.Health <= 0)
            {
                Debug.Log("receive damage with zero health");
            }

            DamageSourceEventArgs damageEventArgs = new DamageSourceEventArgs(damage);
            if (attackModifiers != null)
            {
                damageEventArgs.DamageModifiers = attackModifiers;
            }
            damageEventArgs.Attacker = attacker;
            damageEventArgs.Defender = this;
            damageEventArgs.IsBasicAttack = isBasicAttack;
            damageEventArgs.AttackSpecialId = actionSpecialId;

            if (attacker != null)
            {

                damageEventArgs.PercentDamageModifier += attacker.Attributes.TotalBonusPercentDamage;
            }

            damageEventArgs.DamageReductionPercent += this.Attributes.TotalDamageReductionPercent;

            if (attacker != null)
            {
                attacker.RaiseEvent(GameServerObjectEventId.OnBeforeIApplyDamageSourceToEnemy, damageEventArgs);

            }
            RaiseEvent(GameServerObjectEventId.OnBeforeReceiveDamageSource, damageEventArgs);
            if (!damageEventArgs.Missed && !damageEventArgs.EvasionDodge && !damageEventArgs.SkipDamage)
            {

                this.AwardCrowdFavorIfIAmHero(CrowdPleasureId.HeroHurt);

                // FinalDamageToApply is computed by the event args from the base damage and the
                // percentages gathered above.
                Attributes.Health -= damageEventArgs.FinalDamageToApply;

                if (damageEventArgs.DamageModifiers.Contains(DamageSourceModifierId.CriticalStrike) || damageEventArgs.DamageModifiers.Contains(DamageSourceModifierId.Backstab))
                {
                    BaseScript.PlayTextEffect("CriticalStrikeTextEffect", Position + new Vector2(0, 0.69f), ((int)damageEventArgs.FinalDamageToApply).ToString());
                }
                else
                {
                    BaseScript.PlayTextEffect("DamageTextEffect", Position + new Vector2(0, 0.69f), ((int)damageEventArgs.FinalDamageToApply).ToString());
                }

                // A boss takes over the shared health bar the first time it is hit; other non-hero
                // creatures show their own bar.
                if (!IsPlayerHero())
                {
                    if (Attributes.CreatureTypeId == CreatureType.Boss)
                    {
                        SingletonMonoBehaviour<UIGame>.Instance.CreatureBoundToHealthbar = this.gameObject;
                    }
                    else
                    {
                        this.GetComponent<CreatureClientObject>().ShowHealthBarAfterFirstDamage();
                    }
                }
                RaiseEvent(GameServerObjectEventId.OnHealthModified, new HealthModifiedEventData { NewHealth = Attributes.Health, NewMaxHealth = Attributes.MaxHealth });
                // Anything under 1 counts as death, so 0.5 health left is rounded to 0 and the
                // attacker is credited through Die.
                if (Attributes.Health < 1)
                {
                    Attributes.Health = 0;
                    damageEventArgs.WasKilledByThisAttack = true;
                    Die(attacker, DeathType.Normal, damageEventArgs);
                }
            }

            if (attacker != null)
            {
                attacker.RaiseEvent(GameServerObjectEventId.OnAfterIApplyDamageSourceToEnemy, damageEventArgs);

            }
            RaiseEvent(GameServerObjectEventId.OnAfterReceiveDamageSource, damageEventArgs);
        }

		/// <summary>
		/// Acts only on a creature not in the Dead state: it stops it, then sets Health capped at
		/// MaxHealth and reports the change.
		/// </summary>
		public void Ressurect(float newHealth)
		{
			if (this.State == StateId.Dead)
			{
				GameServerHelpers.Log("Can't ressurect when dead...");
				return;
			}

			this.Stop();
			this.Attributes.Health = newHealth;

			if (this.Attributes.Health >= this.Attributes.MaxHealth)
			{
				this.Attributes.Health = this.Attributes.MaxHealth;
			}

			this.RaiseEvent(GameServerObjectEventId.OnHealthModified, new HealthModifiedEventData { NewHealth = this.Attributes.Health, NewMaxHealth = this.Attributes.MaxHealth });
		}

		/// <summary>
		/// Faces right or left of the point along x only. A point straight above or below keeps the
		/// facing but still syncs it to the client.
		/// </summary>
		public void FaceDirectionBasedOnPoint(Vector2 positionNow)
		{
			if (positionNow.x > this.Position.x)
			{
				this.ForwardDirection = CreatureForwardDirectionId.Right;
			}
			else if (positionNow.x < this.Position.x)
			{
				this.ForwardDirection = CreatureForwardDirectionId.Left;
			}
			this.GetComponent<CreatureClientObject>().FaceDirection(this.ForwardDirection);
		}

		/// <summary>
		/// Sets the facing and mirrors it to the client in one call.
		/// </summary>
		public void FaceDirection(CreatureForwardDirectionId newDirection)
		{
			this.ForwardDirection = newDirection;
			this.GetComponent<CreatureClientObject>().FaceDirection(this.ForwardDirection);
		}
    }
}
