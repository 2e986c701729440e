/*
 * Runs the arena AI for spawned gladiators as chains of Unity coroutines. Each step ends by
 * starting the next routine instead of returning to a caller. Spawn hooks add creatures to
 * AliveGladiators. They then start either a single walk to the entrance point or a group sequence,
 * which cycles between moving in formation to a waypoint and attacking together. Single gladiators
 * loop through OnGladiator_CompletedTask_AvailableForNewOrders, which picks idling, attacking,
 * fleeing or moving to a strategic point. Most routines wait for the creature's State to reach
 * Stopped and stop early on Dead. Attackers coordinate through
 * BehaviourSettings.ActiveTargetEnemy, which the target search counts to cap how many gladiators
 * chase one enemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using AlsaRa.Server;

/// <summary>
/// One scene-wide instance, reached through SingletonMonoBehaviour. Every AI coroutine runs on this
/// component, so StopAllCoroutines here halts all gladiator behaviour at once.
/// </summary>
public class GameAIManager : SingletonMonoBehaviour<GameAIManager>
{
    public const float MaxDistanceToWalkOnEnterArena = 10.0f;
    public const float MinDistanceToWalkOnEnterArena = 2.0f;

    /// <summary>
    /// Filled by the three spawn hooks and trimmed only by OnGladiator_Death. NonSerialized keeps
    /// Unity from saving its contents with the scene or showing it in the inspector.
    /// </summary>
    [NonSerialized]
    public List<Creature> AliveGladiators = new List<Creature>();

    /// <summary>
    /// Builds a candidate list in one pass over AliveGladiators and returns a uniformly random
    /// entry, or null when no gladiator qualifies. A candidate must be Human, unhurt for over 1.2
    /// seconds, above 30% health, not entering the arena, and horizontally inside the middle of the
    /// camera view. For example, a human at 25 health of 100 is skipped because 25 &lt;= 30.
    /// </summary>
    public Creature GetRandomGladiatorThatIsNotAnimal()
    {
        var list = new List<Creature>();
        for(var i=0;i<AliveGladiators.Count;i++)
        {
            if(AliveGladiators[i].Attributes.CreatureTypeId!= CreatureType.Human)
            {
                continue;
            }
            // LastTimeGotHurt is compared against Time.time, so a gladiator hit 1.0 seconds ago is
            // skipped and one hit 1.3 seconds ago passes.
            if(Time.time- AliveGladiators[i].LastTimeGotHurt<=1.2f)
            {
                continue;
            }
            if(AliveGladiators[i].Attributes.Health<=AliveGladiators[i].Attributes.MaxHealth*0.3f)
            {
                continue;
            }
            // Assumes each entry carries an AIBaseGladiator component. Anyone still walking in
            // from the entrance is left out.
            if(AliveGladiators[i].GetComponent<AIBaseGladiator>().WhatIAmDoingNow== AIGladiatorWhatIAmDoingNowId.EnteringArena)
            {
                continue;
            }
            //run after gladiators that are in the screen
            var screenPos = SingletonMonoBehaviour<WorldCameraManager>.Instance.CameraRef.WorldToViewportPoint(AliveGladiators[i].transform.position);
            // Viewport x runs from 0 at the left edge of the camera to 1 at the right. Only the
            // central 90% is accepted, so a gladiator at x = 0.03 is rejected. The vertical
            // position is not checked.
            if (screenPos.x < 0.05f || screenPos.x > 0.95f)
            {
                continue;
            }                       
            list.Add(AliveGladiators[i]);
        }
        if(list.Count>0)
        {
            // The integer overload of Random.Range excludes its upper bound, so every list index
            // from 0 to Count - 1 can be chosen.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        return null;
    }

    /// <summary>
    /// Adds the gladiator to AliveGladiators before starting its entry walk, so it already counts
    /// as alive while walking in. The Creature and its AIBaseGladiator are looked up from the
    /// GameObject.
    /// </summary>
    public void OnGladiator_Spawned(GameObject gladiator, Vector2 arenaEntrancePoint)
    {
        AliveGladiators.Add(gladiator.GetComponent<Creature>());
        StartCoroutine(EnterArenaRoutine(gladiator.GetComponent<Creature>(), arenaEntrancePoint));
    }

    /// <summary>
    /// Used for gladiators that appear already inside the arena. Stop(false) halts any movement,
    /// and the gladiator goes straight to the order hub, skipping the entry walk.
    /// </summary>
    public void OnGladiator_SpawnedInsideArena(GameObject gladiator)
    {
        AliveGladiators.Add(gladiator.GetComponent<Creature>());
        gladiator.GetComponent<Creature>().Stop(false);
        StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(gladiator.GetComponent<Creature>()));
    }


    /// <summary>
    /// Every member is added to AliveGladiators first. A single coroutine then drives the whole
    /// group, so its members share one formation and one waypoint.
    /// </summary>
    public void OnGladiator_SpawnGroup(List<Creature> gladiators, Vector2 arenaEntrancePoint, BattleFormationId formation)
    {
        for (int i = 0; i < gladiators.Count; i++)
        {
            AliveGladiators.Add(gladiators[i]);
        }
        StartCoroutine(EnterArenaInFormationRoutine(gladiators, arenaEntrancePoint, formation));
    }

    /// <summary>
    /// Removal matches the Creature reference. If it was never added, the call changes nothing.
    /// </summary>
    public void OnGladiator_Death(GameObject gladiator)
    {
        AliveGladiators.Remove(gladiator.GetComponent<Creature>());
    }


    /// <summary>
    /// Returns slot positions with a spacing radius of 0.7. Circle spaces totalPoints slots evenly
    /// on a ring around center. For 4 slots, angleStep is π/2, giving center offsets (0.7, 0), (0,
    /// 0.7), (-0.7, 0) and (0, -0.7). Box and Line lay out fixed numbers of slots. Any other
    /// formation value yields an empty list. Callers read points[i] once per gladiator index.
    /// </summary>
    private List<Vector2> GetFormationPointsAroundCenter(int totalPoints, Vector2 center, BattleFormationId formation)
    {
        float radius = 0.7f;
        List<Vector2> points = new List<Vector2>(totalPoints);
        switch (formation)
        {
            case BattleFormationId.Circle:
                {
                    // The full turn of 2π radians is split by the slot count. The angle then
                    // advances by this step once per slot, starting at 0 on the +x side.
                    float angleStep = (2 * Mathf.PI) / totalPoints;
                    float angle = 0f;
                    for (int i = 0; i < totalPoints; i++)
                    {
                        float x = (float)(center.x + radius * Mathf.Cos(angle));
                        float y = (float)(center.y + radius * Mathf.Sin(angle));
                        points.Add(new Vector2(x, y));
                        angle += angleStep;
                    }
                }
                break;

            case BattleFormationId.Box:
                {
                    // Two staggered rows of ten slots, 20 in total, spaced 0.84 apart. The second
                    // row is shifted right by 0.7 and down by 0.42. For i = 1 this gives (cx +
                    // 0.84, cy) and (cx + 1.54, cy - 0.42).
                    for (int i = 0; i < 10; i++)
                    {
                        points.Add(new Vector2(center.x + i * radius * 1.2f, center.y));
                        points.Add(new Vector2(center.x + radius + i * radius * 1.2f, center.y - radius * 0.6f));
                    }
                }
                break;

            case BattleFormationId.Line:
                {
                    // i runs from -4 to 3, giving eight slots along a diagonal in steps of (0.35,
                    // 0.42). It starts at (cx - 1.4, cy - 1.68) and ends at (cx + 1.05, cy +
                    // 1.26).
                    for (int i = -4; i < 4; i++)
                    {
                        points.Add(new Vector2(center.x + i * radius * 0.5f, center.y + i * radius * 0.6f));
                    }
                }
                break;
        }


        return points;
    }

    /// <summary>
    /// Marks every member as EnteringArena and sends each to its own slot around the entrance
    /// point. It then polls once per frame until the group has settled, and hands over to
    /// MoveGroupToStrateticPoint with the entrance as the current center.
    /// </summary>
    private IEnumerator EnterArenaInFormationRoutine(List<Creature> gladiators, Vector2 arenaEntrancePoint, BattleFormationId formation)
    {
        var points = GetFormationPointsAroundCenter(gladiators.Count, arenaEntrancePoint, formation);
        for (int i = 0; i < gladiators.Count; i++)
        {
            var me = gladiators[i];
            var myAi = gladiators[i].GetComponent<AIBaseGladiator>();
            var behave = myAi.BehaviourSettings;
            myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.EnteringArena;
            me.Move(points[i]);
        }

        // A Dead member counts the same as a Stopped one, so a gladiator killed on the way in does
        // not keep the rest of the formation waiting.
        while (true)
        {
            int countGladiatorsWithoutDestination = 0;
            for (int i = 0; i < gladiators.Count; i++)
            {
                if (gladiators[i].State == StateId.Stopped || gladiators[i].State == StateId.Dead)
                {
                    countGladiatorsWithoutDestination++;
                }
            }
            if (countGladiatorsWithoutDestination == gladiators.Count)
            {
                Debug.Log("Formation ready to fight");
                break;
            }
            yield return null;
        }
        StartCoroutine(MoveGroupToStrateticPoint(gladiators, arenaEntrancePoint, formation));
    }


    /// <summary>
    /// Picks the next waypoint from ZoneManager: LineFormationWaypoints for Line, GroupWaypoints
    /// otherwise, at least 4 units from the current center. It rebuilds the formation around that
    /// waypoint and moves the members to their slots. Each frame it then checks three exits into
    /// MakeGroupAttack: an enemy in reach of any living member, half the group dead, or every
    /// member stopped or dead.
    /// </summary>
    private IEnumerator MoveGroupToStrateticPoint(List<Creature> gladiators, Vector2 currentCenterPoint, BattleFormationId formation)
    {
        var waypoint = formation == BattleFormationId.Line ?
            SingletonMonoBehaviour<ZoneManager>.Instance.GetGroupRandomWaypoint(SingletonMonoBehaviour<ZoneManager>.Instance.LineFormationWaypoints, currentCenterPoint, 4f, float.MaxValue) :
            SingletonMonoBehaviour<ZoneManager>.Instance.GetGroupRandomWaypoint(SingletonMonoBehaviour<ZoneManager>.Instance.GroupWaypoints, currentCenterPoint, 4f, float.MaxValue);

        var points = GetFormationPointsAroundCenter(gladiators.Count, waypoint.transform.position, formation);
        for (int i = 0; i < gladiators.Count; i++)
        {
            var me = gladiators[i];
            var myAi = gladiators[i].GetComponent<AIBaseGladiator>();
            var behave = myAi.BehaviourSettings;
            myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation;
            // Members are ordered 0.05 seconds apart, so a group of six takes about 0.3 seconds to
            // set off instead of starting on one frame.
            yield return new WaitForSeconds(0.05f);
            me.Move(points[i]);
        }

        while (true)
        {
            int countGladiatorsArrivedToDestination = 0;
            int totalDeath = 0;
            for (int i = 0; i < gladiators.Count; i++)
            {
                if ((gladiators[i].State == StateId.Stopped || gladiators[i].State == StateId.Dead))
                {
                    countGladiatorsArrivedToDestination++;
                }

                if (gladiators[i].State == StateId.Dead)
                {
                    totalDeath++;
                }
            }

            Creature enemyFound = null;
            for (int i = 0; i < gladiators.Count; i++)
            {
                if (gladiators[i].State!=StateId.Dead)
                {
                    // Uses 1.1 times the member's horizontal range. The search stops at the first
                    // living member that finds an attackable enemy, since one sighting is enough
                    // to switch the whole group to attacking.
                    enemyFound = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(gladiators[i], gladiators[i].Attributes.HorizontalRange*1.1f);
                    if(enemyFound!=null)
                    {
                        break;
                    }
                }
            }
            if(enemyFound!=null)
            {
                // The waypoint position is passed on as the new center. Later waypoint choices are
                // then measured from where the group now stands.
                StartCoroutine(MakeGroupAttack(gladiators, waypoint.transform.position, formation));
                yield break;
            }

            // Integer division sets the loss threshold. For five members, 5 / 2 = 2, so two deaths
            // end the move. For four members, two deaths are needed as well.
            if (totalDeath >= gladiators.Count / 2)
            {
                //attack
                break;
            }
            if (countGladiatorsArrivedToDestination == gladiators.Count)
            {
                //attack
                break;
            }
            yield return null;
        }
        // Both break exits above lead here, so arriving and heavy losses both move the group into
        // its attack phase.
        StartCoroutine(MakeGroupAttack(gladiators, waypoint.transform.position, formation));


    }

    /// <summary>
    /// Opens with one attack order per member, aimed at the nearest attackable enemy at any
    /// distance, or AttackForward when none exists. It then polls each frame, re-engaging nearby
    /// enemies, until half the group is dead or every member is stopped or dead. Heavy losses break
    /// the group up into individual order loops. Otherwise it pauses briefly, re-attacks if enemies
    /// are near, or marches on to another waypoint.
    /// </summary>
    private IEnumerator MakeGroupAttack(List<Creature> gladiators, Vector2 currentCenterPoint, BattleFormationId formation)
    {
        int totalDeath = 0;
        for (int i = 0; i < gladiators.Count; i++)
        {
            var me = gladiators[i];
            var myAi = gladiators[i].GetComponent<AIBaseGladiator>();
            var behave = myAi.BehaviourSettings;
            // Yielding before each member spreads the first attack orders over consecutive frames,
            // one gladiator per frame.
            yield return null;
            var targetToAttack = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(gladiators[i], float.MaxValue);
            if (targetToAttack != null)
            {
                myAi.MakeAttack(targetToAttack);
            }
            else
            {
                me.AttackForward();
            }
        }



        while (true)
        {
            totalDeath = 0;
            int countGladiatorsArrivedToDestination = 0;
            Creature closeEnemyFound = null;
            // Each frame, every Stopped member searches within 1.5 times its horizontal range and
            // attacks whatever it finds. Dead and Stopped members both count toward the
            // all-settled exit.
            for (int i = 0; i < gladiators.Count; i++)
            {
                if (gladiators[i].State == StateId.Dead)
                {
                    totalDeath++;
                }
                if (gladiators[i].State == StateId.Stopped)
                {
                    closeEnemyFound = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(gladiators[i], gladiators[i].Attributes.HorizontalRange * 1.5f) ;
                    if (closeEnemyFound!=null)
                    {
                        gladiators[i].GetComponent<AIBaseGladiator>().MakeAttack(closeEnemyFound);
                    } 
                }
                if ((gladiators[i].State == StateId.Stopped || gladiators[i].State == StateId.Dead))
                {
                    countGladiatorsArrivedToDestination++;
                }
            }


            // closeEnemyFound holds the result of the last Stopped member's search in the loop
            // above. When that result is non-null, every Stopped member is also sent against that
            // same enemy, which focuses idle members on one target.
            if(closeEnemyFound!=null)
            {
                for (int i = 0; i < gladiators.Count; i++)
                {
                    if (gladiators[i].State == StateId.Stopped)
                    {
                        gladiators[i].GetComponent<AIBaseGladiator>().MakeAttack(closeEnemyFound);
                    }
                }
            }

            if (totalDeath >= gladiators.Count / 2)
            {
                //attack
                break;
            }
            if (countGladiatorsArrivedToDestination == gladiators.Count)
            {
                //attack
                break;
            }            

            yield return null;
        }

        // With half or more dead, the formation is dropped and each member gets its own order hub.
        // Dead members leave the hub at its first check.
        if(totalDeath>= gladiators.Count / 2)
        {
            for (int i = 0; i < gladiators.Count; i++)
            {
                StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(gladiators[i]));
            }
        }
        else
        {
            // Holds the surviving group in place for 0.5 to 1.5 seconds. Each frame it checks
            // whether any member has an enemy within 1.5 times its horizontal range.
            float timeToWait = UnityEngine.Random.Range(0.5f, 1.5f);
            while (timeToWait > 0)
            {
                timeToWait -= Time.deltaTime;
                Creature closeEnemyFound = null;
                // The scan stops at the first member that sees an enemy, because one sighting is
                // enough to restart the group attack.
                for (int i = 0; i < gladiators.Count; i++)
                {
                    //look for targets around me
                    closeEnemyFound = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(gladiators[i], gladiators[i].Attributes.HorizontalRange * 1.5f);
                    if (closeEnemyFound!=null)
                    {
                        break;
                    }
                }
                if(closeEnemyFound!=null)
                {
                    // Restarts this routine in a new coroutine with the same center. The current
                    // one ends, so two group attacks for this list are not left running together.
                    StartCoroutine(MakeGroupAttack(gladiators, currentCenterPoint, formation));
                    yield break;
                }


                yield return null;
            }

            // No enemy turned up during the pause, so the group chooses a new waypoint measured
            // from its current center and marches again.
            StartCoroutine(MoveGroupToStrateticPoint(gladiators, currentCenterPoint, formation));

        }
    }

    void Update()
    {
       
    }


    /// <summary>
    /// Central hub every single-gladiator routine returns to. It marks the gladiator
    /// WaitingForOrders, waits for it to stop, and may taunt. After an attack it can press on or
    /// run away, using args. Otherwise it either rests through
    /// StayIdleInCurrentPositionForShortTime or randomly picks between attacking and moving to a
    /// strategic point. args is filled only by FindSomeoneToAttack; other callers pass nothing.
    /// </summary>
    private IEnumerator OnGladiator_CompletedTask_AvailableForNewOrders(Creature me, GladiatorTaskCompletedData args = null)
    {
        if(me.State == StateId.Dead)
        {
            yield break;
        }
        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;
        var previousAIAction = myAi.WhatIAmDoingNow;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.WaitingForOrders;
        // Resets the chase counter that FindSomeoneToAttack checks against
        // MaxTimesThisWarriorWillHunt. Each new round of orders therefore gets a fresh chase
        // allowance.
        myAi.HuntingChargeCounter = 0;

        while (me.State!= StateId.Stopped)
        {
            // While the gladiator is using an ability with shield charges left, and that ability
            // carries BlockScriptData, it waits 0.2 seconds and then raises
            // UseSpecialComboButtonPower on it. This can repeat on each pass while the state stays
            // UseAbility.
            if(me.Attributes.ShieldCharges > 0 && me.State == StateId.UseAbility)
            {
                if(me.LastAbilityCasted!=null && me.LastAbilityCasted.GetComponent<BlockScriptData>()!=null)
                {
                    yield return new WaitForSeconds(0.2f);
                    me.LastAbilityCasted.RaiseEvent(GameServerObjectEventId.UseSpecialComboButtonPower);
                }
            }
            if(me.State == StateId.Dead)
            {
                yield break;
            }
            yield return null;
        }
        // ShouldIUseTaunt decides from the behaviour settings, the action just finished and the
        // creature. A taunt plays a random taunt animation, may cheer the crowd and play a sound,
        // and adds one crowd-favor offensive charge.
        if(myAi.ShouldIUseTaunt(behave, previousAIAction, me))
        {
            string animToPlay = behave.TauntAnimations[UnityEngine.Random.Range(0, behave.TauntAnimations.Length)];
            me.GetComponent<CreatureAnimationClientObject>().PlayAnimation(animToPlay, false);
            if(behave.CheerCrowdOnTaunt)
            {
                SingletonMonoBehaviour<ArenaAudioManager>.Instance.PlayCheerUp();
            }
            if(behave.TauntSfx!=null && behave.TauntSfx.Length>0)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(behave.TauntSfx);
            }
            me.Attributes.CrowdFavorOffensiveCharges++;
            var animData = me.GetComponent<AvatarData>().GetAnimationData(animToPlay);
            float timer = animData.LengthInSeconds;
            // Waits until 90% of the clip has played. The loop runs while more than 10% remains,
            // so a 2-second clip holds for about 1.8 seconds. It breaks out as soon as the state
            // leaves Stopped, for example when the gladiator is hit.
            while (timer>animData.LengthInSeconds*0.1f)
            {
                timer -= Time.deltaTime;
                if(me.State!= StateId.Stopped)
                {
                    break;
                }
                yield return null;
            }
            if(me.State== StateId.Stopped)
            {
                // Stand is called only if the gladiator is still Stopped, so it does not override
                // a state it has already moved into.
                me.GetComponent<CreatureAnimationClientObject>().Stand();
            }

            while (me.State != StateId.Stopped)
            {
                if (me.State== StateId.Dead)
                {
                    yield break;
                }
                yield return null;
            }
        }

        // Follow-up after an attack. args is read as AttackEnemy_TaskCompletedData, the only data
        // type FindSomeoneToAttack sends.
        if (previousAIAction == AIGladiatorWhatIAmDoingNowId.AttackingEnemy)
        {
            var argsData = args as AttackEnemy_TaskCompletedData;
            if(myAi.BehaviourSettings.EnemyTooCloseAction==AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.Attack)
            {
                // The gladiator presses on only if every condition holds: its strikes landed from
                // hit range, the enemy can still be attacked, it is within 1.5 times hit range,
                // and it is still hostile.
                if(argsData.AttackedDuringHitRange==true)
                {
                    if (me.CanAttack(argsData.Enemy))
                    {
                        if (myAi.IsInHitRange(argsData.Enemy, 1.5f))
                        {
                            if (me.IsEnemyWith(argsData.Enemy))
                            {
                                // A gladiator that is not stopped skips the pause and goes
                                // straight to the wait loop below.
                                if (me.State != StateId.Stopped)
                                {
                                    //wait till we are stopped
                                }
                                else
                                {
                                    // Pauses for a random time between the min and max
                                    // keep-attacking settings, blocking from front and behind as
                                    // the idle block settings say.
                                    float timeToWait = UnityEngine.Random.Range(behave.MinTimeToWaitToKeepAttacking,behave.MaxTimeToWaitToKeepAttacking);
                                    //this one has a time to wait to keep going
                                    while (timeToWait > 0f)
                                    {
                                        timeToWait -= Time.deltaTime;
                                        myAi.BlockAttacks(behave.BlockAttacksFromFront_WhenIdle, behave.BlockAttacksFromBehind_WhenIdle);
                                        if (me.State == StateId.Dead)
                                        {
                                            yield break;
                                        }
                                        yield return null;
                                    }
                                }

                                // Same shield-combo wait as at the top of this routine. The next
                                // attack only starts once the gladiator is Stopped again.
                                while (me.State != StateId.Stopped)     
                                {
                                    if (me.Attributes.ShieldCharges > 0 && me.State == StateId.UseAbility)
                                    {
                                        if (me.LastAbilityCasted != null && me.LastAbilityCasted.GetComponent<BlockScriptData>() != null)
                                        {
                                            yield return new WaitForSeconds(0.2f);
                                            me.LastAbilityCasted.RaiseEvent(GameServerObjectEventId.UseSpecialComboButtonPower);
                                        }
                                    }
                                    if (me.State == StateId.Dead)
                                    {
                                        yield break;
                                    }
                                    yield return null;
                                }
                                // Attacks the same enemy again. HuntingChargeCounter was reset
                                // above, so this attack has its full chase allowance.
                                StartCoroutine(FindSomeoneToAttack(me, argsData.Enemy));
                                yield break;
                            }
                        }
                    }
                }
            }
            // Reached only when the press-on conditions above did not all hold. A gladiator set to
            // run away after a successful in-range attack retreats instead of picking new orders.
            if (behave.RunAwayAfterSuccesfullAttack && argsData.AttackedDuringHitRange == true)
            {
                StartCoroutine(MoveAwayFromTargetEnemy(me, argsData.Enemy));
                yield break;
            }
           
        }

        // While dontWaitIdle stays true, the gladiator first goes through
        // StayIdleInCurrentPositionForShortTime, which calls this hub again without args. It
        // becomes false when coming back from idling, from entering the arena or from a failed
        // attack, so those cases pick a new action instead. This keeps idle from looping back into
        // idle.
        bool dontWaitIdle = true;
        if (previousAIAction == AIGladiatorWhatIAmDoingNowId.StayIdleAtPosition)
        {
            dontWaitIdle = false;
        }
        if (previousAIAction == AIGladiatorWhatIAmDoingNowId.EnteringArena)
        {
            dontWaitIdle = false;
        }
        if(previousAIAction == AIGladiatorWhatIAmDoingNowId.AttackingEnemy)
        {
            var argsData = args as AttackEnemy_TaskCompletedData;
            if(argsData.AttackedFailed == true)
            {
                dontWaitIdle = false;
            }
        }



        if (dontWaitIdle)
        {
            StartCoroutine(StayIdleInCurrentPositionForShortTime(me));
            yield break;
        }
        while (me.State != StateId.Stopped)
        {
            if (me.State == StateId.Dead)
            {
                yield break;
            }
            yield return null;
        }
        // Gladiators marked for non-stop attacks, by modified state or by settings, can only
        // attack. Others can always move, and can also attack when AttacksEnemies is set. With
        // AttacksEnemies, each option has a 50% chance.
        List<AIGladiatorWhatIAmDoingNowId> newActions = new List<AIGladiatorWhatIAmDoingNowId>();
        if (me.IsInModifiedState(ModifiedStateId.AttackNonStopEnemies) || behave.AttackEnemyNonStop)
        {
            newActions.Add(AIGladiatorWhatIAmDoingNowId.AttackingEnemy);
        }
        else
        {
            if (behave.AttacksEnemies)
            {
                newActions.Add(AIGladiatorWhatIAmDoingNowId.AttackingEnemy);
            }
            newActions.Add(AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation);
        }

        yield return new WaitForSeconds(0.1f);
        var actionSelected = newActions[UnityEngine.Random.Range(0, newActions.Count)];
        if (actionSelected == AIGladiatorWhatIAmDoingNowId.AttackingEnemy)
        {
            // Searches within ThreatRange for the closest enemy with fewer attackers than the
            // active match allows. When no such enemy is found, the gladiator moves to a strategic
            // position instead.
            var enemyToAttack = FindClosestEnemyThatIsNotAttackedByMoreThan(me, me.Attributes.ThreatRange, ArenaBattleGenerator.Instance.ActiveMatch.MaxGladiatorsCanAttackSameTime);
            if(enemyToAttack==null)
            {
                StartCoroutine(MoveToStrateticPositionRoutine(me));
            }
            else
            {
                StartCoroutine(FindSomeoneToAttack(me, enemyToAttack));
            }                       
        }
        else if (actionSelected == AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation)
        {
            StartCoroutine(MoveToStrateticPositionRoutine(me));
        }
        else
        {
            Debug.Log("no action to do in random list....");
        }
    }




    /// <summary>
    /// Marks the gladiator StayIdleAtPosition and may first use an idle ability, waiting for it to
    /// finish. It then waits a random time between the idle min and max settings, blocking and
    /// reacting to enemies that come too close. It returns to the order hub unless a reaction takes
    /// over.
    /// </summary>
    IEnumerator StayIdleInCurrentPositionForShortTime(Creature me)
    {
        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;

        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.StayIdleAtPosition;
        if(myAi.UseIdleAbilityIfPossible())
        {
            while (me.State != StateId.Stopped)
            {
                if (me.State == StateId.Dead)
                {
                    yield break;
                }
                yield return null;
            }
        }

        float randomTimetoWait = UnityEngine.Random.Range(behave.TimeToStayIdleAfterAnActionMin, behave.TimeToStayIdleAfterAnActionMax);
        while (randomTimetoWait > 0)
        {
            randomTimetoWait -= Time.deltaTime;
            // When BlockAttacks reports true, the idle wait ends at once and the gladiator returns
            // to the hub for new orders.
            if (myAi.BlockAttacks(behave.BlockAttacksFromFront_WhenIdle, behave.BlockAttacksFromBehind_WhenIdle) == true)
            {
                break;
            }
            var enemyTooClose = myAi.IsThereAnEnemyTooCloseToMe();
            if(enemyTooClose!=null)
            {
                // Attack and RunAway replace this routine with a new one. UseAbility fires the
                // configured ability, and its break leaves only the switch, so the idle countdown
                // continues.
                switch (myAi.BehaviourSettings.EnemyTooCloseAction)
                {
                    case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.Attack:
                    {
                        StartCoroutine(FindSomeoneToAttack(me, enemyTooClose));
                        yield break;
                    }
                    case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.RunAway:
                    {
                        StartCoroutine(MoveAwayFromTargetEnemy(me, enemyTooClose));
                        yield break;
                    }
                    case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.UseAbility:
                    {
                        myAi.UseAbility(enemyTooClose, myAi.BehaviourSettings.EnemyTooCloseAbilityToUse);
                        break;
                    }
                }
            }            
            if (me.State == StateId.Dead)
            {
                yield break;
            }
            yield return null;
        }
        StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me));
    }

    /// <summary>
    /// Marks the gladiator EnteringArena and walks it to the entrance point. A Dead state ends the
    /// wait just as arrival does. Afterwards it either attacks at once or goes to the order hub,
    /// depending on AttackImmediatelyAfterEnterArena.
    /// </summary>
    private IEnumerator EnterArenaRoutine(Creature me, Vector2 arenaEntrancePoint)
    {
        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;              
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.EnteringArena;
        me.Move(arenaEntrancePoint);

        while (me.State != StateId.Stopped)
        {
            if (me.State == StateId.Dead)
            {
                break;
            }
            yield return null;
        }
        if(behave.AttackImmediatelyAfterEnterArena==true)
        {
            // Searches at unlimited range. If this yields null, FindSomeoneToAttack runs its own
            // capped search instead.
            var enemy = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, float.MaxValue);
            StartCoroutine(FindSomeoneToAttack(me, enemy));
        }
        else
        {
            StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me));
        }        
    }

    /// <summary>
    /// StopAllCoroutines ends every AI routine running on this manager, including group formations
    /// and order hubs. Each alive gladiator then gets a fresh FindSomeoneToAttack with no preset
    /// target, so each picks the closest enemy still under the attacker cap.
    /// </summary>
    public void DoMomentOfMadness()
    {
        StopAllCoroutines();
        for(var i=0;i<AliveGladiators.Count;i++)
        {
            StartCoroutine(FindSomeoneToAttack(AliveGladiators[i])); 
        }
    }

    /// <summary>
    /// Picks a random entry from MoveStrategy to choose a destination, finds a path to it, and
    /// walks there. While walking it may flee, block, or attack enemies it can reach. On arrival it
    /// faces the nearest enemy and may make one ground attack. finalLocation starts at the current
    /// position, so a strategy that finds no target leaves the destination where the gladiator
    /// stands.
    /// </summary>
    private IEnumerator MoveToStrateticPositionRoutine(Creature me)
    {
        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation;
        var strategieToUse = behave.MoveStrategy[UnityEngine.Random.Range(0, behave.MoveStrategy.Count)];
        Vector2 finalLocation = me.transform.position;
        switch (strategieToUse)
        {
            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.AnywhereOnTheMap:
                {
                    // First looks for an empty waypoint within the configured strategic distance
                    // band. If none exists, it takes any waypoint at any distance, so this branch
                    // always gets a point when ZoneManager has one.
                    var point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypointWithNoGladiatorsOnIt(me, behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition);
                    if(point==null)
                    {
                        point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypoint(me,0, float.MaxValue);
                    }
                    finalLocation = point.transform.position;
                }
            break;
                
            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.NearAnEnemy:
                {
                    var enemy = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, float.MaxValue);
                    if(enemy!=null)
                    {
                        Vector2 direction = (enemy.Position - me.Position).normalized;
                        // direction points from this gladiator toward the enemy, so the
                        // destination lies past the enemy. With this gladiator at (0, 0), the
                        // enemy at (4, 0) and a random distance of 2, the destination is (6, 0).
                        finalLocation = enemy.Position + (direction * UnityEngine.Random.Range(behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition));
                    }
                }
            break;

            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.NearToWhereIAmStandingNow:
                {
                    var point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypointWithNoGladiatorsOnIt(me, behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition);
                    if(point!=null)
                    {
                        finalLocation = point.transform.position;
                    }
                }
            break;
        }
        List<Vector3> vectorPathToTarget = null;
        // The A* query runs asynchronously and is polled once per frame. When there is no
        // PathfindingEngine, or no path is found, Move receives a null path.
        if (PathfindingEngine.Instance != null)
        {
            AStarSearchQuery query = PathfindingEngine.Instance.SearchAsync(me.Position, finalLocation);
            while (query.IsPathComputed == false)
            {
                yield return null;
            }

            // Called after IsPathComputed turns true, before the result is read.
            PathfindingEngine.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                vectorPathToTarget = query.VectorPath;
            }
        }

        var dist = me.Position;
        me.Move(finalLocation, vectorPathToTarget);

        if (behave.MakeRandomAttackWhileWalkingToStrategicPosition)
        {
            float random = UnityEngine.Random.Range(0.25f, 0.75f);
        }

        // Runs every frame of the walk. Fleeing is checked first, then blocking. Attack and
        // too-close checks run only on frames where BlockAttacks returns false.
        while (me.IsInMovingState())
        {            
            if(myAi.BehaviourSettings.FleeIfEnemyComesNearWhenMoving)
            {
                // Searches for any attackable enemy within FleeIfEnemyComesNear_Range and retreats
                // from the first one found.
                var friendClose = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, myAi.BehaviourSettings.FleeIfEnemyComesNear_Range);
                if(friendClose!=null)
                {
                    StartCoroutine(MoveAwayFromTargetEnemy(me, friendClose));
                    yield break;
                }
            }
            if (myAi.BlockAttacks(behave.BlockAttacksFromFront_WhenMoving, behave.BlockAttacksFromBehind_WhenMoving) == true)
            {
                // While blocking with shield charges left, it triggers the same block-ability
                // combo follow-up as the order hub.
                if (me.Attributes.ShieldCharges > 0 && me.State == StateId.UseAbility)
                {
                    if (me.LastAbilityCasted != null && me.LastAbilityCasted.GetComponent<BlockScriptData>() != null)
                    {
                        yield return new WaitForSeconds(0.2f);
                        me.LastAbilityCasted.RaiseEvent(GameServerObjectEventId.UseSpecialComboButtonPower);
                    }
                }
            }            
            else
            {
                Creature enemyInFront = null;
                if (behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront || behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack)
                {
                    // Checks for an enemy in front, behind, or both, as the two settings allow. A
                    // hit turns the walk into an attack.
                    enemyInFront = myAi.IsThereAnEnemyThatICanAttackRightNow(behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront, behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack);
                    if (enemyInFront != null)
                    {
                        StartCoroutine(FindSomeoneToAttack(me, enemyInFront));
                        yield break;
                    }
                }
                var enemyTooClose = myAi.IsThereAnEnemyTooCloseToMe();
                if(enemyTooClose!=null)
                {
                    switch (myAi.BehaviourSettings.EnemyTooCloseAction)
                    {
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.Attack:
                        {
                            StartCoroutine(FindSomeoneToAttack(me, enemyTooClose));
                            yield break;
                        }
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.RunAway:
                        {
                            StartCoroutine(MoveAwayFromTargetEnemy(me, enemyTooClose));
                            yield break;
                        }
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.UseAbility:
                        {
                            myAi.UseAbility(enemyTooClose, myAi.BehaviourSettings.EnemyTooCloseAbilityToUse);
                            break;
                        }
                    }                    
                }
            }
          
            yield return null;
        }
        // After the walk the gladiator turns toward the nearest enemy. Ground-attack gladiators
        // then have a 1-in-3 chance to attack in place: the integer Random.Range(0, 3) returns 0,
        // 1 or 2.
        myAi.FaceNearestEnemy();
        if (behave.AttackMethod == AIGladiatorBehaviourSettings.AttackMethodId.GroundAttack
            && UnityEngine.Random.Range(0, 3) == 0)
        {
            while (me.State != StateId.Stopped)
            {
                if (me.State == StateId.Dead)
                {
                    yield break;
                }
                yield return null;
            }

            // The attack is made with a null target. The routine waits for Stopped both before and
            // after it, so it neither cuts off the walk nor overlaps the hub's next order.
            myAi.MakeAttack(null);

            while (me.State != StateId.Stopped)
            {
                if (me.State == StateId.Dead)
                {
                    yield break;
                }
                yield return null;
            }

        }
        StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me));
    }




    /// <summary>
    /// Marks the gladiator RunAwayFromEnemy and chooses an empty waypoint within the run-away
    /// distance band, or any waypoint if none qualifies. It finds a path, moves there, and calls
    /// UseRunIfAvailable. Unlike the strategic move, it does not block, attack or flee again on the
    /// way. It faces the nearest enemy on arrival and then returns to the hub.
    /// </summary>
    private IEnumerator MoveAwayFromTargetEnemy(Creature me, Creature enemy)
    {        
        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.RunAwayFromEnemy;
        var point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypointWithNoGladiatorsOnIt(me, behave.MinDistanceToRunAway, behave.MaxDistanceToRunAway);
        if (point == null)
        {
            point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypoint(me, 0, float.MaxValue);
        }

        List<Vector3> vectorPathToTarget = null;
        if (PathfindingEngine.Instance != null)
        {
            AStarSearchQuery query = PathfindingEngine.Instance.SearchAsync(me.Position, point.transform.position);
            while (query.IsPathComputed == false)
            {
                yield return null;
            }

            PathfindingEngine.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                vectorPathToTarget = query.VectorPath;
            }
        }

        me.Move(point.transform.position, vectorPathToTarget);
        myAi.UseRunIfAvailable(enemy);
        while (me.IsInMovingState())
        {
            yield return null;
        }
        myAi.FaceNearestEnemy();
        StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me));
    }

    /// <summary>
    /// Walks the children of ZoneManager.CreaturesRoot in order. For each one,
    /// IsNearestAndAvailableToBeAttacked decides whether it is a candidate, getting range and the
    /// running minimum distance by ref so they can change between iterations. For each candidate it
    /// counts how many AI gladiators have it as ActiveTargetEnemy. It returns the first candidate
    /// below maxAttackers, or null. With maxAttackers 2, a candidate already targeted by two
    /// gladiators is passed over.
    /// </summary>
    public Creature FindClosestEnemyThatIsNotAttackedByMoreThan(Creature attacker, float range, int maxAttackers)
    {
        //check all the gladiators to find the closest one in sight
        float MinDistanceToEnemy = float.MaxValue;
        var creatures = SingletonMonoBehaviour<ZoneManager>.Instance.CreaturesRoot.transform;
        for (int i = 0; i < creatures.childCount; i++)
        {
            Creature foundEnemy = null;
            var anotherCreature = creatures.GetChild(i).GetComponent<Creature>();
            SingletonMonoBehaviour<ZoneManager>.Instance.IsNearestAndAvailableToBeAttacked(attacker, anotherCreature, ref range, ref MinDistanceToEnemy, ref foundEnemy);
            if (foundEnemy == null)
            {
                continue;
            }
            //check if we have a limit of enemies attacked at the same time
            int attackers = 0;
            // Children without an AIBaseGladiator are skipped. Every AI gladiator is counted,
            // including the attacker itself if its ActiveTargetEnemy already points at this
            // candidate.
            for (int j = 0; j < creatures.childCount; j++)
            {
                var gladiator = creatures.GetChild(j).GetComponent<AIBaseGladiator>();
                if (gladiator == null)
                {
                    continue;
                }
                if (gladiator.BehaviourSettings.ActiveTargetEnemy == foundEnemy)
                {
                    attackers++;
                }
            }
            //I can attack this guy? if we have not reached max
            if (attackers >= maxAttackers)
            {
                continue;
            }
            //can attack him, cool, do it
            return foundEnemy;
        }
        return null;
    }

    /// <summary>
    /// Main attack routine. It takes the given enemy, or searches for one, and records it in
    /// ActiveTargetEnemy so other gladiators' attacker counts include it. If the enemy is already
    /// in hit range, it strikes straight away. Otherwise it finds a path, chases while strike range
    /// and run distance are checked each frame, and strikes on reaching range. If it stops without
    /// reaching range, it chases again up to the hunt limit, or makes a final attack. Each outcome
    /// reports to the hub through AttackEnemy_TaskCompletedData.
    /// </summary>
    private IEnumerator FindSomeoneToAttack(Creature me, Creature attackSomeoneExisting = null)
    {

        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.AttackingEnemy;
        Creature enemy = attackSomeoneExisting;
        if (enemy==null)
        {
            enemy = FindClosestEnemyThatIsNotAttackedByMoreThan(me, me.Attributes.ThreatRange, ArenaBattleGenerator.Instance.ActiveMatch.MaxGladiatorsCanAttackSameTime);
        }
        // The target is recorded before validation and cleared again on failure. AttackedFailed
        // then makes the hub pick a new action instead of idling.
        behave.ActiveTargetEnemy = enemy;
        if (enemy == null || !me.CanAttack(enemy))
        {
            behave.ActiveTargetEnemy = null;
            StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me, new AttackEnemy_TaskCompletedData() { AttackedFailed = true }));
            yield break;
        }
        // The pre-attack ability runs in one of two places. Here, before closing in, when it need
        // not be in hit range. Or later, once in hit range, when
        // AbilityToUseBeforeAnAttack_MustBeInHitRange is set.
        if(myAi.BehaviourSettings.AbilityToUseBeforeAnAttack_MustBeInHitRange==false)
        {
            if (myAi.CanUseAbilityBeforeAttack(enemy))
            {
                myAi.UseAbilityBeforeAttack(enemy);
                while (me.State != StateId.Stopped)
                {
                    if (me.State == StateId.Dead)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
        }

        // Hit range is checked with factor 1 here, stricter than the 1.5 factor the hub uses when
        // deciding whether to press on.
        if (myAi.IsInHitRange(enemy,1))
        {
            if (myAi.BehaviourSettings.AbilityToUseBeforeAnAttack_MustBeInHitRange == true)
            {
                if (myAi.CanUseAbilityBeforeAttack(enemy))
                {
                    myAi.UseAbilityBeforeAttack(enemy);
                    while (me.State != StateId.Stopped)
                    {
                        if (me.State == StateId.Dead)
                        {
                            yield break;
                        }
                        yield return null;
                    }
                }
            }
            // The do-while makes at least one strike, whatever GetRandom returns. With 3, strikes
            // happen at counts 2, 1 and 0. The routine waits for Stopped after the first two only,
            // and the hub waits for the last one.
            int totalAttacksToMake = behave.AttackStrikesPerAttackInitiation.GetRandom();
            do
            {
                totalAttacksToMake--;
                myAi.MakeAttack(enemy);
                if (totalAttacksToMake > 0)
                {
                    while (me.State != StateId.Stopped)
                    {
                        if (me.State == StateId.Dead)
                        {
                            yield break;
                        }
                        yield return null;
                    }
                }
            } while (totalAttacksToMake > 0);

            // Clearing the target lowers this enemy's attacker count, so other gladiators can
            // choose it again.
            behave.ActiveTargetEnemy = null;
            StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me, new AttackEnemy_TaskCompletedData() { AttackedDuringHitRange = true, Enemy = enemy}));
            yield break;
        }

        // By default the destination is the enemy's position when the chase starts. With
        // PreferAttackFromTheSides, a random point beside the enemy is used instead.
        var selectedPosition = enemy.Position;
        if (behave.PreferAttackFromTheSides)
        {
            selectedPosition = myAi.GetRandomPositionOnLeftOrRightSideOfEnemy(enemy);
        }
        List<Vector3> vectorPathToTarget = null;
        if (PathfindingEngine.Instance != null)
        {
            AStarSearchQuery query = PathfindingEngine.Instance.SearchAsync(me.Position, selectedPosition);
            while (query.IsPathComputed == false)
            {
                yield return null;
            }

            PathfindingEngine.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                vectorPathToTarget = query.VectorPath;
            }
        }

        me.Move(selectedPosition, vectorPathToTarget);

        //play initiate attack sfx..
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(me.Attributes.InitiateAttackClip);

        if (behave.UseRollDodgeToSupriseAttack)
        {
            // A roll dodge, when available, closes the gap before the normal chase loop. The
            // routine waits for the roll to finish, stopping early on death.
            if (myAi.UseRollDodgeToGetCloseIfAvailable(enemy))
            {
                while (me.State != StateId.Stopped)
                {
                    if (me.State == StateId.Dead)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
        }

        // Each frame of the chase: if the enemy can no longer be attacked, the loop ends; if it is
        // in hit range, strikes are made and the routine reports to the hub; otherwise running may
        // be started.
        while (me.IsInMovingState())
        {
            if (myAi.BehaviourSettings.AbilityToUseBeforeAnAttack_MustBeInHitRange == false)
            {
                if (me.CanAttack(enemy))
                {
                    if (myAi.CanUseAbilityBeforeAttack(enemy))
                    {
                        myAi.UseAbilityBeforeAttack(enemy);
                        while (me.State != StateId.Stopped)
                        {
                            if (me.State == StateId.Dead)
                            {
                                yield break;
                            }
                            yield return null;
                        }
                    }
                }
            }
            if(me.CanAttack(enemy))
            {
                if (myAi.IsInHitRange(enemy,1))
                {
                    if (myAi.BehaviourSettings.AbilityToUseBeforeAnAttack_MustBeInHitRange == true)
                    {
                        if (myAi.CanUseAbilityBeforeAttack(enemy))
                        {
                            myAi.UseAbilityBeforeAttack(enemy);
                            while (me.State != StateId.Stopped)
                            {
                                if (me.State == StateId.Dead)
                                {
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    }

                    int totalAttacksToMake = behave.AttackStrikesPerAttackInitiation.GetRandom();
                    do
                    {
                        totalAttacksToMake--;
                        myAi.MakeAttack(enemy);
                        if (totalAttacksToMake > 0)
                        {
                            while (me.State != StateId.Stopped)
                            {
                                if (me.State == StateId.Dead)
                                {
                                    yield break;
                                }
                                yield return null;
                            }
                        }
                    } while (totalAttacksToMake > 0);

                    behave.ActiveTargetEnemy = null;
                    StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me, new AttackEnemy_TaskCompletedData() { AttackedDuringHitRange = true, Enemy = enemy }));
                    yield break;
                }
                //consider using run?
                var dist = Vector2.Distance(enemy.Position, me.Position);
                // Running starts only inside a distance band. For example, with
                // RangeToEnterWithEnemyToStartRun 5 and DoNotRunIfDistanceTooShort 1.5, it runs at
                // distances from 1.5 to 5.
                if(dist <= myAi.BehaviourSettings.RangeToEnterWithEnemyToStartRun &&
                    dist >= myAi.BehaviourSettings.DoNotRunIfDistanceTooShort)
                {
                    myAi.UseRunIfAvailable(enemy);
                }
                yield return null;
            }
            else
            {
                break;
            }
        }
        // Reached when the path ends or the enemy can no longer be attacked. The hunting decision
        // below waits until the gladiator has fully stopped.
        while (me.State != StateId.Stopped)
        {
            if (me.State == StateId.Dead)
            {
                yield break;
            }
            yield return null;
        }
        //hunt 
        if (myAi.HuntingChargeCounter < behave.MaxTimesThisWarriorWillHunt)
        {
            // Chasing again restarts this routine with the same enemy, which recomputes the path
            // to the enemy's current position. The counter is reset only in the hub, so with
            // MaxTimesThisWarriorWillHunt 2 there is the first chase plus two more.
            myAi.HuntingChargeCounter++;
            StartCoroutine(FindSomeoneToAttack(me, enemy));
        }
        else
        {
            // Chase allowance used up. The routine uses the pre-attack ability if it can, and
            // ground or sprint-strike gladiators attack from where they are. It reports
            // AttackedDuringHitRange false, so the hub does not start the press-on follow-up.
            if (myAi.CanUseAbilityBeforeAttack(enemy))
            {
                myAi.UseAbilityBeforeAttack(enemy);
                while (me.State != StateId.Stopped)
                {
                    if (me.State == StateId.Dead)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }

            if (behave.AttackMethod == AIGladiatorBehaviourSettings.AttackMethodId.GroundAttack 
                || behave.AttackMethod == AIGladiatorBehaviourSettings.AttackMethodId.SprintStrike)
            {
                myAi.MakeAttack(enemy);
                while (me.State != StateId.Stopped)
                {
                    if (me.State == StateId.Dead)
                    {
                        yield break;
                    }
                    yield return null;
                }
            }
            behave.ActiveTargetEnemy = null;
            StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me, new AttackEnemy_TaskCompletedData() { AttackedDuringHitRange = false , Enemy = enemy}));
        }
    }
    /// <summary>
    /// Follows the same strategy choice, pathfinding and walking reactions as
    /// MoveToStrateticPositionRoutine. The differences: attack and too-close checks run only on
    /// frames where BlockAttacks returns false, there is no shield-combo follow-up, and there is no
    /// in-place ground attack on arrival. It faces the nearest enemy and returns to the hub.
    /// </summary>
    private IEnumerator MoveInFormation(Creature me, BattleFormationId formation, int totalGladiatorsInFormation, int myGladiatorIndex)
    {

        var myAi = me.GetComponent<AIBaseGladiator>();
        var behave = myAi.BehaviourSettings;
        myAi.WhatIAmDoingNow = AIGladiatorWhatIAmDoingNowId.MovingToStrategicLocation;
        var strategieToUse = behave.MoveStrategy[UnityEngine.Random.Range(0, behave.MoveStrategy.Count)];
        Vector2 finalLocation = me.transform.position;
        switch (strategieToUse)
        {
            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.AnywhereOnTheMap:
                {
                    var point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypointWithNoGladiatorsOnIt(me, behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition);
                    if (point == null)
                    {
                        point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypoint(me, 0, float.MaxValue);
                    }
                    finalLocation = point.transform.position;
                }
                break;

            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.NearAnEnemy:
                {
                    var enemy = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, float.MaxValue);
                    if (enemy != null)
                    {
                        Vector2 direction = (enemy.Position - me.Position).normalized;
                        finalLocation = enemy.Position + (direction * UnityEngine.Random.Range(behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition));
                    }
                }
                break;

            case AIGladiatorBehaviourSettings.MoveToStategicPositionId.NearToWhereIAmStandingNow:
                {
                    var point = SingletonMonoBehaviour<ZoneManager>.Instance.GetRandomWaypointWithNoGladiatorsOnIt(me, behave.MinDistanceToMoveToStrategicPosition, behave.MaxDistanceToMoveToStrateticPosition);
                    if (point != null)
                    {
                        finalLocation = point.transform.position;
                    }
                }
                break;
        }
        List<Vector3> vectorPathToTarget = null;
        if (PathfindingEngine.Instance != null)
        {
            AStarSearchQuery query = PathfindingEngine.Instance.SearchAsync(me.Position, finalLocation);
            while (query.IsPathComputed == false)
            {
                yield return null;
            }

            PathfindingEngine.Instance.CompleteAsyncPathQuery(query);
            if (query.PathFound)
            {
                vectorPathToTarget = query.VectorPath;
            }
        }

        me.Move(finalLocation, vectorPathToTarget);
        while (me.IsInMovingState())
        {
            if (myAi.BehaviourSettings.FleeIfEnemyComesNearWhenMoving)
            {
                var friendClose = SingletonMonoBehaviour<ZoneManager>.Instance.FindNearestEnemyInRangeThatCanBeAttacked(me, myAi.BehaviourSettings.FleeIfEnemyComesNear_Range);
                if (friendClose != null)
                {
                    StartCoroutine(MoveAwayFromTargetEnemy(me, friendClose));
                    yield break;
                }
            }
            if (myAi.BlockAttacks(behave.BlockAttacksFromFront_WhenMoving, behave.BlockAttacksFromBehind_WhenMoving) == false)
            {
                Creature enemyInFront = null;
                if (behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront || behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack)
                {
                    enemyInFront = myAi.IsThereAnEnemyThatICanAttackRightNow(behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyFront, behave.AttackInRangeEnemies_WhileGoingToStrateticPosition_FromMyBack);
                    if (enemyInFront != null)
                    {
                        StartCoroutine(FindSomeoneToAttack(me, enemyInFront));
                        yield break;
                    }
                }
                var enemyTooClose = myAi.IsThereAnEnemyTooCloseToMe();
                if (enemyTooClose != null)
                {
                    switch (myAi.BehaviourSettings.EnemyTooCloseAction)
                    {
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.Attack:
                            {
                                StartCoroutine(FindSomeoneToAttack(me, enemyTooClose));
                                yield break;
                            }
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.RunAway:
                            {
                                StartCoroutine(MoveAwayFromTargetEnemy(me, enemyTooClose));
                                yield break;
                            }
                        case AIGladiatorBehaviourSettings.ActionToPerformWhenEnemyTooCloseId.UseAbility:
                            {
                                myAi.UseAbility(enemyTooClose, myAi.BehaviourSettings.EnemyTooCloseAbilityToUse);
                                break;
                            }
                    }
                }
            }

            yield return null;
        }
        myAi.FaceNearestEnemy();
        StartCoroutine(OnGladiator_CompletedTask_AvailableForNewOrders(me));
    }



    /// <summary>
    /// Base type for the optional result passed into the order hub. The hub reads it only as
    /// AttackEnemy_TaskCompletedData.
    /// </summary>
    private abstract class GladiatorTaskCompletedData
    {

    }
    private class AttackEnemy_TaskCompletedData : GladiatorTaskCompletedData
    {
        /// <summary>
        /// Set when FindSomeoneToAttack had no target or could not attack it. The hub then skips
        /// idling and picks a new action.
        /// </summary>
        public bool AttackedFailed;
        /// <summary>
        /// True when strikes were made from hit range. The hub uses it to decide between pressing
        /// the attack and running away.
        /// </summary>
        public bool AttackedDuringHitRange;
        /// <summary>
        /// The enemy the finished attack was aimed at. The hub reuses it for follow-up attacks and
        /// for running away.
        /// </summary>
        public Creature Enemy;
    }



}
