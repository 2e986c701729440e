// Stand-in for spine-csharp's Spine.Skin (attachments by slot index and name).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly List<KeyValuePair<int, Attachment>> attachments = new List<KeyValuePair<int, Attachment>>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void AddAttachment(int slotIndex, Attachment attachment)
        {
            attachments.Add(new KeyValuePair<int, Attachment>(slotIndex, attachment));
        }

        public void FindAttachmentsForSlot(int slotIndex, List<Attachment> attachments)
        {
            foreach (KeyValuePair<int, Attachment> entry in this.attachments)
            {
                if (entry.Key == slotIndex)
                {
                    attachments.Add(entry.Value);
                }
            }
        }
    }
}
