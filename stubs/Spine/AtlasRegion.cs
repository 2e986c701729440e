// Stand-in for spine-csharp's Spine.AtlasRegion (a named region of an atlas).
namespace Spine
{
    public class AtlasRegion
    {
        public string name;
    }
}
