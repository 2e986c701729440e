// Stand-in for spine-unity's Spine.Unity.SkeletonAnimation: each frame advances its AnimationState by deltaTime * timeScale.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        [NonSerialized] private SkeletonAnimation stateFor;
        [NonSerialized] private AnimationState animationState;

        public AnimationState state
        {
            get
            {
                Initialize();
                return animationState;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            if (stateFor != this)
            {
                stateFor = this;
                animationState = null;
            }
            if (animationState == null && skeleton != null)
            {
                animationState = new AnimationState(new AnimationStateData(skeleton.Data));
            }
        }

        private void Update()
        {
            Initialize();
            if (animationState == null)
            {
                return;
            }
            float delta = Time.deltaTime * timeScale;
            skeleton.Update(delta);
            animationState.Update(delta);
        }
    }
}
