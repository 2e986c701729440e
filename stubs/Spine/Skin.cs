// Stand-in for spine-csharp's Spine.Skin (attachments by slot index and name).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly List<(int SlotIndex, string Name, Attachment Attachment)> attachments = new List<(int, string, Attachment)>();

        public Skin(string name)
        {
        }

        public void AddAttachment(int slotIndex, string name, Attachment attachment)
        {
            // A repeated slot and name is appended and GetAttachment returns the first;
            // spine-csharp replaces it.
            attachments.Add((slotIndex, name, attachment));
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            return attachments.Find(entry => entry.SlotIndex == slotIndex && entry.Name == name).Attachment;
        }

        public void FindAttachmentsForSlot(int slotIndex, List<Attachment> attachments)
        {
            foreach (var entry in this.attachments)
            {
                if (entry.SlotIndex == slotIndex)
                {
                    attachments.Add(entry.Attachment);
                }
            }
        }
    }
}
