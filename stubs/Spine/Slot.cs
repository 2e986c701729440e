// Stand-in for spine-csharp's Spine.Slot (a slot of a skeleton and the attachment it shows).
namespace Spine
{
    public class Slot
    {
        public Slot(SlotData data)
        {
            Data = data;
        }

        public SlotData Data { get; private set; }
        public Attachment Attachment { get; set; }
    }
}
