/*
 * Replaces its local position every frame with an independent sine wave on each axis, each with
 * its own speed and amplitude; a disabled axis stays at zero, so the object sways around its
 * parent's origin.
 */
using UnityEngine;

public class CameraPositionEffect : SingletonMonoBehaviour<CameraPositionEffect>
{

    public float ScaleZ = 1;
    public float SpeedZ = 1f;

    public bool IsXEnabled = true;
    public bool IsYEnabled = true;
    public bool IsZEnabled = true;
    [System.NonSerialized]
    public Vector2 CurrentOffset;

    public float ScaleY = 1f;
    public float SpeedY = 1f;

    public float ScaleX = 1;
    public float SpeedX = 1f;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        Vector3 pos = Vector3.zero;

        if (IsZEnabled)
        {
            // Example: SpeedZ 1 and ScaleZ 1 give a cycle of about 6.28 seconds between -1 and 1.
            pos.z = Mathf.Sin(Time.time * SpeedZ) * ScaleZ;
        }
        if (IsXEnabled)
        {
            pos.x = Mathf.Sin(Time.time * SpeedX) * ScaleX;
        }

        if (IsYEnabled)
        {
            pos.y = Mathf.Sin(Time.time * SpeedY) * ScaleY;
        }

        transform.localPosition = pos;
    }

}
