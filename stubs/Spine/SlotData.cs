// Stand-in for spine-csharp's Spine.SlotData (index and name of a slot).
namespace Spine
{
    public class SlotData
    {
        public SlotData(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; private set; }
        public string Name { get; private set; }
    }
}
