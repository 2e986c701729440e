// Stand-in for spine-csharp's Spine.Skeleton (the slots of one skeleton instance in the setup pose; no bones are posed).
namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            // The setup pose: each slot shows its attachment from the default (first) skin.
            for (int i = 0; i < data.Slots.Items.Length; i++)
            {
                SlotData slotData = data.Slots.Items[i];
                Slot slot = new Slot(slotData);
                if (slotData.AttachmentName != null)
                {
                    slot.Attachment = data.Skins.Items[0].GetAttachment(i, slotData.AttachmentName);
                }
                Slots.Add(slot);
            }
        }

        public SkeletonData Data { get; private set; }
        public ExposedList<Slot> Slots { get; } = new ExposedList<Slot>();

        public Slot FindSlot(string slotName)
        {
            foreach (Slot slot in Slots.Items)
            {
                if (slot.Data.Name == slotName)
                {
                    return slot;
                }
            }
            return null;
        }

        public void Update(float delta)
        {
        }

        /// <summary>
        /// Empty here, while Spine computes each bone's world transform.
        /// </summary>
        public void UpdateWorldTransform()
        {
        }
    }
}
