/*
 * Drives point-to-point movement for a creature, optionally through a list of waypoints. MoveTo
 * records the goal and the start of the first leg, and FixedUpdate steps the rigidbody toward
 * MovingTo. CheckIfWeMovedEnoughToEndOrChangeWaypoint runs after each physics step and each frame;
 * it either advances to the next waypoint or snaps onto the goal and reports arrival. A short
 * history of rounded positions also ends the move as an arrival when the creature stops making
 * progress. The owner must carry a Rigidbody2D, since MoveTo, FixedUpdate and the check all read
 * it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AlsaRa.Server
{
    public class CreatureMovement
    {
        /// <summary>
        /// Scales vertical steps for both movers. At 0.7, one unit of vertical intent moves 0.7 as
        /// far as the same horizontal intent.
        /// </summary>
        public static float VerticalMovementPenalty = 0.7f;
        public static float MovementAcceleration = 18f;
        public static float MovementDeceleration = 22f;
        public Vector2 MovingTo { get; private set; }
        public bool IsMoving { get; private set; } //true if is trying to move, but still has not reached destiny

        private WorldServerObject GetInRangeWithTarget;
        private Vector2 GetInRangeWithLocation;
        private Vector2 RangeForTarget;
        private float TimerToCheckForRange;

        private bool IsEnteringRange;

        /// <summary>
        /// Where the current leg began. Progress is measured as distance covered from here, not as
        /// distance remaining to MovingTo.
        /// </summary>
        private Vector2 PositionAtStart;

        private List<Vector3> PathToFollow;
        private int PathIndexA;
        private Vector2 FinalDestinationPoint;

        private Creature OwnerRef;

        /// <summary>
        /// Holds the last three rounded positions sampled in FixedUpdate, used to detect that the
        /// creature is no longer moving.
        /// </summary>
        private List<Vector2> PositionHistory = new List<Vector2>(4);

        public CreatureMovement(Creature owner)
        {
            OwnerRef = owner;
        }
        /// <summary>
        /// A non-null path must hold at least two points: path[0] is skipped and the first leg
        /// heads to path[1]. Clearing the history keeps samples from a previous move out of the
        /// stuck check. Facing is chosen from targetPoint, not from the first waypoint.
        /// </summary>
        public void MoveTo(Vector2 targetPoint, List<Vector3> path)
        {
            var myRigidBody = OwnerRef.GetComponent<Rigidbody2D>();
            PositionHistory.Clear();

            FinalDestinationPoint = targetPoint;

            IsEnteringRange = false;

            GetInRangeWithTarget = null;

            MovingTo = targetPoint;


            PositionAtStart = myRigidBody.position;

            IsMoving = true;



            PathToFollow = path;
            if (path != null)
            {
                MovingTo = (Vector2)path[1];
                PathIndexA = 1;
            }

            if (targetPoint.x > OwnerRef.Position.x)
            {
                OwnerRef.ForwardDirection = CreatureForwardDirectionId.Right;
            }
            else
            if (targetPoint.x < OwnerRef.Position.x)
            {
                OwnerRef.ForwardDirection = CreatureForwardDirectionId.Left;
            }
            OwnerRef.GetComponent<CreatureClientObject>().FaceDirection(OwnerRef.ForwardDirection);
        }
        /// <summary>
        /// Leaves MovingTo, the path and the history as they are; the next MoveTo overwrites them.
        /// </summary>
        public void StopMoving()
        {
            IsMoving = false;

            GetInRangeWithTarget = null;

            IsEnteringRange = false;
        }

        public void Update()
        {
            if (IsMoving == true)
            {
                CheckIfWeMovedEnoughToEndOrChangeWaypoint();
            }
        }
        /// <summary>
        /// Each tick moves FinalMovementSpeedNow × fixedDeltaTime along the unit direction, with y
        /// further scaled by VerticalMovementPenalty. For example, speed 5, step 0.02 and direction
        /// (0.6,0.8) give a step of (0.06,0.056).
        /// </summary>
        public void FixedUpdate()
        {
            if (!IsMoving)                          {  return; }

            var myRigidBody = OwnerRef.GetComponent<Rigidbody2D>();
            
            float movementSpeed = OwnerRef.FinalMovementSpeedNow;
            
            Vector2 direction = (MovingTo - myRigidBody.position).normalized;
            OwnerRef.MyDirectionMoving = direction;
            direction.x *= movementSpeed * Time.fixedDeltaTime;
            direction.y *= movementSpeed * Time.fixedDeltaTime * VerticalMovementPenalty;
            var positionA = myRigidBody.position;

            OwnerRef.GetComponent<Rigidbody2D>().MovePosition(myRigidBody.position + direction);

            // Checked right after moving, so a finished leg switches waypoint or stops within the
            // same tick.
            CheckIfWeMovedEnoughToEndOrChangeWaypoint();

            if (IsMoving)
            {
                // Rounding to two decimals lets tiny jitter count as standing still. Once a fourth
                // sample arrives the oldest is dropped, so three equal samples in a row end the
                // move exactly as a real arrival would.
                Vector2 currentPosition = new Vector2((float)Math.Round(myRigidBody.position.x, 2), (float)Math.Round(myRigidBody.position.y, 2));

                PositionHistory.Add(currentPosition);
                if (PositionHistory.Count>3)
                {
                    PositionHistory.RemoveAt(0);

                    if (PositionHistory[0] == PositionHistory[1] && PositionHistory[1] == PositionHistory[2])
                    {
                        StopMoving();

                        OwnerRef.OnReachedDestination();
                        OwnerRef.RaiseEvent(GameServerObjectEventId.OnArrivedAtTargetLocation, new CreatedArriveLocationEventData()
                        {
                            FinalPoint = OwnerRef.Position
                        });
                    }
                }
            }
        }



        /// <summary>
        /// A leg counts as done when the distance covered from PositionAtStart reaches the leg
        /// length minus 0.1. A leg from (0,0) to (3,4) is 5 long, so it ends once 4.9 has been
        /// covered. Because covered distance is measured rather than distance to the point, a
        /// creature pushed off course also ends the leg after covering that much.
        /// </summary>
        private void CheckIfWeMovedEnoughToEndOrChangeWaypoint()
        {
            var myRigidBody = OwnerRef.GetComponent<Rigidbody2D>();
            var length = Vector2.Distance(MovingTo, PositionAtStart);
            var length2 = Vector2.Distance(PositionAtStart, myRigidBody.position);

            float offset = 0.1f;

            if (length2>=length - offset)
            {
                //if we have a path with more waypoints, go ne next one
                if (PathToFollow != null && PathIndexA + 1 < PathToFollow.Count)
                {
                    PathIndexA++;

                    MovingTo = (Vector2)PathToFollow[PathIndexA];


                    // Each new leg is measured from where the creature is now, not from the
                    // previous waypoint.
                    PositionAtStart = myRigidBody.position;

                    // Replaces the path's own last point with the exact requested point, so the
                    // move ends on targetPoint.
                    if (PathIndexA == PathToFollow.Count - 1)
                    {
                        //set last point as the actual destination point
                        MovingTo = FinalDestinationPoint;
                    }

                    if (MovingTo.x > OwnerRef.Position.x)
                    {
                        OwnerRef.ForwardDirection = CreatureForwardDirectionId.Right;
                    }
                    else
                    if (MovingTo.x < OwnerRef.Position.x)
                    {
                        OwnerRef.ForwardDirection = CreatureForwardDirectionId.Left;
                    }

                    OwnerRef.GetComponent<CreatureClientObject>().FaceDirection(OwnerRef.ForwardDirection);

                    return;
                }


                //change position to last desired position
                myRigidBody.MovePosition(MovingTo); //force movement at end, so it "toches" 
                myRigidBody.position = MovingTo;
                

                StopMoving();

                OwnerRef.OnReachedDestination();
                OwnerRef.RaiseEvent(GameServerObjectEventId.OnArrivedAtTargetLocation, new CreatedArriveLocationEventData()
                {
                    FinalPoint = OwnerRef.Position
                });
            }
        }
    }
}
