// Stand-in for spine-csharp's Spine.RegionAttachment (an atlas region placed in a slot; uvs are its 4 corners).
namespace Spine
{
    public class RegionAttachment : Attachment
    {
        public float[] uvs = new float[8];

        public RegionAttachment(string name) : base(name)
        {
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }

        public void UpdateOffset()
        {
        }
    }
}
