// Stand-in for spine-csharp's Spine.Atlas (the regions of a texture atlas; filled by the host).
using System.Collections.Generic;

namespace Spine
{
    public class Atlas
    {
        public List<AtlasRegion> Regions = new List<AtlasRegion>();

        public AtlasRegion FindRegion(string name)
        {
            return Regions.Find(region => region.name == name);
        }
    }
}
