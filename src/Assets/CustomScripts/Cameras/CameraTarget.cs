/*
 * Moves its transform each frame part of the way toward a 2D target point while keeping its own
 * local z, which the Distance property reads and writes; ResetTargetPositionTo jumps straight to a
 * target so no easing follows.
 */
using UnityEngine;

public class CameraTarget : SingletonMonoBehaviour<CameraTarget>
{

    public Vector2 TargetToFollow;
    public float LerpSpeed = 8;
    public float Distance
    {
        get
        {
            return transform.localPosition.z;
        }
        set
        {
            var pos = transform.localPosition;
            pos.z = value;
            transform.localPosition = pos;
        }
    }

    // Use this for initialization
    void Start () {

    }
	 
	// Update is called once per frame
	void Update () {
        var myPos = transform.localPosition;
        var newPos = new Vector3(TargetToFollow.x, TargetToFollow.y, myPos.z);

        // The lerp factor is deltaTime*LerpSpeed, e.g. 0.016*8 ≈ 0.13 of the remaining gap per
        // frame; Vector3.Lerp clamps it to 1, so a very long frame snaps to the target.
        transform.localPosition = Vector3.Lerp(myPos, newPos, Time.deltaTime*LerpSpeed);
	}

    public void ResetTargetPositionTo(Vector2 targetPosition)
    {
        var myPos = transform.localPosition;
        myPos.x = targetPosition.x;
        myPos.y = targetPosition.y;
        transform.localPosition = myPos;
        TargetToFollow = targetPosition;
    }
}
