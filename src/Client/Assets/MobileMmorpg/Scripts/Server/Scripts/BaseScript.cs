/*
 * Base class for ability and item scripts attached as Unity components. OnEventTriggered turns
 * equip, unequip and passive enable or disable events into calls to the virtual Activate and
 * Deactivate hooks, and leaves OnUseAbility to subclasses. It also supplies channeling hooks that
 * do nothing by default. Subclasses call its helpers: target lists built from the zone's creatures
 * and filtered by state, immunity, faction and range; box-overlap hit tests; fly-fall knockdown of
 * a group; and static wrappers that spawn prefab effects or floating text through
 * VisualEffectsManagement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server.Scripts
{
    public abstract class BaseScript : MonoBehaviour
    {
        /// <summary>
        /// Tuning data for the script. Subclasses cast it with as to their own data type, so it
        /// must be of that type or the cast gives null.
        /// </summary>
        public BaseScriptData DataRef;

        /// <summary>
        /// Set at runtime and not saved with the scene or prefab. It is handed to AddActiveEffect
        /// and RemoveActiveEffect as the ability reference.
        /// </summary>
        [System.NonSerialized] public ScriptedWorldObjectData ScriptOwnerRef;

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset. DataRef is then
        /// filled from a BaseScriptData on the same GameObject, or becomes null if there is none.
        /// </summary>
        private void Reset()
        {
            DataRef = GetComponent<BaseScriptData>();
        }

        /// <summary>
        /// Each case casts eventArgs with as to the type that event carries, so a mismatched type
        /// yields null and the CreatureRef access throws. Passive enable and disable also add and
        /// remove the active effect after calling the hook. OnUseAbility and any other id do
        /// nothing here, which is why ability scripts override this method.
        /// </summary>
        public virtual void OnEventTriggered(GameServerObjectEventId eventId, GameObjectEventArgs eventArgs)
        {
            switch (eventId)
            {
                case GameServerObjectEventId.OnItemEquippedOnCharacter:
                {
                    ItemEquipedUnequipedEventData args = eventArgs as ItemEquipedUnequipedEventData;
                    this.Activate(args.CreatureRef);

                    break;
                }
                case GameServerObjectEventId.OnItemUnEquippedFromCharacter:
                {
                    ItemEquipedUnequipedEventData args = eventArgs as ItemEquipedUnequipedEventData;
                    Deactivate(args.CreatureRef);

                    break;
                }
                case GameServerObjectEventId.EnablePassive:
                {
                    PassiveAbilityData args = eventArgs as PassiveAbilityData;
                    this.Activate(args.CreatureRef);
                    AddActiveEffect(args.CreatureRef, ScriptOwnerRef);

                    break;
                }
                case GameServerObjectEventId.DisablePassive:
                {
                    PassiveAbilityData args = eventArgs as PassiveAbilityData;
                    this.Deactivate(args.CreatureRef);
                    RemoveActiveEffect(args.CreatureRef, ScriptOwnerRef);

                    break;
                }
                case GameServerObjectEventId.OnUseAbility:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Hooks for subclasses. The base versions do nothing, so a subclass that overrides only
        /// these still has them called from the equip and passive cases above.
        /// </summary>
        protected virtual void Activate(Creature creatureRef)
        {
        }

        protected virtual void Deactivate(Creature creatureRef)
        {
        }

        /// <summary>
        /// Channeling defaults: a channel can never be left to attack, and stop requests and
        /// movement are ignored. Channeling scripts such as BlockScript override these.
        /// </summary>
        public virtual bool CanLeaveChannelingModeToAttack()
        {
            return false;
        }

        public virtual void StopChannelingAsSoonAsYouCan()
        {
        }

        public virtual void OnMoveDuringChanneling()
        {
        }

        public virtual void OnStopMovingDuringChanneling()
        {
        }

        /// <summary>
        /// Puts each qualifying creature in the list into fly-fall, pushed away from me. The list
        /// is not re-filtered for faction or range, so the caller must pass only the targets it
        /// means to hit.
        /// </summary>
        public void FlyFallGroupOfEnemies(Creature me, List<Creature> enemiesInRange, float timeToStayOnGround, float speed, float pushbackDistance, float timeToStunAfterGetUp)
        {
            for(int i = 0; i < enemiesInRange.Count; i++)
            {
                // The direction keeps only its side: y is zeroed and x snapped to 1 or -1. An
                // enemy at (5, 3) seen from me at (2, 0) gets x = 1. One at exactly my x also gets
                // 1.
                var hitDirection = (enemiesInRange[i].Position - me.Position).normalized;
                hitDirection.y = 0;
                if (hitDirection.x < 0)
                {
                    hitDirection.x = -1;
                }
                else
                {
                    hitDirection.x = 1;
                }

                // Skips dead creatures, those already in FlyFall and those marked CannotFlyfall.
                // Each target is turned toward me before it is launched.
                if (enemiesInRange[i].State != StateId.Dead)
                {
                    if (enemiesInRange[i].State != StateId.FlyFall)
                    {
                        if (!enemiesInRange[i].IsInModifiedState(ModifiedStateId.CannotFlyfall))
                        {
                            enemiesInRange[i].FaceDirectionBasedOnPoint(me.Position);
                            enemiesInRange[i].FlyFall(me, timeToStayOnGround, hitDirection, speed, pushbackDistance, timeToStunAfterGetUp);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Needs DataRef set, since the sound comes from its TriggerSfx.
        /// </summary>
        protected void PlayTriggerFx()
        {
            AudioManager.Instance.PlaySfx(DataRef.TriggerSfx);
        }

        protected void Teleport(Creature creatureRef, int newPosition)
        {
        }

        protected void MakeInvisible(Creature creature)
        {
            creature.AddModifiedState(ModifiedStateId.Invisible);
            creature.SubscribeEvent(GameServerObjectEventId.OnBeforePerformBasicAttack, this.BreakInvisibility);
            creature.SubscribeEvent(GameServerObjectEventId.OnUseAbility, this.BreakInvisibility);
        }

        protected virtual void BreakInvisibility(GameServerObject whoRaisedTheEvent, GameObjectEventArgs eventArgs)
        {
            var me = whoRaisedTheEvent as Creature;
            me.RemoveModifiedState(ModifiedStateId.Invisible);
        }
        
        /// <summary>
        /// Picks up to maxCreatures distinct creatures by drawing without replacement from a copy,
        /// so the caller's list is untouched. With 5 creatures and maxCreatures 3 it returns 3;
        /// with 2 creatures it returns both; zero or negative maxCreatures returns an empty list.
        /// </summary>
        protected List<Creature> SelectRandomCreatures(List<Creature> list, int maxCreatures)
        {
            List<Creature> availableList = new List<Creature>(list);
            var listToReturn = new List<Creature>();
            for (int i = 0; i < maxCreatures; i++)
            {
                if (availableList.Count <= 0)
                {
                    break;
                }

                // The drawn creature is then removed from the copy so it cannot be picked twice.
                int randomIndex = RandomNumber.Range(0, availableList.Count);
                listToReturn.Add(availableList[randomIndex]);
                availableList.RemoveAt(randomIndex);
            }

            return listToReturn;
        }
        
        /// <summary>
        /// Collects each creature in the zone that is non-null, active itself, not dead, and
        /// neither magically immune nor invulnerable. There is no faction or distance check, so
        /// allies and the caster are included when they pass.
        /// </summary>
        protected List<Creature> GetAllAliveCreaturesThatCanBeHarmedByMagic(Creature caster)
        {
            var allCreatures = ZoneManager.Instance.GetAllObjectsOfType<Creature>();
            var listToReturn = new List<Creature>();
            for (int i = 0; i < allCreatures.Count; i++)
            {
                var enemy = allCreatures[i];
                if (enemy == null)
                {
                    continue;
                }
                if (enemy.gameObject.activeSelf == false)
                {
                    continue;
                }

                if (enemy.State == StateId.Dead)
                {
                    continue;
                }

                if (enemy.IsInModifiedState(ModifiedStateId.MagicalImmunity))
                {
                    continue;
                }

                if (enemy.IsInModifiedState(ModifiedStateId.Invulnerable))
                {
                    continue;
                }

                listToReturn.Add(enemy);
            }

            return listToReturn;
        }
        
        /// <summary>
        /// Same filters as above, plus two more. A range test around centerPosition keeps a
        /// distance equal to maxRange. A hostility test keeps a creature flagged IsEnemyToAll or
        /// one whose faction is an enemy of the caster's faction.
        /// </summary>
        protected List<Creature> GetAllEnemiesThatCanBeHarmedByMagic(Creature caster, Vector2 centerPosition, float maxRange)
        {
            var allCreatures = ZoneManager.Instance.GetAllObjectsOfType<Creature>();
            var listToReturn = new List<Creature>();
            for (int i = 0; i < allCreatures.Count; i++)
            {
                var enemy = allCreatures[i];
                if (enemy == null)
                {
                    continue;
                }
                if (enemy.gameObject.activeSelf == false)
                {
                    continue;
                }

                if (enemy.State == StateId.Dead)
                {
                    continue;
                }

                if (enemy.IsInModifiedState(ModifiedStateId.MagicalImmunity))
                {
                    continue;
                }

                if (enemy.IsInModifiedState(ModifiedStateId.Invulnerable))
                {
                    continue;
                }

                if (Vector2.Distance(enemy.Position, centerPosition) > maxRange)
                {
                    continue;
                }

                if (enemy.IsInModifiedState(ModifiedStateId.IsEnemyToAll)
                    || SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(caster.CreatureDataRef.FactionReference, enemy.CreatureDataRef.FactionReference))
                {
                    listToReturn.Add(enemy);
                }
            }

            return listToReturn;
        }
        
        protected Creature GetNearestRandomAlly(Creature caster)
        {
            return null;
        }

        /// <summary>
        /// Uses the DefaultTextEffect prefab at the creature's transform position.
        /// </summary>
        public static void PlayTextInfoEvent(Creature creature, string text)
        {
            PlayTextEffect("DefaultTextEffect", creature.transform.position, text);
        }

        protected void AddActiveEffect(Creature creature, ScriptedWorldObjectData abilityRef)
        {
        }
        
        protected void RemoveActiveEffect(Creature creature, ScriptedWorldObjectData abilityRef)
        {
        }

        protected void PlayUseAbilityEffect(Creature creature)
        {
        }

        public static void PlayTextEffect(string effectName, Vector2 location, string textName)
        {
            VisualEffectsManagement.Instance.PlayTextEffect(effectName, location, textName);
        }
        
        /// <summary>
        /// Spawns the effect, binds it to the creature so it follows, and mirrors it to the facing:
        /// scale x is 1 when facing left and -1 when facing right. Returns null when nothing was
        /// spawned. The prefab must carry a VisualEffectClientObject.
        /// </summary>
        public static GameObject PlayVisualEffectBindAndFace(string effectName, Creature creature)
        {
            var effect = PlayVisualEffect(effectName, creature);
            if (effect == null)
            {
                return null;
            }
            effect.GetComponent<VisualEffectClientObject>().BindTo = creature.gameObject;
            if (creature.ForwardDirection == CreatureForwardDirectionId.Left)
            {
                effect.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                effect.transform.localScale = new Vector3(-1, 1, 1);
            }

            return effect;
        }
        
        /// <summary>
        /// Direction and the creature's spine mesh are set on the effect before ManualAfterPlay,
        /// which is called last.
        /// </summary>
        public static void PlayHeadRoll(Creature creature, CreatureForwardDirectionId direction)
        {
            var effect = PlayVisualEffect("DecapitateHeadRoll", creature);
            if (effect == null)
            {
                return;
            }
            effect.GetComponent<HeadRollEffect>().ForwardDirection = direction;
            effect.GetComponent<HeadRollEffect>().HandleSpineMesh(creature.gameObject);
            effect.GetComponent<HeadRollEffect>().ManualAfterPlay();
        }

        /// <summary>
        /// Both dismember helpers spawn the same BodyDismemberEffect prefab and differ only in
        /// which parts they enable: shield and weapon here, the helmet alone below.
        /// </summary>
        public static void PlayDropShieldAndWeapon(Creature creature, CreatureForwardDirectionId direction)
        {
            var effect = PlayVisualEffect("BodyDismemberEffect", creature);
            if (effect == null)
            {
                return;
            }
            effect.GetComponent<BodyPartDismemberEffect>().ActivateShieldAndWeapon();
            effect.GetComponent<BodyPartDismemberEffect>().ForwardDirection = direction;
            effect.GetComponent<BodyPartDismemberEffect>().HandleSpineMesh(creature.gameObject);
            effect.GetComponent<BodyPartDismemberEffect>().ManualAfterPlay();
        }

        public static void PlayDropHelmet(Creature creature, CreatureForwardDirectionId direction)
        {
            var effect = PlayVisualEffect("BodyDismemberEffect", creature);
            if (effect == null)
            {
                return;
            }
            effect.GetComponent<BodyPartDismemberEffect>().ForwardDirection = direction;
            effect.GetComponent<BodyPartDismemberEffect>().ActivateHelmetOnly();
            effect.GetComponent<BodyPartDismemberEffect>().HandleSpineMesh(creature.gameObject);
            effect.GetComponent<BodyPartDismemberEffect>().ManualAfterPlay();
        }

        /// <summary>
        /// Builds the asset path by putting the effect name inside the Effects prefab folder, then
        /// spawns it at the creature's position. Returns null when VisualEffectsManagement has no
        /// instance, and the static helpers above return early on that null.
        /// </summary>
        public static GameObject PlayVisualEffect(string effectName, Creature creature)
        {
            if (VisualEffectsManagement.Instance != null)
            {
                var effect = VisualEffectsManagement.Instance.PlayEffect("Assets/MobileMmorpg/Resources/Prefabs/Effects/" + effectName + ".prefab", creature.transform.position);
                return effect;
            }

            return null;
        }
        
        protected void PlayVisualEffect(string effectName, List<Creature> creatures)
        {
            foreach (var creature in creatures)
            {
                PlayVisualEffect(effectName, creature);
            }
        }
        
        protected void Heal(Creature healer, Creature unitToHeal, float amount)
        {
            unitToHeal.Heal(amount, healer);
        }

        protected void Damage(Creature attacker, Creature defender, float amount, DamageType damageType)
        {
            defender.ReceiveDamageSource(amount, attacker, damageType, false, null, null);
        }

        /// <summary>
        /// Boxes are packed as (minX, minY, maxX, maxY). They are apart only if one lies wholly
        /// left of, right of, below or above the other. Shared edges count as intersecting, so
        /// (0,0,2,2) and (2,0,4,2) return true.
        /// </summary>
        static bool DoBoxIntersect(Vector4 box1, Vector4 box2)
        {
            if (box1.x > box2.z)
            {
                return false;
            }

            if (box1.y > box2.w)
            {
                return false;
            }

            if (box1.z < box2.x)
            {
                return false;
            }

            if (box1.w < box2.y)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tests whether the defender's hitbox overlaps a box reaching horizontalRange to each side
        /// of the attacker (scaled by its x scale) and verticalRange above and below it.
        /// </summary>
        public static bool IsCreatureInHitRange(Creature attacker, Creature defender, float attackerHorizontalRange, float attackerVerticalRange, bool mustBeInFrontOfAttacker = false)
        {
            // The facing test compares positions only. A defender at the same x passes whichever
            // way the attacker faces, and the range box below stays symmetric either way.
            if (mustBeInFrontOfAttacker)
            {
                if (attacker.ForwardDirection == CreatureForwardDirectionId.Right)
                {
                    if (defender.Position.x < attacker.Position.x)
                    {
                        return false;
                    }
                }
                else
                {
                    if (defender.Position.x > attacker.Position.x)
                    {
                        return false;
                    }
                }
            }


            float attackerLeftSide = attacker.Position.x;
            float attackerRightSide = (float) (attacker.Position.x);
            attackerRightSide += attackerHorizontalRange * attacker.transform.localScale.x;
            attackerLeftSide -= attackerHorizontalRange * attacker.transform.localScale.x;

            float attackerBottomSide = attacker.Position.y - attackerVerticalRange;
            float attackerTopSide = attacker.Position.y + attackerVerticalRange;

            // The defender box uses half the width of HitboxForHorizontalAndHeight and half the
            // height of HitboxForVertical, each scaled. Example: an attacker at x 0 with range 2
            // and scale 1 spans -2..2; a defender at x 3 with width 2 spans 2..4; the edges meet
            // at 2, so it is in range.
            float defenderLeftSide = defender.Position.x - defender.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2 * defender.transform.localScale.x;
            float defenderRightSide = defender.Position.x + defender.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2 * defender.transform.localScale.x;

            float defenderBottomSide = defender.Position.y - defender.CreatureDataRef.HitboxForVertical.size.y / 2 * defender.transform.localScale.y;
            float defenderTopSide = defender.Position.y + defender.CreatureDataRef.HitboxForVertical.size.y / 2 * defender.transform.localScale.y;

            if (!DoBoxIntersect(new Vector4(attackerLeftSide, attackerBottomSide, attackerRightSide, attackerTopSide),
                new Vector4(defenderLeftSide, defenderBottomSide, defenderRightSide, defenderTopSide)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Scans only direct children of the zone's CreaturesRoot. It skips the attacker, anything
        /// inactive in the hierarchy and the dead, and keeps hostile creatures that the attacker
        /// can attack and reaches. Unlike IsCreatureInHitRange, the front requirement defaults to
        /// true here.
        /// </summary>
        public static List<Creature> FindAllNonFriendsInForwardAttackRange(Creature attacker, float horizontalRange, float verticalRange, bool mustBeInFrontOfAttacker = true)
        {
            List<Creature> results = new List<Creature>();
            var creatureRoot = ZoneManager.Instance.CreaturesRoot.transform;
            for (int i = 0; i < creatureRoot.childCount; i++)
            {
                var creature = creatureRoot.transform.GetChild(i).GetComponent<Creature>();
                if (creature == null || creature == attacker)
                {
                    continue;
                }

                if (!creature.gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (creature.State == StateId.Dead)
                {
                    continue;
                }

                if (creature.IsInModifiedState(ModifiedStateId.IsEnemyToAll)
                    || SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(attacker.CreatureDataRef.FactionReference, creature.CreatureDataRef.FactionReference))
                {
                    if (attacker.CanAttack(creature) && IsCreatureInHitRange(attacker, creature, horizontalRange, verticalRange, mustBeInFrontOfAttacker))
                    {
                        results.Add(creature);
                    }
                }
            }

            return results;
        }
    }
}
