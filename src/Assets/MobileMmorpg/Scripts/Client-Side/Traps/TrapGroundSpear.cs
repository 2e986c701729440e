/*
 * Animates a spear that shoots out of the ground when a creature steps on the trap. The animation
 * is done by scrolling the mesh UV offset on y. A creature entering while the spear is resting
 * takes DamagePerImpact divine damage and is hurt, and the state goes to TransitionToAttacked.
 * Update then lowers the UV y at SpearAttackSpeed units per second until it reaches UVAttack.y. It
 * holds for SpearStayInAttackPositionTime seconds, then raises the UV y back to UVNoAttack.y and
 * returns to Ground. The order is always Ground, TransitionToAttacked, Attacked,
 * TransitionToGround, then Ground again.
 */
using UnityEngine;

public class TrapGroundSpear : MonoBehaviour
{
    public float DamagePerImpact;

    public float SpearStayInAttackPositionTime;

    public Vector2 UVNoAttack;
    public Vector2 UVAttack;
    public DefaultMeshRenderer SpearMesh;
    public float SpearAttackSpeed;
    public AudioClip[] TriggerFx;

    /// <summary>
    /// Ground is 0, the enum default, so an unset State field starts at rest.
    /// </summary>
    enum TrapStateId
    {
        Ground = 0,
        Attacked,
        TransitionToAttacked,
        TransitionToGround,
    }

    TrapStateId State;
    float StateTimer;

    /// <summary>
    /// Starts the mesh at the resting UV, to match State starting at Ground.
    /// </summary>
    private void Awake()
    {
        SpearMesh.UVOffset = UVNoAttack;
    }

    private void Update()
    {
        switch (State)
        {
            // Update does nothing in Ground. Time is counted only while the spear holds its attack
            // position.
            case TrapStateId.Attacked:
                {
                    StateTimer += Time.deltaTime;
                    if (StateTimer >= SpearStayInAttackPositionTime)
                    {
                        State = TrapStateId.TransitionToGround;
                        StateTimer = 0.0f;
                    }

                    break;
                }
            case TrapStateId.TransitionToAttacked:
                {
                    // Only y moves: with a speed of 2 and a frame of 0.016 s, the offset drops by
                    // 0.032. If UVAttack.y is not below the resting y, the check passes on the
                    // first frame.
                    SpearMesh.UVOffset -= new Vector2(0, Time.deltaTime) * SpearAttackSpeed;

                    if (SpearMesh.UVOffset.y <= UVAttack.y)
                    {
                        // Snapping to the target removes the overshoot from the last frame's step.
                        SpearMesh.UVOffset.y = UVAttack.y;
                        State = TrapStateId.Attacked;
                        StateTimer = 0.0f;
                    }

                    break;
                }
            case TrapStateId.TransitionToGround:
                {
                    SpearMesh.UVOffset += new Vector2(0, Time.deltaTime) * SpearAttackSpeed;

                    if (SpearMesh.UVOffset.y >= UVNoAttack.y)
                    {
                        SpearMesh.UVOffset.y = UVNoAttack.y;
                        State = TrapStateId.Ground;
                        StateTimer = 0.0f;
                    }

                    break;
                }
        }
    }

     void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("OnCollisionEnter:" + collision.collider.name);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter:" + other.name);

        // Creatures entering in any other state are ignored. Because OnTriggerStay2D is empty, a
        // creature still standing on the trap is not hit again when it re-arms.
        if (State == TrapStateId.Ground)
        {
            var creatureServer = other.GetComponentInParent<AlsaRa.Server.Creature>();

            if (creatureServer != null && creatureServer.IsInModifiedState(ModifiedStateId.Invulnerable) == false && 
                creatureServer.IsInModifiedState(ModifiedStateId.RollDodge) == false && 
                creatureServer.State != StateId.FlyFall && 
                creatureServer.State != StateId.Dead)
            {
                State = TrapStateId.TransitionToAttacked;

                //Sounds
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(TriggerFx);

                // Only the entering creature is damaged, with the Divine damage type. Hurt and the
                // vocals follow.
                creatureServer.ReceiveDamageSource(DamagePerImpact, null, DamageType.Divine);

                creatureServer.Hurt();

                creatureServer.PlayMyHurtVocals();
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
