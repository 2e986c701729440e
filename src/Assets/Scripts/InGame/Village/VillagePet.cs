/*
 * Makes the campaign's pet follow the hero around the village, and hides the pet when the campaign
 * has none. Start loads the pet's template by name and applies its texture. Update starts walking
 * when the hero is at least 1.8 units away and stops below 1.5. While walking, the pet heads
 * toward a position of the hero sampled every 0.1 seconds, so it trails slightly behind the hero.
 */
using UnityEngine;

public class VillagePet : MonoBehaviour {
    float MyCurrentMovementSpeed = 3.5f;

    bool IsPetMoving = false;
    const float MinimumDistanceToStartFollow = 1.5f;
    float LastTimeSampleTaken = 0;
    Vector2 LastSamplePosition;
    const float InternalBetweenSamples = 0.1f;



    void Awake() {
        IsPetMoving = false;
        // Unity does not call Start on an object that is inactive, so a campaign with no pet skips
        // the texture loading as well.
        if (string.IsNullOrEmpty(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Pet)) {
            gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start() {
        IsPetMoving = false;
        if (!string.IsNullOrEmpty(SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Pet)) {
            // Loads the template from Resources at "Gladiators/Animals/" followed by the pet's
            // name.
            var petResource = Resources.Load<GladiatorTemplateData>(
            "Gladiators/Animals/"
            + SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Pet
            );
            GetComponent<AvatarClothesSystem>().CreateMaterial_FromPremadeTexture(petResource.GeneratedTexture);
            GetComponent<CreatureAnimationClientObject>().Stand(null);
        }
    }

    void Update() {
        // sample from Hero
        if (Time.time - LastTimeSampleTaken >= InternalBetweenSamples) {
            // Samples are taken in scaled time, at most one every 0.1 seconds.
            LastSamplePosition = SingletonMonoBehaviour<VillageActionsManager>.Instance.MyGladiator.transform.position;
            LastTimeSampleTaken = Time.time;
        }

        // Movement
        if (!IsPetMoving) {
            // The 0.3 gap prevents flicker: idle at 1.6 the pet stays put, at 1.8 it starts
            // walking, and once walking it stops only below 1.5.
            if (Vector2.Distance(SingletonMonoBehaviour<VillageActionsManager>.Instance.MyGladiator.transform.position, transform.position) >= MinimumDistanceToStartFollow + 0.3f) {
                IsPetMoving = true;
                GetComponent<CreatureAnimationClientObject>().Walk(false);
            }
        } else {

            var diff = LastSamplePosition - new Vector2(transform.position.x, transform.position.y);
            diff.Normalize();
            MoveDirection(diff, 1);

            if (Vector2.Distance(SingletonMonoBehaviour<VillageActionsManager>.Instance.MyGladiator.transform.position, transform.position) < MinimumDistanceToStartFollow) {
                GetComponent<CreatureAnimationClientObject>().Stand(null);
                IsPetMoving = false;
            }
        }
    }

    /// <summary>
    /// Same step formula as the wandering characters, at speed 3.5: a unit x offset at a deltaTime
    /// of 0.02 moves 0.07. Facing changes only when x is not zero.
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
