// Stand-in for spine-csharp's Spine.Event (an event fired by an animation; none are fired here).
namespace Spine
{
    public class Event
    {
    }
}
