/*
 * Acts as the zone's scene hub, with root objects that group creatures, items, triggers and other
 * instances. Other code asks it for triggers, waypoints, the nearest attackable creature and all
 * components of a type under the zone. On Awake it turns on only the trap child that matches the
 * active match number and hands the game-completed trigger to the input manager. On Start it
 * rescans the pathfinding graph. It also keeps world event listeners that RaiseWorldEvent calls by
 * event id.
 */
using UnityEngine;
using System.Collections.Generic;
using AlsaRa.Server.Triggers;
using AlsaRa.Server;

public class ZoneManager : SingletonMonoBehaviour<ZoneManager>
{
    public GameObject CreaturesRoot = null;
    public GameObject TerrainRoot = null;
    public GameObject EnviromentRoot = null;
    public GameObject GroundItemsRoot = null;
    public GameObject TriggersRoot = null;
    public GameObject OtherInstances = null;
    public GameObject Traps = null;

    public GameObject ArenaBounds_TopLeftCorner = null;
    public GameObject ArenaBounds_TopRightCorner = null;
    public GameObject ArenaBounds_BottomLeftCorner = null;
    public GameObject ArenaBounds_BottomRightCorner = null;

    public GameObject Waypoints = null;
    public GameObject GroupWaypoints = null;
    public GameObject LineFormationWaypoints = null;

    public GameObject[] CrowdThrowItemsToArenaFrom = null;

    /// <summary>
    /// Listeners are kept in subscription order. One event id may appear more than once, and each
    /// entry is called.
    /// </summary>
    List<GameServerObject.EventListenerData> GameObjectEventListeners = new List<GameServerObject.EventListenerData>();

    public T GetTrigger<T>() where T : MonoBehaviour
    {
        // Searches only the direct children of TriggersRoot, in child order, and returns the first
        // match or null.
        for ( int childIndex = 0; childIndex < TriggersRoot.transform.childCount; childIndex++ )
        {
            T trigger = TriggersRoot.transform.GetChild( childIndex ).GetComponent<T>();
            if ( trigger != null )
            {
                return trigger;
            }
        }

        return default( T );
    }

    protected override void Awake()
    {
        base.Awake();

        if ( Traps != null )
        {
            // The match id text must be one of the three prefixes followed by a number, or
            // int.Parse throws. "RomanMatch3" gives 3, and the decrement makes it index 2, so the
            // third trap child is turned on; Traps needs at least that many children.
            int activeMatchId = int.Parse( ArenaBattleGenerator.Instance.ActiveMatch.MatchId.ToString().Replace( "GreekMatch", "" ).Replace( "AfrikanMatch", "" ).Replace( "RomanMatch", "" ) );
            activeMatchId--;
            
            // Deactivate all traps
            for ( int childIndex = 0; childIndex < Traps.transform.childCount; childIndex++ )
            {
                Traps.transform.GetChild( childIndex ).gameObject.SetActive( false );
            }

            // Activate the trap of a certain match
            Traps.transform.GetChild( activeMatchId ).gameObject.SetActive( true );
        }

        // Gets null when no trigger child carries a GameCompletedTrigger.
        InputManager.Instance.GameCompletedTriggerRef = GetTrigger<GameCompletedTrigger>();
    }

    // Use this for initialization
    void Start()
    {
        if ( SingletonMonoBehaviour<PathfindingEngine>.Instance != null )
        {
            // Rescans after the zone's objects have woken, and only when a pathfinding engine
            // exists.
            PathfindingEngine.Instance.ScanGraph();
        }
    }

    /// <summary>
    /// Keeps waypoints within the distance band around the caller and not within 1 unit of the
    /// caller's x. It also drops any near another living creature or its move target. It picks one
    /// of the rest at random, or any waypoint when none are left.
    /// </summary>
    public GameObject GetRandomWaypointWithNoGladiatorsOnIt( Creature me, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue )
    {
        List<GameObject> availableWaypoints = new List<GameObject>();

        float playerDistance = 1.5f;
        float distanceToSelf = 1.0f;
        for ( int waypointIndex = 0; waypointIndex < Waypoints.transform.childCount; waypointIndex++ )
        {
            Vector2 waypointPosition = Waypoints.transform.transform.GetChild( waypointIndex ).position;

            bool positionTaken = false;

            // Check if distance to waypoint is bigger than the distance I can run.
            if ( Vector2.Distance( waypointPosition, me.Position ) > maxDistanceToSelf )
            {
                continue;
            }

            // Check if distance to waypoint is smaller than the distance I don't want to be at. 
            if ( Vector2.Distance( waypointPosition, me.Position ) < minDistanceFromSelf )
            {
                continue;
            }

            // Check if I'm above the waypoint that I don't want to go.
            if ( Mathf.Abs( me.Position.x - waypointPosition.x ) < distanceToSelf )
            {
                // A waypoint less than distanceToSelf away in x is skipped even when far away in
                // y. A caller at x 3 rejects a waypoint at x 3.8 because the gap is 0.8.
                continue;
            }

            // Check if there are any player on a certain position.
            for ( int playerIndex = 0; playerIndex < CreaturesRoot.transform.childCount; playerIndex++ )
            {
                Creature creature = CreaturesRoot.transform.GetChild( playerIndex ).GetComponent<Creature>();

                if ( creature == me )
                {
                    continue;
                }

                // Dead creatures never block a waypoint.
                if ( creature.State == StateId.Dead )
                {
                    continue;
                }

                Vector2 creaturePosition = creature.Position;
                // A moving creature is judged by where it is heading, not where it stands now.
                if ( creature.State == StateId.Move )
                {
                    creaturePosition = creature.MovementController.MovingTo;
                }
                // The 1.5 limit is inclusive: a creature exactly 1.5 units away blocks the
                // waypoint.
                if ( Vector2.Distance( creaturePosition, waypointPosition ) <= playerDistance )
                {
                    positionTaken = true;
                    break;
                }
                else
                {

                    if ( creature.State == StateId.Move )
                    {
                        // Many gladiators will go to the same position?
                        if ( creature.MovementController.MovingTo == waypointPosition )
                        {
                            positionTaken = true;
                            break;
                        }
                    }
                    
                    // Creatures will block a waypoint a little further away so they can reach the destination easier.
                    if ( PathfindingEngine.Instance != null )
                    {
                        // This test sits inside the creature loop. It runs only while at least one
                        // other living creature is being checked, and it blocks the waypoint
                        // whichever creature that is.
                        if ( PathfindingEngine.Instance.IsPositionBlocked( waypointPosition ) )
                        {
                            positionTaken = true;
                            break;
                        }
                    }
                }
            }

            if ( positionTaken == false )
            {
                availableWaypoints.Add( Waypoints.transform.GetChild( waypointIndex ).gameObject );
            }
        }

        // Pick one of the available spots, if there are any.
        if ( availableWaypoints.Count > 0 )
        {
            // Random.Range with int arguments excludes the upper bound, so every index in the list
            // can be chosen.
            int randWaypoint = Random.Range( 0, availableWaypoints.Count );
            return availableWaypoints[randWaypoint].gameObject;
        }
        else
        {
            // Just pick a random waypoint and hope for the best.
            int randWaypoint = Random.Range( 0, Waypoints.transform.childCount );
            // This fallback ignores every filter above and needs Waypoints to have at least one
            // child.
            return Waypoints.transform.GetChild( randWaypoint ).gameObject;
        }
    }

    /// <summary>
    /// Uses the same distance band as above, without the occupancy checks.
    /// </summary>
    public GameObject GetRandomWaypoint( Creature me, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue )
    {
        List<GameObject> availableWaypoints = new List<GameObject>();

        for ( int waypointIndex = 0; waypointIndex < Waypoints.transform.childCount; waypointIndex++ )
        {
            Vector2 waypointPosition = Waypoints.transform.transform.GetChild( waypointIndex ).position;

            // Check if distance to waypoint is bigger than the distance I can run.
            if ( Vector2.Distance( waypointPosition, me.Position ) > maxDistanceToSelf )
            {
                continue;
            }

            // Check if distance to waypoint is smaller than the distance I don't want to be at. 
            if ( Vector2.Distance( waypointPosition, me.Position ) < minDistanceFromSelf )
            {
                continue;
            }

            availableWaypoints.Add( Waypoints.transform.GetChild( waypointIndex ).gameObject );
        }
        
        // With an empty list this draws 0, which goes unused because the fallback below returns
        // first.
        int randWaypoint = Random.Range( 0, availableWaypoints.Count );
        if ( availableWaypoints.Count == 0 )
        {
            // Just pick a random waypoint and hope for the best.
            return Waypoints.transform.GetChild( Random.Range( 0, Waypoints.transform.childCount ) ).gameObject;
        }
        return availableWaypoints[randWaypoint].gameObject;
    }

    /// <summary>
    /// Makes the same choice as GetRandomWaypoint over any waypoint parent, measuring from a given
    /// point instead of a creature.
    /// </summary>
    public GameObject GetGroupRandomWaypoint( GameObject waypointList, Vector2 center, float minDistanceFromSelf = 0, float maxDistanceToSelf = float.MaxValue )
    {
        List<GameObject> availableWaypoints = new List<GameObject>();

        for ( int waypointIndex = 0; waypointIndex < waypointList.transform.childCount; waypointIndex++ )
        {
            Vector2 waypointPosition = waypointList.transform.transform.GetChild( waypointIndex ).position;

            // Check if distance to waypoint is bigger than the distance I can run.
            if ( Vector2.Distance( waypointPosition, center ) > maxDistanceToSelf )
            {
                continue;
            }

            // Check if distance to waypoint is smaller than the distance I don't want to be at. 
            if ( Vector2.Distance( waypointPosition, center ) < minDistanceFromSelf )
            {
                continue;
            }

            availableWaypoints.Add( waypointList.transform.GetChild( waypointIndex ).gameObject );
        }

        int randWaypoint = Random.Range( 0, availableWaypoints.Count );
        if ( availableWaypoints.Count == 0 )
        {
            // Just pick a random waypoint and hope for the best.
            return waypointList.transform.GetChild( Random.Range( 0, waypointList.transform.childCount ) ).gameObject;
        }
        return availableWaypoints[randWaypoint].gameObject;
    }

    public T CreateFromPrefabAndGetComponent<T>( GameObject prefab ) where T : MonoBehaviour
    {
        GameObject instance = GameObject.Instantiate( prefab );
        InsertToZone( instance );

        return instance.GetComponent<T>();
    }

    public GameObject CreateFromPrefab( GameObject prefab )
    {
        GameObject instance = GameObject.Instantiate( prefab );
        InsertToZone( instance );

        return instance;
    }

    public void InsertToZone( GameObject instance )
    {
        // The creature test comes first, so an object that also carries an item component still
        // goes under CreaturesRoot. Anything else goes under OtherInstances.
        if ( instance.GetComponent<CreatureClientObject>() != null )
        {
            // SetParent without a second argument keeps the world position.
            instance.transform.SetParent( CreaturesRoot.transform );
        }
        else if ( instance.GetComponent<ItemClientObject>() != null )
        {
            instance.transform.SetParent( GroundItemsRoot.transform );
        }
        else
        {
            instance.transform.SetParent( OtherInstances.transform );
        }
    }

    public List<T> GetAllObjectsOfType<T>() where T : MonoBehaviour
    {
        List<T> result = new List<T>();
        // Starts at the zone manager's own transform, so a component on this object is included.
        GetAllObjectsOfType<T>( transform, result );

        return result;
    }

    /// <summary>
    /// Walks depth-first, parent before children, and visits inactive children too because it goes
    /// through transforms. Only the first T on each object is taken.
    /// </summary>
    private void GetAllObjectsOfType<T>( Transform child, List<T> lista ) where T : MonoBehaviour
    {
        T ourObject = child.GetComponent<T>();
        if ( ourObject != null )
        {
            lista.Add( ourObject );
        }

        for ( int cIdx = 0; cIdx < child.childCount; cIdx++ )
        {
            GetAllObjectsOfType<T>( child.GetChild( cIdx ), lista );
        }
    }
    
    /// <summary>
    /// Returns null when no creature qualifies. range is passed by reference but is not changed by
    /// the check.
    /// </summary>
    public Creature FindNearestEnemyInRangeThatCanBeAttacked( Creature attacker, float range )
    {
        Creature nearest_enemy = null;

        float nearest_enemy_length = float.MaxValue;
        for ( int creatureIndex = 0; creatureIndex < CreaturesRoot.transform.childCount; creatureIndex++ )
        {
            // Each child of CreaturesRoot is expected to carry a Creature component.
            Creature potentialEnemy = CreaturesRoot.transform.GetChild( creatureIndex ).GetComponent<Creature>();

            IsNearestAndAvailableToBeAttacked( attacker, potentialEnemy, ref range, ref nearest_enemy_length, ref nearest_enemy );
        }

        return nearest_enemy;
    }

    /// <summary>
    /// Updates nearest_enemy and nearest_enemy_length in place when potentialEnemy passes every
    /// test and is strictly closer. Of two creatures at equal distance, the one checked first
    /// stays.
    /// </summary>
    public void IsNearestAndAvailableToBeAttacked( Creature attacker, Creature potentialEnemy, ref float range, ref float nearest_enemy_length, ref Creature nearest_enemy )
    {
        // Non-active entities can't be attacked.
        if ( potentialEnemy.gameObject.activeSelf == false )
        {
            return;
        }

        if ( potentialEnemy == attacker )
        {
            return;
        }

        // If not an individual and not in the arena to begin with, ignore.
        if ( potentialEnemy.IsInModifiedState( ModifiedStateId.IsEnemyToAll ) == false )
        {
            // A creature marked IsEnemyToAll skips this check. Any other creature must be from a
            // faction that FactionsData reports as hostile to the attacker's.
            if ( GameDataManager.Instance.PrefabDatabaseRef.FactionsData.AreEnemies( attacker.CreatureDataRef.FactionReference, potentialEnemy.CreatureDataRef.FactionReference ) == false )
            {
                return;
            }
        }

        // Ignore Owner and Dead
        float distance = Vector2.Distance( attacker.Position, potentialEnemy.Position );
        // The range bound is inclusive, and CanAttack must also agree on top of the distance test.
        if ( distance <= range && attacker.CanAttack( potentialEnemy ) )
        {
            // Give a priority to nearest (if friend, empty slot... etc)
            if ( nearest_enemy_length > distance )
            {
                nearest_enemy_length = distance;
                nearest_enemy = potentialEnemy;
            }
        }
    }

    public void SubscribeToWorldEvent( GameServerObjectEventId eventId, OnEvenTriggeredDelegate callback )
    {
        GameObjectEventListeners.Add( new GameServerObject.EventListenerData()
        {
            EventId = eventId,
            Callback = callback,
        } );
    }

    /// <summary>
    /// Removes only the first listener with this event id, whatever its callback, and clears that
    /// callback before removing it.
    /// </summary>
    public void UnsubscribeWorldEvent( GameServerObjectEventId eventId )
    {
        for ( int i = 0; i < GameObjectEventListeners.Count; i++ )
        {
            if ( GameObjectEventListeners[i].EventId == eventId )
            {
                GameObjectEventListeners[i].Callback = null;
                GameObjectEventListeners.RemoveAt( i );

                return;
            }
        }
    }

    public void RaiseWorldEvent( GameServerObject serverObject, GameServerObjectEventId eventId, GameObjectEventArgs eventArgs = null )
    {
        // Count is read on every pass, so a listener for the same id that a callback adds during
        // the raise is also called in this pass.
        for ( int i = 0; i < GameObjectEventListeners.Count; i++ )
        {
            if ( GameObjectEventListeners[i].EventId == eventId )
            {
                GameObjectEventListeners[i].Callback( serverObject, eventArgs );
            }
        }
    }
}
