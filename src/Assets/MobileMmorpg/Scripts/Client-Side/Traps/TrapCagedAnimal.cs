/*
 * Keeps a caged animal hidden until an enemy walks in. In Awake it spawns the AnimalCaged template
 * at SpawnPosition with FactionRef, turns it to face ForwardDirectionForAnimal, and makes it
 * invisible. The first creature to enter the trigger that is an enemy of FactionRef and is not
 * invulnerable, dodging, falling or dead releases it. Release makes the animal visible, sets the
 * door's local y to DoorUVEnd, marks the trap as triggered, and hands the animal to GameAIManager
 * with ExitPosition as its target. After that the trap ignores all later entries.
 */
using UnityEngine;

public class TrapCagedAnimal : MonoBehaviour
{
    public GladiatorTemplateData AnimalCaged;
    public GameObject SpawnPosition;
    public GameObject ExitPosition;
    public GameObject Door;
    public float DoorUVStart;
    public float DoorUVEnd;
    public CreatureForwardDirectionId ForwardDirectionForAnimal;

    public FactionData FactionRef;

    GameObject SpawnedAnimal;

    /// <summary>
    /// Set on release. Once true, every later trigger entry returns at once, so the trap fires only
    /// once.
    /// </summary>
    bool Triggered;

    /// <summary>
    /// Spawning happens in Awake, so AnimalCaged, SpawnPosition and FactionRef must be assigned in
    /// the Inspector before the scene loads.
    /// </summary>
    private void Awake()
    {
        SpawnedAnimal = AlsaRa.Server.Triggers.SpawnGladiatorTrigger.Spawn(AnimalCaged, SpawnPosition.transform.position, AnimalCaged.Tactics, FactionRef);

        SpawnedAnimal.GetComponent<AlsaRa.Server.Creature>().FaceDirection(ForwardDirectionForAnimal);

        SpawnedAnimal.GetComponent<AlsaRa.Server.Creature>().AddModifiedState(ModifiedStateId.Invisible);

    }

    private void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("OnCollisionEnter:" + collision.collider.name);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (Triggered == true)
            return;

        Debug.Log("OnTriggerEnter:" + other.name);

        var creatureServer = other.GetComponentInParent<AlsaRa.Server.Creature>();

        // A creature that fails any check, such as an ally of FactionRef, does not set Triggered,
        // so the trap stays armed for the next creature.
        if (creatureServer != null && creatureServer.IsInModifiedState(ModifiedStateId.Invulnerable) == false &&
             creatureServer.IsInModifiedState(ModifiedStateId.RollDodge) == false &&
             creatureServer.State != StateId.FlyFall &&
             creatureServer.State != StateId.Dead &&  
             creatureServer.State != StateId.Dead &&
              creatureServer.State != StateId.FlyFall && SingletonMonoBehaviour<GameDataManager>.Instance.PrefabDatabaseRef.FactionsData.AreEnemies(creatureServer.CreatureDataRef.FactionReference, FactionRef))
        {
            SpawnedAnimal.GetComponent<AlsaRa.Server.Creature>().RemoveModifiedState(ModifiedStateId.Invisible);
            //Animal Released!!

            Debug.Log("animal released");

            // The door is moved by changing only its local y position. The x and z positions are
            // kept.
            Vector3 start = Door.transform.localPosition;
            start.y = DoorUVEnd;
            Door.transform.localPosition = start;

            Triggered = true;

            SingletonMonoBehaviour<GameAIManager>.Instance.OnGladiator_Spawned(SpawnedAnimal, ExitPosition.transform.position);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
