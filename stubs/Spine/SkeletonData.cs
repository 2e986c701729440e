// Stand-in for spine-csharp's Spine.SkeletonData (slots, skins and animations of a skeleton; filled by the host).
namespace Spine
{
    public class SkeletonData
    {
        public ExposedList<SlotData> Slots = new ExposedList<SlotData>();
        public ExposedList<Skin> Skins = new ExposedList<Skin>();
        public ExposedList<Animation> Animations = new ExposedList<Animation>();

        public Animation FindAnimation(string animationName)
        {
            foreach (Animation animation in Animations.Items)
            {
                if (animation.name == animationName)
                {
                    return animation;
                }
            }
            return null;
        }
    }
}
