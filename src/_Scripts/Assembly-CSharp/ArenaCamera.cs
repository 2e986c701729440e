using AlsaRa.Server;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// We made a camera that is oversized relative to the arena? Why you ask? then you would be able to see both gladiator cards, and have more space left if we wish to make the arena bigger
/// </summary>
public class ArenaCamera : SingletonMonoBehaviour<ArenaCamera> {

    public Vector2 CenterPosition;
    public Vector2 WorldBoundsMin;
    public Vector2 WorldBoundsMax;
    public Vector2 CameraBoundMin;
    public Vector2 CameraBoundMax;
    public float OrthographicSize;
    public float VerticalOffset;


    protected override void Awake() {
        base.Awake();
    }

    private void Update() {
        // Runs every frame, so the camera target is always pinned to the arena centre raised by
        // VerticalOffset; any target set elsewhere is overwritten on the next frame.
        CameraTarget.Instance.TargetToFollow = new Vector3 (CenterPosition.x, CenterPosition.y + VerticalOffset);
    }
}
