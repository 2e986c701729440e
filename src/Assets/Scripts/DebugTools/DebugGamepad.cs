/*
 * A debug component that logs, each frame while a gamepad is connected, presses and releases of
 * the face, start, select, shoulder and trigger controls. It also logs the left stick value
 * whenever the stick is off zero. Start and FixedUpdate are empty.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class DebugGamepad : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // Gamepad.current is the most recently used gamepad; with none connected, nothing is
        // logged this frame.
        var gamepad = Gamepad.current;
        if (gamepad == null)
            return; // No gamepad connected.

        // wasPressedThisFrame and wasReleasedThisFrame are each true for a single frame, so
        // holding a button logs once on press and once on release. Every control below writes
        // these same two messages.
        if (gamepad.aButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.aButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.bButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.bButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.xButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.xButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.yButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.yButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.startButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.startButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.selectButton.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.selectButton.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.leftShoulder.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.leftShoulder.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.rightShoulder.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.rightShoulder.wasReleasedThisFrame)
            Debug.Log("b up");

        // Triggers are analog, but the Input System reports them as pressed once they cross its
        // press threshold.
        if (gamepad.leftTrigger.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.leftTrigger.wasReleasedThisFrame)
            Debug.Log("b up");

        if (gamepad.rightTrigger.wasPressedThisFrame)
            Debug.Log("b down");
        if (gamepad.rightTrigger.wasReleasedThisFrame)
            Debug.Log("b up");


        Vector2 leftStick = gamepad.leftStick.ReadValue();
        // Vector2 inequality is approximate, yet any stick drift above that tolerance still logs
        // every frame.
        if(leftStick != Vector2.zero)
            Debug.Log(leftStick);


    }

    void FixedUpdate()
    {
    }
}
