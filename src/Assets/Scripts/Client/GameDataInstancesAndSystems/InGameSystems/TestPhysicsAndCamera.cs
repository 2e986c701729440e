/*
 * Test scene controller that walks a Spine character with the arrow keys and has the camera follow
 * it. Each frame Update turns held keys into a direction in newVelocity, ramps MovementSpeed up
 * toward a cap or down to zero, picks the run, walk or stand animation, flips the character to
 * face its motion and moves it through a CharacterController. CameraPositionEffect.IsYEnabled
 * doubles as the "a direction key is held" flag that these steps share. Space spawns a shake
 * effect, and two coroutines lerp the character or the camera between fixed view points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestPhysicsAndCamera : MonoBehaviour
{
    public GameObject Character;
    public GameObject LeftSceneViewPoint;
    public GameObject RightSceneViewPoint;
    public GameObject SceneReferenceViewPoint;
    public GameObject CameraStartViewPoint;
    public GameObject CameraEndViewPoint;
    public float CharacterSpeed;
    public float CameraSpeed;
    public GameObject RainCamera;

    /// <summary>
    /// Facing only flips while this is null.
    /// </summary>
    private float? MustStandBeforeCanFlipDirectionTimer = null;
    private float MovementSpeed;

    public float
        MaxMovementSpeed = 1,
        MaxMovementSpeedWhileRuning = 1,
        Acceleration,
        PauseTimeToFlipDirection;

    /// <summary>
    /// Kept across frames: keys only overwrite the axes they press, and it is zeroed only once
    /// speed decays to zero, so after release the character coasts along its last direction while
    /// slowing.
    /// </summary>
    private Vector2 newVelocity = Vector2.zero;

    // Use this for initialization
    void Start()
    {
    }

    private void FixedUpdate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ShakeEffectClientObject sce = new GameObject().AddComponent<ShakeEffectClientObject>();
            sce.Play();
        }

        // Cleared each frame and set again by any held arrow key; the speed and animation code
        // below read it.
        SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = false;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            newVelocity.x = -1f;
            SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            newVelocity.x = 1f;
            SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            newVelocity.y = 1f;
            SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            newVelocity.y = -1f;
            SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
        }

        var maxSpeed = MaxMovementSpeed;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            maxSpeed = MaxMovementSpeedWhileRuning;
        }

        if (SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled == true)
        {
            // Example: Acceleration 4 at 60 fps adds about 0.067 per frame, so a cap of 2 is
            // reached in half a second.
            MovementSpeed += Time.deltaTime * Acceleration;
            if (MovementSpeed >= maxSpeed)
            {
                MovementSpeed = maxSpeed;
            }
        }
        else
        {
            // Deceleration uses the same Acceleration; a speed below zero snaps to zero and clears
            // the direction.
            MovementSpeed -= Time.deltaTime * Acceleration;
            if (MovementSpeed < 0)
            {
                MovementSpeed = 0;
                newVelocity = Vector2.zero;
            }
            else
            {
                Debug.Log($"{MovementSpeed} v: {newVelocity.ToString()}");
            }
        }

        // Left Shift picks run, else walk; SetAnimation is only called on a change, so the looping
        // track is not restarted every frame.
        if (SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled == true)
        {
            // If running
            if (Input.GetKey(KeyCode.LeftShift))
            {
                if (Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation.Name != "run")
                {
                    Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "run", true);
                }
            }
            else if (Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation.Name != "walk")
            {
                Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "walk", true);
            }
        }
        else
        {
            if (Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state != null)
            {
                if (Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation != null)
                {
                    if (Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.GetCurrent(0).Animation.Name != "stand")
                    {
                        Character.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "stand", true);
                    }
                }
            }
        }

        if (MustStandBeforeCanFlipDirectionTimer == null)
        {
            // Negative x sets scale x to 1 and positive x sets it to -1; zero keeps the current
            // facing.
            if (newVelocity.x < 0)
            {
                if (Character.transform.localScale.x != 1)
                {
                    Character.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else if (newVelocity.x > 0)
            {
                if (Character.transform.localScale.x != -1)
                {
                    Character.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
        }

        // The step is direction times speed times frame time, e.g. (1, 0) at speed 2 over 0.016 s
        // moves 0.032 units.
        MoveWithCollision(Character, newVelocity * MovementSpeed * Time.deltaTime);
        SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = Character.transform.position;
    }

    /// <summary>
    /// The Vector2 becomes a Vector3 with z 0 for CharacterController.Move, which also resolves
    /// collisions.
    /// </summary>
    private void MoveWithCollision(GameObject character, Vector2 movement)
    {
        character.GetComponent<CharacterController>().Move(movement);
    }

    /// <summary>
    /// Flips the character, plays run and lerps it from the left to the right view point (or back
    /// when reversed), then plays stand. t grows by frame time times CharacterSpeed, so a speed of
    /// 0.5 takes 2 s; Lerp clamps t, so the last frame lands on the end point.
    /// </summary>
    IEnumerator MoveCharacter(bool reverse = false)
    {
        float t = 0;
        Character.transform.localScale = new Vector3(-Character.transform.localScale.x, Character.transform.localScale.y, Character.transform.localScale.z);
        Character.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "run", true);

        while (true)
        {
            t = t + Time.deltaTime * CharacterSpeed;
            var from = LeftSceneViewPoint.transform.position;
            var to = RightSceneViewPoint.transform.position;
            if (reverse == true)
            {
                from = RightSceneViewPoint.transform.position;
                to = LeftSceneViewPoint.transform.position;
            }

            Character.transform.position = Vector3.Lerp(from, to, t);

            if (t >= 1.0f)
            {
                break;
            }

            yield return null;
        }

        Character.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "stand", true);
    }

    /// <summary>
    /// Same timing as MoveCharacter, but moves the camera target between the camera view points and
    /// sets Distance to the interpolated z.
    /// </summary>
    IEnumerator MoveCamera(bool reverse = false)
    {
        float t = 0;

        while (true)
        {
            t = t + Time.deltaTime * CameraSpeed;
            var from = CameraStartViewPoint.transform.position;
            var to = CameraEndViewPoint.transform.position;
            if (reverse == true)
            {
                from = CameraEndViewPoint.transform.position;
                to = CameraStartViewPoint.transform.position;
            }

            Vector3 newPosition = Vector3.Lerp(from, to, t);
            SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = newPosition;
            SingletonMonoBehaviour<CameraTarget>.Instance.Distance = newPosition.z;

            if (t >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }
}
