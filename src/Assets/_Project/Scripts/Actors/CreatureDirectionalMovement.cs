/*
 * Moves its owner creature along a given direction rather than toward a target point.
 * UpdateDirection turns the direction into a velocity and sets the owner's facing. BeginMove and
 * StopMoving switch FixedUpdate on and off. While moving, FixedUpdate steps the owner each physics
 * tick and raises OnMoved with the distance covered.
 */
using UnityEngine;

namespace AlsaRa.Server
{
    public class CreatureDirectionalMovement
    {
        private Creature OwnerRef;
        public bool IsMoving { get; private set; }
        private Vector2 Direction;
        public Vector2 Velocity;
        public CreatureDirectionalMovement(Creature owner)
        {
            OwnerRef = owner;
        }
        public void BeginMove()
        {
            IsMoving = true;
        }
        /// <summary>
        /// The raw direction is handed to the owner unchanged. Velocity is its unit vector with y
        /// scaled by VerticalMovementPenalty, so (3,4) becomes (0.6,0.8) and then (0.6,0.56).
        /// Facing changes only on a nonzero x, so purely vertical input keeps the previous facing.
        /// </summary>
        public void UpdateDirection(Vector2 direction)
        {
            Direction = direction;

            var w = Vector2.Scale(direction.normalized, new Vector2(1f, CreatureMovement.VerticalMovementPenalty));
            
            Velocity = w;

            OwnerRef.MyDirectionMoving = Direction;

            if (direction.x > 0f)
            {
                OwnerRef.ForwardDirection = CreatureForwardDirectionId.Right;
            }
            else
            if (direction.x < 0f)
            {
                OwnerRef.ForwardDirection = CreatureForwardDirectionId.Left;
            }
            
            OwnerRef.GetComponent<CreatureClientObject>().FaceDirection(OwnerRef.ForwardDirection);
        }
        public void StopMoving()
        {
            IsMoving = false;
        }
        public void Update()
        {
            
        }
        /// <summary>
        /// Nothing moves until BeginMove has been called. The step is Velocity × fixedDeltaTime ×
        /// FinalMovementSpeedNow. It goes through Rigidbody2D.MovePosition when the owner has a
        /// rigidbody, otherwise it writes Position directly. OnMoved carries the distance between
        /// the positions read before and after the move call.
        /// </summary>
        public void FixedUpdate()
        {
            if (!IsMoving)
            {
                return;
            }
            var myRigidBody = OwnerRef.GetComponent<Rigidbody2D>();

            float movementSpeed = OwnerRef.FinalMovementSpeedNow;
            

            var positionA = myRigidBody != null ? myRigidBody.position : (Vector2)OwnerRef.Position;





            if (myRigidBody != null)
            {
                myRigidBody.MovePosition(myRigidBody.position + Velocity * Time.fixedDeltaTime * movementSpeed);
            }
            else
            {
                OwnerRef.Position += Velocity * Time.fixedDeltaTime * movementSpeed;
            }
            var distanceMoved = Vector2.Distance(myRigidBody != null ? myRigidBody.position : (Vector2)OwnerRef.Position, positionA);
            OwnerRef.RaiseEvent(GameServerObjectEventId.OnMoved, new CreatedMoveEventData()
            {
                Distance = distanceMoved
            });
        }
    }
}
