// Stand-in for Thinksquirrel CShake's Thinksquirrel.CShake.CameraShake: each shake is a sine period of 2*PI/speed s, amplitude distance*(1-decay)^n, moving and turning this transform.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        private class ActiveShake
        {
            public int NumberOfShakes;
            public Vector3 ShakeAmount;
            public Vector3 RotationAmount;
            public float Distance;
            public float Speed;
            public float Decay;
            public bool MultiplyByTimeScale;
            public Action Callback;
            public float Elapsed;
        }

        public int shakeType;

        private readonly List<ActiveShake> shakes = new List<ActiveShake>();
        private Vector3 restPosition;
        private Quaternion restRotation;

        public void Shake(int shakeType, int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float uiShakeModifier, bool multiplyByTimeScale, Action callback)
        {
            if (shakes.Count == 0)
            {
                restPosition = transform.localPosition;
                restRotation = transform.localRotation;
            }
            shakes.Add(new ActiveShake { NumberOfShakes = numberOfShakes, ShakeAmount = shakeAmount, RotationAmount = rotationAmount, Distance = distance, Speed = speed, Decay = decay, MultiplyByTimeScale = multiplyByTimeScale, Callback = callback });
        }

        private void Update()
        {
            if (shakes.Count == 0)
            {
                return;
            }
            Vector3 offset = Vector3.zero;
            Vector3 euler = Vector3.zero;
            List<ActiveShake> finished = new List<ActiveShake>();
            foreach (ActiveShake shake in shakes)
            {
                shake.Elapsed += shake.MultiplyByTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
                float phase = shake.Elapsed * shake.Speed;
                int index = (int)(phase / (2f * Mathf.PI));
                if (index >= shake.NumberOfShakes)
                {
                    finished.Add(shake);
                    continue;
                }
                float wave = shake.Distance * (float)Math.Pow(1f - shake.Decay, index) * Mathf.Sin(phase);
                offset += shake.ShakeAmount * wave;
                euler += shake.RotationAmount * wave;
            }
            foreach (ActiveShake shake in finished)
            {
                shakes.Remove(shake);
            }
            transform.localPosition = restPosition + offset;
            transform.localRotation = restRotation * Quaternion.Euler(euler);
            foreach (ActiveShake shake in finished)
            {
                if (shake.Callback != null)
                {
                    shake.Callback();
                }
            }
        }
    }
}
