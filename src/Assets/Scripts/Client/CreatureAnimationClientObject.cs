/*
 * Drives a creature's Spine animations on track 0. Other code calls Run, Walk, Stand, Attack,
 * Death and the rest, and each sets the clip and SkeletonAnimation.timeScale. Update keeps the run
 * clip's speed tied to the Creature's current movement speed. Completion events feed back in:
 * rollover and skill clips return to standing, and the death pose is frozen and the skeleton
 * component disabled when the creature is still Dead. The Is* queries inspect only the clip
 * currently on track 0.
 */
using JetBrains.Annotations;
using AlsaRa.Server;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreatureAnimationClientObject : MonoBehaviour
{
    public SkeletonAnimation SkeletonAnimationRef;

    public float MinIdleSpeed = 1f;
    public float MaxIdleSpeed = 1f;
    public float WalkSpeed = 1f;
    /// <summary>
    /// Run playback speed is movement speed divided by this; a speed of 6 with the default 3 plays
    /// the run clip at 2x.
    /// </summary>
    public float RunAnimationToMovementSpeedDivider = 3;

    // Use this for initialization
    void Start()
    {
        if (SkeletonAnimationRef != null)
        {
            // Subscribed only when SkeletonAnimationRef is set at Start; a reference assigned
            // later gets no completion handling.
            SkeletonAnimationRef.state.Complete += OnAnimationCompleted;
            SkeletonAnimationRef.state.End += (trackEntry) =>
            {
                OnAnimationEnded(trackEntry);
            };
        }
    }

    private void Update()
    {
        var creature = GetComponent<Creature>();
        if (creature != null && IsRunning())
        {
            // Reapplied every frame so the run clip keeps pace as the creature's speed changes
            // while running.
            SkeletonAnimationRef.timeScale = creature.FinalMovementSpeedNow / RunAnimationToMovementSpeedDivider;
        }
    }

    public bool IsRunning()
    {
        if (SkeletonAnimationRef == null)
        {
            return false;
        }

        if (SkeletonAnimationRef.state == null)
        {
            return false;
        }

        // Each step guards the next dereference, so a missing reference, state, track entry or
        // clip all read as not running.
        if (SkeletonAnimationRef.state.GetCurrent(0) == null)
        {
            return false;
        }

        if (SkeletonAnimationRef.state.GetCurrent(0).Animation == null)
        {
            return false;
        }

        if (SkeletonAnimationRef.state.GetCurrent(0).Animation.name == "run")
        {
            return true;
        }
        return false;
    }

    public void Run(float movementSpeed = 1)
    {
        if (SkeletonAnimationRef != null)
        {
            SkeletonAnimationRef.state.SetAnimation(0, "run", true);
            SkeletonAnimationRef.timeScale = movementSpeed / RunAnimationToMovementSpeedDivider;
        }
    }

    public bool IsWalking()
    {
        if (SkeletonAnimationRef == null || SkeletonAnimationRef.state == null || SkeletonAnimationRef.state.GetCurrent(0) == null || SkeletonAnimationRef.state.GetCurrent(0).Animation == null)
        {
            return false;
        }

        if (SkeletonAnimationRef.state.GetCurrent(0).Animation.name == "walk" || SkeletonAnimationRef.state.GetCurrent(0).Animation.name == "aggressive_walk")
        {
            return true;
        }

        return false;
    }

    public bool IsPlayingAnimation(string animName)
    {
        if (SkeletonAnimationRef == null || SkeletonAnimationRef.state == null || SkeletonAnimationRef.state.GetCurrent(0) == null || SkeletonAnimationRef.state.GetCurrent(0).Animation == null)
        {
            return false;
        }

        if (SkeletonAnimationRef.state.GetCurrent(0).Animation.name == animName)
        {
            return true;
        }

        return false;
    }

    public void Walk(bool isAggresive = false)
    {
        if (SkeletonAnimationRef != null)
        {
            SkeletonAnimationRef.state.SetAnimation(0, isAggresive == true ? "aggressive_walk" : "walk", true);
            SkeletonAnimationRef.timeScale = WalkSpeed;
        }
    }

    public void Stand(string specificStandAnimation = null)
    {
        // A null or empty name falls back to the stand clip, looping at a speed picked at random
        // between MinIdleSpeed and MaxIdleSpeed.
        PlayAnimation(string.IsNullOrEmpty(specificStandAnimation) == true ? "stand" : specificStandAnimation, true, UnityEngine.Random.Range(MinIdleSpeed, MaxIdleSpeed));
    }

    [ContextMenu("Hurt")]
    public bool Stun(float animSpeed = 1)
    {
        // Returns false when the skeleton has no stun clip, letting callers choose another
        // animation.
        if (SkeletonAnimationRef != null && SkeletonAnimationRef.state.Data.SkeletonData.FindAnimation("stun") != null)
        {
            SkeletonAnimationRef.state.SetAnimation(0, "stun", true);
            SkeletonAnimationRef.timeScale = animSpeed;
            return true;
        }

        return false;
    }

    [ContextMenu("Hurt")]
    public void Hurt(string randomHurt, float animSpeed = 1)
    {
        // A clip name missing from the skeleton data is ignored and the current animation
        // continues.
        if (SkeletonAnimationRef != null && SkeletonAnimationRef.state.Data.SkeletonData.FindAnimation(randomHurt) != null)
        {
            SkeletonAnimationRef.state.SetAnimation(0, randomHurt, false);
            SkeletonAnimationRef.timeScale = animSpeed;
        }
    }

    [ContextMenu("Death")]
    public void Death(float animSpeed = 1)
    {
        if (SkeletonAnimationRef != null)
        {
            // death2 wins when both exist; with neither, the current animation keeps playing.
            if (SkeletonAnimationRef.state.Data.SkeletonData.FindAnimation("death2") != null)
            {
                // no need to loop death animation
                PlayAnimation("death2", false, animSpeed);
            }
            else if (SkeletonAnimationRef.state.Data.SkeletonData.FindAnimation("death") != null)
            {
                // no need to loop death animation
                PlayAnimation("death", false, animSpeed);
            }
        }
    }

    public void Attack(float animationSpeed, string specificAnimation)
    {
        if (SkeletonAnimationRef != null)
        {
            // The speed is set first, then the clip plays once without looping.
            SkeletonAnimationRef.timeScale = animationSpeed;
            SkeletonAnimationRef.state.SetAnimation(0, specificAnimation, false);
        }
    }

    public void Block(float animationSpeed = 1)
    {
        PlayAnimation("block_attack", true, animationSpeed);
    }

    public void CastSpell()
    {
        PlayAnimation("skill", false, 1f);
    }

    public void Victory()
    {
        PlayAnimation("victory", false, 1f);
    }

    void OnAnimationEnded(Spine.TrackEntry trackEntry)
    {
    }

    void OnAnimationCompleted(Spine.TrackEntry trackEntry)
    {
        // If the Creature's State is no longer Dead when a death clip completes, the pose is not
        // frozen.
        if (trackEntry.Animation.name == "death" || trackEntry.Animation.name == "death2")
        {
            if (GetComponent<Creature>().State == StateId.Dead)
            {
                FreezeToFrame(trackEntry.Animation.name);
            }
        }
        else if (trackEntry.Animation.name == "rollover")
        {
            Stand();
        } else if (trackEntry.Animation.name == "skill")
        {
            Stand();
        }
    }

    /// <summary>
    /// Stops playback with timeScale 0 and applies the clip at time 1 with full alpha to pose the
    /// skeleton. It then recomputes the world transform so the frozen pose shows even though the
    /// component no longer advances.
    /// </summary>
    private void FreezeToFrame(string animName)
    {
        Spine.Animation freezeAnimation = SkeletonAnimationRef.Skeleton.Data.FindAnimation(animName);
        SkeletonAnimationRef.timeScale = 0;
        freezeAnimation.Apply(SkeletonAnimationRef.Skeleton, 0, 1, false, null, 1, Spine.MixPose.Current, Spine.MixDirection.Out);
        SkeletonAnimationRef.Skeleton.Update(Time.deltaTime);
        SkeletonAnimationRef.Skeleton.UpdateWorldTransform();
        StartCoroutine(DisableSkeletonAfterFrames());
    }

    /// <summary>
    /// Waits one frame and then 0.2 seconds before disabling SkeletonAnimation, after which it
    /// stops updating.
    /// </summary>
    IEnumerator DisableSkeletonAfterFrames()
    {
        yield return null;
        yield return new WaitForSeconds(0.2f);

        SkeletonAnimationRef.enabled = false;
    }


    public void PlayAnimation(string animName, bool loop = true, float speed = 1)
    {
        if (SkeletonAnimationRef != null)
        {
            SkeletonAnimationRef.timeScale = speed;
            SkeletonAnimationRef.state.SetAnimation(0, animName, loop);
        }
    }

    /// <summary>
    /// Plays walk on track 0 and layers block_attack on track 1. Starting track 1 empty makes
    /// block_attack fade in over 1.5 seconds, and the queued empty animation fades it out over 2.5
    /// seconds after a 3 second delay.
    /// </summary>
    public void TestMixAnimation()
    {
        SkeletonAnimationRef.state.SetAnimation(0, "walk", true);
        SkeletonAnimationRef.state.SetEmptyAnimation(1, 0);
        Spine.TrackEntry trackEntry = SkeletonAnimationRef.state.AddAnimation(1, "block_attack", true, 0f);
        trackEntry.mixDuration = 1.5f;
        SkeletonAnimationRef.state.AddEmptyAnimation(1, 2.5f, 3f);
    }

    public bool HasAnimation(string animName)
    {
        // Looks the name up in the skeleton data rather than the current track, so it reports any
        // clip the skeleton has, playing or not.
        Spine.Animation freezeAnimation = SkeletonAnimationRef.Skeleton.Data.FindAnimation(animName);
        if (freezeAnimation == null)
        {
            return false;
        }
        return true;
    }
}
