/*
 * Thrown weapon that travels along Direction while its Renderer child sinks from its starting
 * height, spinning as it goes. Launch sets the direction, origin and damage. Update then moves it
 * each frame and tests creatures under ZoneManager.CreaturesRoot for overlap, damaging each
 * hostile creature at most once per launch. Travel stops when the sunk height reaches zero, when a
 * blocking creature is met, or after the first hit if HitFirstEnemyOnly is set. In the last two
 * cases the sprite then drops to the ground at ten times the sink speed.
 */
using AlsaRa.Server.Scripts;
using System.Collections.Generic;
using UnityEngine;

namespace AlsaRa.Server
{
    [System.Serializable]
    public class Projectile : WorldServerObject
    {
        /// <summary>
        /// Editor context-menu launch to the left with no launcher, targets or damage, using the
        /// object's own position as origin.
        /// </summary>
        [ContextMenu("Test")]
        public void Test()
        {
            Launch(null, new Vector2(-1f, 0f), null, 0f);
        }
        /// <summary>
        /// The launch origin. It is used both for HitTargets aiming and as the vertical line tested
        /// against hitboxes, since the renderer's height offset is kept apart from Position.
        /// </summary>
        protected Vector2 StartingPositionWithoutHeightAdjustment;
        [System.NonSerialized]
        protected Vector2 Direction;
        [System.NonSerialized]
        public float DamageOnImpact;
        [System.NonSerialized]
        public Creature ProjectileLauncher;
        public float TravelSpeed;
        public float RotationSpeed;
        public GameObject Renderer;
        private bool IsLaunched;
        public float HeightLossSpeed;
        /// <summary>
        /// Starts at the renderer's local y and drops at the same rate as the renderer, so it
        /// reaches 0 as the sprite reaches its ground line.
        /// </summary>
        private float HeightAmount;
        public float SpearLength;
        private bool IsFallingDownVertical;
        public ProjectileType Type;
        public List<GameObject> Targets;
        public bool HitFirstEnemyOnly;
        public bool ResetRotationWhenReachesGround;
        public bool EnemiesFallOnGroundOnImpact;
        /// <summary>
        /// For HitTargets, launcher and Targets[0] must be set; the direction points from the
        /// launcher to that target. Rotation is reset and DamagedCreatures cleared so a relaunch
        /// starts fresh. A rightward launch mirrors Renderer by negating its current x scale.
        /// </summary>
        public void Launch(Creature launcher, Vector2 direction, List<GameObject> targets, float damage)
        {
            Targets = targets;
            DamageOnImpact = damage;
            ProjectileLauncher = launcher;
            if (launcher != null)
            {
                Position = launcher.Position;
                StartingPositionWithoutHeightAdjustment = launcher.Position;
            }
            else
            {
                StartingPositionWithoutHeightAdjustment = Position;
            }
            
            switch (Type)
            {
                case ProjectileType.StraightLine:
                    {
                        Direction = direction;
                    }
                    break;
                case ProjectileType.HitTargets:
                    {
                        Direction = (new Vector2(Targets[0].transform.position.x, Targets[0].transform.position.y) - launcher.Position).normalized;
                    }
                    break;
            }
            IsLaunched = true;
            HeightAmount = Renderer.transform.localPosition.y; //how high the sprite is
            Renderer.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            DamagedCreatures.Clear();
            IsFallingDownVertical = false;
            if (Direction.x > 0f)
            {
                Renderer.transform.localScale = new Vector3(Renderer.transform.localScale.x * -1f, Renderer.transform.localScale.y, Renderer.transform.localScale.z);
            }
        }
        public void Stop()
        {
            
        }
        public void Update()
        {
            if (IsLaunched == true)
            {
                switch (Type)
                {
                    // HitTargets re-aims every frame from the fixed launch point toward the
                    // target's current position, so it follows a moving target.
                    case ProjectileType.HitTargets:
                        {
                            Direction = (new Vector2(Targets[0].transform.position.x, Targets[0].transform.position.y) - StartingPositionWithoutHeightAdjustment).normalized;
                        
                        }
                        break;
                }

                // HeightAmount and the renderer's local y drop by the same amount each frame.
                HeightAmount -= HeightLossSpeed * Time.deltaTime;
                Position += Direction * TravelSpeed * Time.deltaTime;
                Renderer.transform.localPosition -= new Vector3(0f, HeightLossSpeed * Time.deltaTime, 0f);


                // The z angle decreases only when Direction is exactly (1,0). Any other direction,
                // even one with a tiny vertical part, spins the other way.
                Vector3 rot = Renderer.transform.rotation.eulerAngles;
                if (Direction == new Vector2(1f, 0f))
                {
                    rot.z -= RotationSpeed * Time.deltaTime;
                }
                else
                {
                    rot.z += RotationSpeed * Time.deltaTime;
                }
                Renderer.transform.rotation = Quaternion.Euler(rot);


                var creatures = DetectCollisionWithEnemies();
                if (creatures != null)
                {
                    for (int i = 0; i < creatures.Count; i++)
                    {
                        // DamagedCreatures keeps a creature from being hit again on later frames
                        // while the spear still overlaps it.
                        if (!DamagedCreatures.Contains(creatures[i]))
                        {
                            // A blocking creature takes no damage. The projectile stops and falls,
                            // and the block effect is mirrored when the defender faces right.
                            if (creatures[i].IsInModifiedState(ModifiedStateId.Blocking))
                            {
                                IsFallingDownVertical = true;
                                IsLaunched = false;
                                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlaySwordHitShield(creatures[i].Attributes.ShieldMaterial);
                                var fx = BaseScript.PlayVisualEffect("ShieldBlockImpactFx", creatures[i]);
                                if (creatures[i].ForwardDirection == CreatureForwardDirectionId.Right)
                                {
                                    fx.transform.localScale = new Vector3(-fx.transform.localScale.x, fx.transform.localScale.y, fx.transform.localScale.z);
                                }
                            }
                            else
                            {
                                DamagedCreatures.Add(creatures[i]);
                                creatures[i].ReceiveDamageSource(DamageOnImpact, ProjectileLauncher, DamageType.Physical, false, null, null);
                                if (EnemiesFallOnGroundOnImpact)
                                {
                                    if (creatures[i].State != StateId.Dead)
                                    {
                                        // Only the horizontal sign from launcher to victim is
                                        // kept, so a victim left of the launcher gets (-1,0). An x
                                        // of exactly 0 maps to (1,0).
                                        Vector2 directionImpact = (creatures[i].Position - ProjectileLauncher.Position).normalized;
                                        directionImpact.y = 0f;
                                        if (directionImpact.x < 0f)
                                        {
                                            directionImpact.x = -1f;
                                        }
                                        else
                                        {
                                            directionImpact.x = 1f;
                                        }
                                        creatures[i].FaceDirectionBasedOnPoint(ProjectileLauncher.Position);
                                        creatures[i].FlyFall(ProjectileLauncher, 1f, directionImpact, 5f, 2f, 0f);
                                    }
                                }
                                else
                                {
                                    creatures[i].Hurt(ProjectileLauncher);
                                }
                                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlaySwordHitFlesh();

                                // Ends travel after the first damaging hit and starts the fall.
                                if (HitFirstEnemyOnly)
                                {
                                    IsFallingDownVertical = true;
                                    IsLaunched = false;
                                }
                            }
                        }
                    }
                }

                // Running out of height ends travel without starting the fall phase, so the sprite
                // stays where it is.
                if (HeightAmount <= 0f)
                {
                    IsLaunched = false;
                }
                // Because of this return, the fall phase starts on the frame after travel stops.
                return;
            }
            else
            if (IsFallingDownVertical == true)
            {
                // Falls ten times faster than the sink rate and clamps at local y 0, optionally
                // clearing the spin.
                var v = Renderer.transform.localPosition;
                v.y -= HeightLossSpeed * Time.deltaTime * 10f;
                if (v.y < 0f)
                {
                    IsFallingDownVertical = false;
                    v.y = 0f;
                    if (ResetRotationWhenReachesGround)
                    {
                        Renderer.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                }
                Renderer.transform.localPosition = v;
            }
        }
        private List<Creature> DamagedCreatures = new List<Creature>();
        /// <summary>
        /// Returns null when there is no ZoneManager. Otherwise it returns the creatures under
        /// CreaturesRoot whose hitbox the spear overlaps, skipping any that are inactive, dead,
        /// roll-dodging or not hostile.
        /// </summary>
        private List<Creature> DetectCollisionWithEnemies()
        {
            if (SingletonMonoBehaviour<ZoneManager>.Instance == null)
            {
                return null;
            }
            var all = new List<Creature>();
            Transform from = SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform;
            for (int i = 0; i < from.childCount; i++)
            {
                var worldObj = from.transform.GetChild(i).GetComponent<Creature>();

                if (worldObj == null)
                {
                    continue;
                }

                if (!worldObj.gameObject.activeInHierarchy)
                {
                    continue;
                }

                if (worldObj.State == StateId.Dead)
                {
                    continue;
                }

                if (worldObj.IsInModifiedState(ModifiedStateId.RollDodge) == true)
                {
                    continue;
                }
                
                // With a launcher, creatures whose faction is not an enemy of the launcher's are
                // skipped unless they carry IsEnemyToAll. Without a launcher, every creature is a
                // candidate.
                if (ProjectileLauncher != null)
                {
                    bool isEnemyToAll = worldObj.IsInModifiedState(ModifiedStateId.IsEnemyToAll);
                    if (!isEnemyToAll)
                    {
                        bool friendlyFire = SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(ProjectileLauncher.CreatureDataRef.FactionReference, worldObj.CreatureDataRef.FactionReference);
                        if (friendlyFire == false)
                        {
                            continue;
                        }
                    }
                }
                // The horizontal extent uses HitboxForHorizontalAndHeight's width and the vertical
                // extent uses HitboxForVertical's height, both centred on Position.
                float left = worldObj.Position.x - worldObj.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2f;
                float right = worldObj.Position.x + worldObj.CreatureDataRef.HitboxForHorizontalAndHeight.size.x / 2f;
                float down = worldObj.Position.y - worldObj.CreatureDataRef.HitboxForVertical.size.y / 2f;
                float up = worldObj.Position.y + worldObj.CreatureDataRef.HitboxForVertical.size.y / 2f;
                // The launch y must lie strictly inside the vertical extent, and then the spear
                // segment Position.x ± SpearLength/2 must overlap the horizontal extent. For
                // example, a hitbox 1 wide at x 5 spans 4.5 to 5.5. A spear 2 long at x 3 covers 2
                // to 4 and misses; at x 3.6 it covers 2.6 to 4.6 and hits.
                if (StartingPositionWithoutHeightAdjustment.y < up && StartingPositionWithoutHeightAdjustment.y > down)
                {
                    //point that will hit y
                    float rightPoint = Position.x + SpearLength / 2f;
                    float leftPoint = Position.x - SpearLength / 2f;
                    //horizontal axis
                    if (rightPoint < left)
                    {
                        continue;
                    }
                    if (leftPoint > right)
                    {
                        continue;
                    }
                    all.Add(worldObj);
                }
            }
            return all;
        }
    }
}
