/*
 * Play passes this effect's shake settings to the world camera manager's ShakeEffect component and
 * recycles this object straight away, so nothing here runs after the call.
 */
using UnityEngine;

public class ShakeEffectClientObject : IVisualEffect
{
    public int numberOfShakes = 5;

    public float distance = 0.25f;

    public float speed = 50;

    public float decay = 0.2f;

    public float uiShakeModifier = 1f;

    public Vector3 ShakePositionAmount = new Vector3(1, 1, 0);

    public Vector3 EulerRotation = new Vector3(0, 0, 1);

    void Update()
    {
    }

    [ContextMenu("Play")]
    public override void Play()
    {
        bool controlDestruction = true;

        var effect = SingletonMonoBehaviour<WorldCameraManager>.Instance.ShakeEffect;


        effect.Shake(effect.shakeType, numberOfShakes, ShakePositionAmount, EulerRotation, distance, speed, decay, uiShakeModifier, true,
            () => { controlDestruction = false; });

        if (VisualEffectsManagement.Instance != null)
        {
            // The shake is left to the camera manager's component, so this pooled object goes back
            // as soon as the shake has been started.
            VisualEffectsManagement.Instance.Recycle(gameObject);
        }
    }
}
