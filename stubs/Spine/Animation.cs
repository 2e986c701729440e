// Stand-in for spine-csharp's Spine.Animation (a named animation with its length; poses are not computed).
namespace Spine
{
    public class Animation
    {
        public string name;
        public float Duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            Duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Poses nothing, while Spine applies the animation's timelines.
        /// </summary>
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction)
        {
        }
    }
}
