// Stand-in for spine-unity's Spine.Unity.SkeletonRenderer (skeleton from its data asset; the game's own LastKnown* mesh lists; nothing drawn).
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        protected class RuntimeData
        {
            public Skeleton Skeleton;
            public AnimationState State;
            public readonly Dictionary<Material, Material> CustomMaterialOverride = new Dictionary<Material, Material>();
        }

        private static readonly ConditionalWeakTable<SkeletonRenderer, RuntimeData> runtimes = new ConditionalWeakTable<SkeletonRenderer, RuntimeData>();

        public SkeletonDataAsset skeletonDataAsset;
        public List<Vector3> LastKnownVertices = new List<Vector3>();
        public List<Vector2> LastKnownUVs = new List<Vector2>();
        public List<int> LastKnownTriangles = new List<int>();

        public Skeleton Skeleton
        {
            get { return Runtime.Skeleton; }
        }

        public Dictionary<Material, Material> CustomMaterialOverride
        {
            get { return Runtime.CustomMaterialOverride; }
        }

        protected RuntimeData Runtime
        {
            get
            {
                RuntimeData data = runtimes.GetValue(this, key => new RuntimeData());
                // Unlike spine-unity, whose Awake builds the skeleton through Initialize, this
                // stub builds it on first access, and never poses or draws it.
                if (data.Skeleton == null && skeletonDataAsset != null)
                {
                    data.Skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
                }
                return data;
            }
        }
    }
}
