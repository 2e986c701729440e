// Stand-in for spine-csharp's Spine.MeshAttachment (a textured mesh in a slot; uvs are its vertices' u, v pairs).
namespace Spine
{
    public class MeshAttachment : Attachment
    {
        public float[] uvs = new float[0];

        public MeshAttachment(string name) : base(name)
        {
        }
    }
}
