/*
 * Health bar placed under a creature. Each frame it follows the owner's HealthbarPositionRef,
 * reads health and max health from the parent Creature, scales the inner bar to their ratio and
 * triggers the owner's hit flash whenever health drops. Show and Hide toggle the root bar object.
 */
using JetBrains.Annotations;
using AlsaRa.Server;
using UnityEngine;

public class HealthbarClientObject : MonoBehaviour
{
    protected CreatureClientObject CachedCreatureClientOwner
    {
        get
        {
            if (_cachedCreatureClientOwner == null)
            {
                _cachedCreatureClientOwner = GetComponentInParent<CreatureClientObject>();
            }
            return _cachedCreatureClientOwner;
        }
    }
    private CreatureClientObject _cachedCreatureClientOwner;

    public GameObject RootHealthBar;
    public GameObject Inner;


    float FullScaleWidth;
    /// <summary>
    /// Null until the first Update, so the first reading never triggers a hit flash.
    /// </summary>
    float? LastHealthSet;

    // Use this for initialization
    void Start()
    {
        FullScaleWidth = Inner.transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {
        var innerTransform = Inner.transform;

        transform.position = CachedCreatureClientOwner.HealthbarPositionRef.transform.position;

        Creature creature = GetComponentInParent<Creature>();
        float maxHealth = creature.Attributes.MaxHealth;
        float health = creature.Attributes.Health;

        if (LastHealthSet != null && health < LastHealthSet)
        {
            CachedCreatureClientOwner.PlayReceiveHitColorAnimation();
        }
        LastHealthSet = health;

        if (maxHealth != 0)
        {
            // Example: FullScaleWidth 1 with health 30 of 100 gives scale 0.3 and x -(1 - 0.3) / 2
            // = -0.35, moving the bar left by half its lost width. A max health of zero skips the
            // resize.
            float ratio = health / maxHealth;
            ratio = Mathf.Clamp(ratio, 0, 1);
            innerTransform.localScale = new Vector3(FullScaleWidth * ratio, innerTransform.localScale.y, 1);
            innerTransform.localPosition = new Vector3(-(FullScaleWidth - innerTransform.localScale.x) / 2, innerTransform.localPosition.y, -0.01f);
        }
    }

    public void Show()
    {
        RootHealthBar.SetActive(true);
    }

    public void Hide()
    {
        RootHealthBar.SetActive(false);
    }
}
