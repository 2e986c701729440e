// Stand-in for spine-csharp's Spine.TrackEntry (an animation playing, or queued, on a track).
namespace Spine
{
    public class TrackEntry
    {
        public float mixDuration;

        internal readonly int TrackIndex;
        internal readonly bool Loop;
        internal float TrackTime;
        internal float Delay;
        internal bool Completed;
        internal TrackEntry Next;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; private set; }
    }
}
