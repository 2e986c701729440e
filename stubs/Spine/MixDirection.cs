// Stand-in for spine-csharp 3.6/3.7's Spine.MixDirection.
namespace Spine
{
    public enum MixDirection
    {
        Out
    }
}
