// Stand-in for spine-csharp's Spine.AnimationStateData (the skeleton data an AnimationState plays from).
namespace Spine
{
    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; private set; }
    }
}
