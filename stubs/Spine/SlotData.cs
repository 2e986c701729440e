// Stand-in for spine-csharp's Spine.SlotData (a slot's name and the attachment it shows in the setup pose).
namespace Spine
{
    public class SlotData
    {
        public SlotData(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string AttachmentName { get; set; }
    }
}
