/*
 * Base class for pooled visual effects. Subclasses implement Play. By default, Stop hands the
 * GameObject back to VisualEffectsManagement for recycling. BindToObject makes the effect follow
 * another object's position each frame.
 */
using UnityEngine;

public abstract class IVisualEffect : MonoBehaviour
{
    public string PrefabName;
    public string PrefabPath;

    public GameObject BindTo;

    /// <summary>
    /// An index the effect manager assigns to this effect. It is stored here and is not read
    /// anywhere in this class.
    /// </summary>
    public int VisualEffectManagerEffectIndex { get; set; }

    public abstract void Play();

    public virtual void ManualAfterPlay()
    {
    }

    public virtual void Stop()
    {
        VisualEffectsManagement.Instance.Recycle(gameObject);
    }

    public virtual void FadeAndStop()
    {

    }

    public virtual void BindToObject(GameObject o)
    {
        BindTo = o;
    }

    /// <summary>
    /// Runs in LateUpdate, after every Update, so it copies the target's position after that
    /// frame's movement. Only position is copied, not rotation or scale.
    /// </summary>
    void LateUpdate()
    {
        // assigns position to object when it moves
        if (BindTo != null)
        {
            transform.position = BindTo.transform.position;
        }

    }
}
