/*
 * Applies one scene's camera settings to the shared camera singletons. Awake sets the orthographic
 * size and distance, optionally resets the look-at target, and moves the position effect, random
 * movement and shake transforms back to the origin; Start then calls ApplyAllValues after every
 * object's Awake has run.
 */
using UnityEngine;

public class WorldCameraSceneSetup : SingletonMonoBehaviour<WorldCameraSceneSetup>
{
    public float
        OrthographicSize,
        DefaultDistance;

    public bool ResetTargetPosition = true;

    public Vector2 DefaultTargetPositionToLookAt;
    public GameObject TopLeftBounds;
    public GameObject BottomRightBounds;
    public float VideoChangeOrthoPerSecond;

    protected override void Awake()
    {
        base.Awake();

        SingletonMonoBehaviour<WorldCameraManager>.Instance.CurrentOrthographicSize = OrthographicSize;
        SingletonMonoBehaviour<CameraTarget>.Instance.Distance = DefaultDistance;
        if (ResetTargetPosition == true)
        {
            SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(DefaultTargetPositionToLookAt);
        }
        // Zeroed each time a scene with this setup wakes, whatever these transforms held before.
        SingletonMonoBehaviour<CameraPositionEffect>.Instance.transform.position = Vector3.zero;
        SingletonMonoBehaviour<CameraRandomMovementAnimation>.Instance.transform.position = Vector3.zero;
        SingletonMonoBehaviour<WorldCameraManager>.Instance.ShakeEffect.transform.position = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {
        SingletonMonoBehaviour<WorldCameraManager>.Instance.ApplyAllValues();
    }
}
