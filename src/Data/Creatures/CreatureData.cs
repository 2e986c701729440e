/*
 * Per-creature data: named animation timings, vocal clips, faction, hitboxes and flags. The
 * animation lookups match names exactly and fall back to a fresh entry that has only the name set,
 * so callers always get an object back.
 */
using UnityEngine;

namespace AlsaRa.Server
{
  [System.Serializable]
  public class CreatureData : WorldObjectData
  {
    [System.Serializable]
    public class AnimationData
    {
      public string Name;
      public float LengthInSeconds;
      public float TriggerPointPercent;
    }

    public AnimationData[] Animations = new AnimationData[0];

    public AttackAudioTypeSoundId AttackAudioTypeSound;
    public AudioClip[] AttackVocals;
    public AudioClip[] DeathVocals;
    public AudioClip[] HurtVocals;

    public bool CanBeDecapitated;
    public bool IsAnimal;

    public FactionData FactionReference;

    public BoxCollider2D HitboxForHorizontalAndHeight;
    public BoxCollider2D HitboxForVertical;

    public float HurtAnimationScaling = 1;

    public AnimationData GetAnimationData (string animationName)
    {
      for (int i = 0; i < Animations.Length; i++)
      {
        if (Animations[i].Name == animationName)
        {
          return Animations[i];
        }
      }
      // An unknown name yields a new entry with zero length and zero trigger point rather than
      // null; this entry is not added to Animations.
      return new AnimationData { Name = animationName };
    }

    public AnimationData GetRandomAttackAnimation (string[] attackAnimations)
    {
      // Needs a non-empty array: the int Random.Range excludes its upper bound, so the index runs
      // from 0 to Length - 1.
      return GetAnimationData (attackAnimations[Random.Range (0, attackAnimations.Length)]);
    }

    public AnimationData GetRandomHurt ()
    {
      var hurts = new System.Collections.Generic.List<AnimationData> ();
      for (int i = 0; i < Animations.Length; i++)
      {
        // Any name starting with "hurt" counts, such as "hurt", "hurt2" or "hurtBack"; the match
        // is case-sensitive.
        if (Animations[i].Name.StartsWith ("hurt"))
        {
          hurts.Add (Animations[i]);
        }
      }
      if (hurts.Count == 0)
      {
        return GetAnimationData ("hurt");
      }
      return hurts[Random.Range (0, hurts.Count)];
    }
  }
}
