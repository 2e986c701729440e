// Stand-in for spine-unity 3.6/3.7's Spine.Unity.AtlasAsset: its Atlas starts empty and is filled by the host.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class AtlasAsset : ScriptableObject
    {
        [NonSerialized] private Atlas atlas;

        public Atlas GetAtlas()
        {
            if (atlas == null)
            {
                atlas = new Atlas();
            }
            return atlas;
        }
    }
}
