// Stand-in for spine-csharp's Spine.PointAttachment (a point in a slot; no texture).
namespace Spine
{
    public class PointAttachment : Attachment
    {
        public PointAttachment(string name) : base(name)
        {
        }
    }
}
