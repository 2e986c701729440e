// Stand-in for spine-unity's Spine.Unity.SkeletonRenderer (skeleton from its data asset; the game's own LastKnown* mesh lists; nothing drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public List<Vector3> LastKnownVertices = new List<Vector3>();
        public List<Vector2> LastKnownUVs = new List<Vector2>();
        public List<int> LastKnownTriangles = new List<int>();

        [NonSerialized] protected Skeleton skeleton;
        [NonSerialized] private SkeletonRenderer initializedFor;
        [NonSerialized] private Dictionary<Material, Material> customMaterialOverride;

        public Skeleton Skeleton
        {
            get
            {
                Initialize();
                return skeleton;
            }
        }

        public Dictionary<Material, Material> CustomMaterialOverride
        {
            get
            {
                Initialize();
                return customMaterialOverride;
            }
        }

        protected virtual void Initialize()
        {
            if (initializedFor != this)
            {
                initializedFor = this;
                skeleton = null;
                customMaterialOverride = new Dictionary<Material, Material>();
            }
            if (skeleton == null && skeletonDataAsset != null)
            {
                skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            }
        }
    }
}
