// Stand-in for spine-csharp's Spine.AnimationState: current animation and queue per track, Complete at the end of a play-through, End when replaced.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; private set; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetCurrent(trackIndex, new TrackEntry(trackIndex, FindAnimation(animationName), loop));
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            TrackEntry entry = new TrackEntry(trackIndex, EmptyAnimation, false);
            // mixDuration is stored but nothing here blends with it; spine-csharp uses it to mix
            // out of the previous animation.
            entry.mixDuration = mixDuration;
            return SetCurrent(trackIndex, entry);
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return Enqueue(new TrackEntry(trackIndex, FindAnimation(animationName), loop), delay);
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            TrackEntry entry = new TrackEntry(trackIndex, EmptyAnimation, false);
            entry.mixDuration = mixDuration;
            return Enqueue(entry, delay);
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                {
                    continue;
                }
                float lastTime = entry.TrackTime;
                entry.TrackTime += delta;
                if (IsComplete(entry, lastTime))
                {
                    Complete?.Invoke(entry);
                }
                while (tracks[i] == entry && entry.Next != null && entry.TrackTime >= entry.Next.Delay)
                {
                    TrackEntry next = entry.Next;
                    next.TrackTime = entry.TrackTime - next.Delay;
                    SetCurrent(i, next);
                    entry = next;
                }
            }
        }

        private static bool IsComplete(TrackEntry entry, float lastTime)
        {
            float duration = entry.Animation.Duration;
            if (entry.Loop)
            {
                return duration > 0f && (int)(entry.TrackTime / duration) > (int)(lastTime / duration);
            }
            if (entry.Completed || entry.TrackTime < duration)
            {
                return false;
            }
            entry.Completed = true;
            return true;
        }

        private Animation FindAnimation(string animationName)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return animation;
        }

        private TrackEntry SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry previous = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (previous != null)
            {
                // End fires as soon as an entry is replaced; spine-csharp first fires Interrupt
                // and fires End only after any mix out of it finishes.
                End?.Invoke(previous);
            }
            return entry;
        }

        private TrackEntry Enqueue(TrackEntry entry, float delay)
        {
            TrackEntry last = GetCurrent(entry.TrackIndex);
            if (last == null)
            {
                return SetCurrent(entry.TrackIndex, entry);
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            if (delay <= 0f)
            {
                float duration = last.Animation.Duration;
                // spine-csharp also subtracts the mix time from AnimationStateData here, so its
                // queued entry starts that much earlier.
                delay += last.Loop && duration > 0f ? duration * ((int)(last.TrackTime / duration) + 1) : duration;
            }
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }
    }
}
