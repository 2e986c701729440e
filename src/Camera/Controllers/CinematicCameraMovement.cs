/*
 * Drives an orthographic camera. Pressing Space cycles through ZoomEffects, and the camera's
 * position and orthographic size ease toward the chosen entry each frame. On top of that eased
 * base, x and y each get an independent sway that moves at a random speed to a random target, then
 * reverses toward a random target of the opposite sign. Start seeds both sways and takes the
 * current position and size as the starting base.
 */
using UnityEngine;

public class CinematicCameraMovement : MonoBehaviour {

    public float RangeMinX;
    public float RangeMaxX;
    public float RangeSpeedMinX;
    public float RangeSpeedMaxX;
    /// <summary>
    /// Current sway goal and velocity for x; the sign of the speed tells Calculate which way the
    /// sway is heading.
    /// </summary>
    private float  NextTargetX;
    private float NextSpeedX;

    public float RangeMinY;
    public float RangeMaxY;
    public float RangeSpeedMinY;
    public float RangeSpeedMaxY;
    private float NextTargetY;
    private float NextSpeedY;

    /// <summary>
    /// Accumulated sway offset; only x and y are used, and they are added to the eased base
    /// position.
    /// </summary>
    private Vector3 CameraMovementEffect;
    private Vector3 CurrentCameraPosition;
    private Vector3 NextCameraPosition;

    [System.Serializable]
    public class ZoomMovementEffectData
    {
        public Transform NewPosition;
        public float NewOrthoZoom;
    }

    public ZoomMovementEffectData[] ZoomEffects;

    private float CurrentCameraZoom;
    private float NextCameraZoom;
    
    public float PositionModifierLerpSpeed = 5f;
    public float ZoomModifierLerpSpeed = 5f;

    /// <summary>
    /// Starts at -1 so the first Space press selects entry 0.
    /// </summary>
    private int ZoomEffectIndex = -1;

    // Use this for initialization
    void Start () {

        NextSpeedX = Random.Range(RangeSpeedMinX, RangeSpeedMaxX);
        NextTargetX = Random.Range(RangeMinX, RangeMaxX);

        NextSpeedY = Random.Range(RangeSpeedMinY, RangeSpeedMaxY);
        NextTargetY = Random.Range(RangeMinY, RangeMaxY);

        CurrentCameraPosition = NextCameraPosition = transform.position;
        CurrentCameraZoom = NextCameraZoom = GetComponent<Camera>().orthographicSize;
    }
	
	// Update is called once per frame
	void Update () {

        if(Input.GetKeyDown(KeyCode.Space))
        {
            ZoomEffectIndex++;
            // Wraps to the first entry after the last; with an empty ZoomEffects the index access
            // throws.
            if(ZoomEffectIndex >= ZoomEffects.Length)
            {
                ZoomEffectIndex = 0;
            }

            NextCameraPosition = ZoomEffects[ZoomEffectIndex].NewPosition.transform.position;
            NextCameraZoom = ZoomEffects[ZoomEffectIndex].NewOrthoZoom;
        }

        // Lerping by deltaTime*speed closes a fixed fraction of the gap each frame, about 8% at 60
        // fps with speed 5, so motion slows as it nears the target.
        CurrentCameraPosition = Vector3.Lerp(CurrentCameraPosition, NextCameraPosition, Time.deltaTime * PositionModifierLerpSpeed);
        CurrentCameraZoom = Mathf.Lerp(CurrentCameraZoom, NextCameraZoom, Time.deltaTime * ZoomModifierLerpSpeed);

        Calculate(ref CameraMovementEffect.x, RangeSpeedMinX, RangeSpeedMaxX, RangeMinX, RangeMaxX, ref NextSpeedX, ref NextTargetX);

        Calculate(ref CameraMovementEffect.y, RangeSpeedMinY, RangeSpeedMaxY, RangeMinY, RangeMaxY, ref NextSpeedY, ref NextTargetY);

        if (GetComponent<Camera>() != null)
        {
            GetComponent<Camera>().orthographicSize = CurrentCameraZoom;

            var pos = transform.position;
            // Only x and y are written; z keeps whatever the transform already has.
            pos.x = (CurrentCameraPosition.x + (CameraMovementEffect.x));
            pos.y = (CurrentCameraPosition.y + (CameraMovementEffect.y));
            transform.position = pos;
        }
            
    }

    /// <summary>
    /// Moves outValue by nextSpeed per second. A non-negative speed runs until the value reaches
    /// nextDistance, then the value is clamped there and a negative speed and negative target are
    /// drawn. A negative speed runs down to its target and then draws positive ones. Example: with
    /// ranges 1–2 the value rises to e.g. 1.5, then heads to e.g. -1.2, so it swings around zero.
    /// </summary>
    private void Calculate(ref float outValue, float minSpeed, float maxSpeed, float minDistance, float maxDistance, ref float nextSpeed, ref float nextDistance)
    {

        if(nextSpeed >=0 )
        {
            outValue += (nextSpeed * Time.deltaTime);

            if(outValue >= nextDistance)
            {
                outValue = nextDistance;
                nextSpeed = -Random.Range(minSpeed, maxSpeed);
                nextDistance = -Random.Range(minDistance, maxDistance);
            }

        } else
        {
            outValue += (nextSpeed * Time.deltaTime);

            if (outValue <= nextDistance)
            {
                outValue = nextDistance;
                nextSpeed = Random.Range(minSpeed, maxSpeed);
                nextDistance = Random.Range(minDistance, maxDistance);
            }
        }
        
    }
}
