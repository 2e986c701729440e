// Stand-in for spine-csharp's Spine.Skeleton (the slots of one skeleton instance; no bones are posed).
namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (SlotData slotData in data.Slots.Items)
            {
                Slots.Add(new Slot(slotData));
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

        public void UpdateWorldTransform()
        {
        }
    }
}
