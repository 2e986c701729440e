// Stand-in for spine-csharp's Spine.SlotData (the name of a slot).
namespace Spine
{
    public class SlotData
    {
        public string Name { get; }
    }
}
