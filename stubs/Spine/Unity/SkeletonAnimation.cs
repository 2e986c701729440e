// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation: each frame advances its AnimationState by deltaTime * timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        public AnimationState state
        {
            get
            {
                RuntimeData data = Runtime;
                if (data.State == null && data.Skeleton != null)
                {
                    data.State = new AnimationState(new AnimationStateData(data.Skeleton.Data));
                }
                return data.State;
            }
        }

        private void Update()
        {
            AnimationState animationState = state;
            if (animationState == null)
            {
                return;
            }
            float delta = Time.deltaTime * timeScale;
            Skeleton.Update(delta);
            // Unlike spine-unity, the state is never applied to the skeleton here.
            animationState.Update(delta);
        }
    }
}
