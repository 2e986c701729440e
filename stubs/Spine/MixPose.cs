// Stand-in for spine-csharp 3.6/3.7's Spine.MixPose.
namespace Spine
{
    public enum MixPose
    {
        Current
    }
}
