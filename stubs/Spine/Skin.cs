// Stand-in for spine-csharp's Spine.Skin (attachments by slot index).
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        private readonly List<KeyValuePair<int, Attachment>> attachments = new List<KeyValuePair<int, Attachment>>();

        public Skin(string name)
        {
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
