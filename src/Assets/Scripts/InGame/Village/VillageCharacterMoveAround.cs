/*
 * Makes a village character wander inside a box collider's bounds and play a sound when the hero
 * comes near. Update runs a small state cycle. When the character reaches its target it first
 * stands, then counts down a random wait and picks a new target. When it is away from its target
 * it switches to walking and then steps toward the target each frame. The sound check is separate
 * and uses two ranges so it does not repeat.
 */
using UnityEngine;

public class VillageCharacterMoveAround : MonoBehaviour {
    float MyCurrentMovementSpeed = 1.5f;
    float MinTimeToMoveAgain = 1;
    float MaxTimeToMoveAgain = 6;

    public BoxCollider2D BoxAreaToMove = null;

    bool IsPetMoving = false;
    const float MinimumDistanceToStartFollow = 0.1f;
    Vector2 NextTargetToMove;
    float TimeUntilNextMove = 0;

    public float HeroRangeToTriggerSfx = 1f;
    public float HeroRangeToTriggerExit = 3f;
    public AudioClip[] SfxToPlayWhenHeroInRange = null;

    void Awake() {
        IsPetMoving = false;
        NextTargetToMove = transform.position;
    }

    void Start() {
    }

    /// <summary>
    /// Set when the hero comes within HeroRangeToTriggerSfx and cleared only after the hero is
    /// farther away than HeroRangeToTriggerExit, so a hero lingering nearby does not replay the
    /// sound.
    /// </summary>
    bool HeroSfxCooldownTime = false;
    void Update() {
        // Movement
        if (Vector2.Distance(NextTargetToMove, transform.position) < MinimumDistanceToStartFollow) {
            if (IsPetMoving) {
                IsPetMoving = false;
                GetComponent<CreatureAnimationClientObject>().Stand(null);
            } else {
                TimeUntilNextMove -= Time.deltaTime;
                if (TimeUntilNextMove <= 0) {
                    // The random point only sets a direction. The target is 0.5 to 4 units along
                    // it from the current position, clamped to the box. Example: from (0,0) with
                    // point (3,4) the direction is (0.6,0.8), and a distance of 2 gives (1.2,1.6).
                    NextTargetToMove = new Vector2(
                        Random.Range(BoxAreaToMove.bounds.min.x, BoxAreaToMove.bounds.max.x)
                        , Random.Range(BoxAreaToMove.bounds.min.y, BoxAreaToMove.bounds.max.y)
                     );
                    var randomDirection = NextTargetToMove - new Vector2(transform.position.x, transform.position.y);
                    randomDirection.Normalize();
                    // now we set the destination:
                    var startPoint = new Vector2(transform.position.x, transform.position.y);
                    NextTargetToMove = startPoint + (randomDirection * Random.Range(0.5f, 4));
                    NextTargetToMove.x = Mathf.Clamp(NextTargetToMove.x, BoxAreaToMove.bounds.min.x, BoxAreaToMove.bounds.max.x);
                    NextTargetToMove.y = Mathf.Clamp(NextTargetToMove.y, BoxAreaToMove.bounds.min.y, BoxAreaToMove.bounds.max.y);
                    TimeUntilNextMove = Random.Range(MinTimeToMoveAgain, MaxTimeToMoveAgain);
                }
            }
        } else {
            if (IsPetMoving) {
                var diff = NextTargetToMove - new Vector2(transform.position.x, transform.position.y);
                diff.Normalize();
                MoveDirection(diff, 1);
            } else {
                // The first frame away from the target only starts the walk animation; stepping
                // begins on the next frame.
                IsPetMoving = true;
                GetComponent<CreatureAnimationClientObject>().Walk(false);
            }
        }

        if (HeroSfxCooldownTime) {
            if (Vector2.Distance(SingletonMonoBehaviour<VillageActionsManager>.Instance.MyGladiator.transform.position, transform.position) > HeroRangeToTriggerExit) {
                HeroSfxCooldownTime = false;
            }
        } else {
            if (Vector2.Distance(SingletonMonoBehaviour<VillageActionsManager>.Instance.MyGladiator.transform.position, transform.position) <= HeroRangeToTriggerSfx) {
                HeroSfxCooldownTime = true;
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx(SfxToPlayWhenHeroInRange);
            }
        }
    }

    /// <summary>
    /// Step is offsets × deltaTime × speed × scale, with the vertical part also multiplied by
    /// VerticalMovementPenalty. At speed 1.5 and a deltaTime of 0.02, a unit x offset moves 0.03.
    /// Facing changes only when x is not zero.
    /// </summary>
    public void MoveDirection(Vector2 offsets, float movementScale = 1.0f)
    {
        Vector3 positionOffset = Vector3.zero;
        positionOffset.x += offsets.x * Time.deltaTime * MyCurrentMovementSpeed * movementScale;
        positionOffset.y += offsets.y * Time.deltaTime * MyCurrentMovementSpeed * movementScale * AlsaRa.Server.CreatureMovement.VerticalMovementPenalty;

        transform.position += positionOffset;

        if (offsets.x > 0)
        {
            WorldClientObject.FaceDirection(transform.GetChild(0).gameObject, CreatureForwardDirectionId.Right);
        }
        else if (offsets.x < 0)
        {
            WorldClientObject.FaceDirection(transform.GetChild(0).gameObject, CreatureForwardDirectionId.Left);
        }
    }
}
