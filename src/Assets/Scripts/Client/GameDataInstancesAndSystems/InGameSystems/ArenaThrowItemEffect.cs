/*
 * Launches a thrown ground item through a Rigidbody2D. Play marks the effect as playing, stops
 * this item colliding with the other thrown items under ZoneManager's GroundItemsRoot, then pushes
 * RootObjectParent with Force mirrored for a left facing and randomly scaled, and randomizes its
 * angular drag. Stop only clears the playing flag.
 */
using UnityEngine;

public class ArenaThrowItemEffect : MonoBehaviour
{
    public CreatureForwardDirectionId ForwardDirection = CreatureForwardDirectionId.Right;

    private bool IsPlaying;
    private float TimeStarted;
    public Vector2 Force;
    public float DefaultAngular;
    public GameObject RootObjectParent;

    /// <summary>
    /// Read by the other items' Play, which stop their own colliders from hitting it.
    /// </summary>
    public GameObject FloorCollider;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    public virtual void Play()
    {
        IsPlaying = true;
        TimeStarted = Time.time;

        IgnoreCollisionsWithAllOtherDecapitationColliders();

        var finalForce = (Vector3) Force;
        if (ForwardDirection == CreatureForwardDirectionId.Left)
        {
            finalForce.x *= -1;
        }

        // Example: Force (100, 50) facing left gives x -100, then x between -180 and -80 and y
        // between 50 and 70.
        finalForce.x *= Random.Range(0.8f, 1.8f);
        finalForce.y *= Random.Range(1.0f, 1.4f);

        RootObjectParent.GetComponent<Rigidbody2D>().angularDrag = DefaultAngular * Random.Range(0.7f, 1.2f);
        RootObjectParent.GetComponent<Rigidbody2D>().AddForce(finalForce);
    }

    /// <summary>
    /// Only runs when VisualEffectsManagement exists; every item needs its collider on its first
    /// child, and the other items also need a FloorCollider with a Collider2D.
    /// </summary>
    private void IgnoreCollisionsWithAllOtherDecapitationColliders()
    {
        if (VisualEffectsManagement.Instance != null)
        {
            for (int i = 0; i < SingletonMonoBehaviour<ZoneManager>.Instance.GroundItemsRoot.transform.childCount; i++)
            {
                ArenaThrowItemEffect itemEffect =
                    SingletonMonoBehaviour<ZoneManager>.Instance.GroundItemsRoot.transform.GetChild(i).GetComponent<ArenaThrowItemEffect>();

                if (itemEffect == null)
                {
                    continue;
                }

                if (itemEffect == this)
                {
                    continue;
                }

                Physics2D.IgnoreCollision(transform.GetChild(0).GetComponent<Collider2D>(), itemEffect.FloorCollider.GetComponent<Collider2D>());
                Physics2D.IgnoreCollision(transform.GetChild(0).GetComponent<Collider2D>(), itemEffect.transform.GetChild(0).GetComponent<Collider2D>());
            }
        }
    }

    public virtual void Stop()
    {
        IsPlaying = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
