/*
 * Turns one pad's per-frame button edges into three kinds of button callbacks and mirrors its left
 * stick and triggers in public fields. ReadFrom must be called once per frame. Its ReadButton
 * calls keep ButtonsHeld up to date and raise the down or up listeners. It then derives the
 * trigger fields from ButtonsHeld and raises the held listeners for every button still in it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

// One pad: its stick, triggers and button events, read once a frame by GamepadManager. With no pad attached nothing fires.
public class GamepadInput
{
    /// <summary>
    /// Each listener is called as (button id, this GamepadInput, GamepadButtonSpecialId.None).
    /// </summary>
    public List<OnGamepadButtonEvent> OnButtonDownEvent = new List<OnGamepadButtonEvent>();
    public List<OnGamepadButtonEvent> OnButtonUpEvent = new List<OnGamepadButtonEvent>();
    public List<OnGamepadButtonEvent> OnButtonIsPressedDownEvent = new List<OnGamepadButtonEvent>();

    public Vector2 LeftStick;
    public float LeftTrigger;
    public float RightTrigger;

    /// <summary>
    /// Buttons pressed and not yet released, in press order; both the trigger values and the held
    /// events come from this list.
    /// </summary>
    private List<GamepadButtonId> ButtonsHeld = new List<GamepadButtonId>();

    public void ReadFrom(Gamepad pad)
    {
        // A missing pad resets the held list and axes without raising up events, so listeners see
        // no release for buttons that were down.
        if (pad == null)
        {
            ButtonsHeld.Clear();
            LeftStick = Vector2.zero;
            LeftTrigger = 0f;
            RightTrigger = 0f;
            return;
        }

        ReadButton(GamepadButtonId.A_or_CROSS, pad.aButton.wasPressedThisFrame, pad.aButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.B_or_CIRCLE, pad.bButton.wasPressedThisFrame, pad.bButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.X_or_SQUARE, pad.xButton.wasPressedThisFrame, pad.xButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.Y_or_TRIANGLE, pad.yButton.wasPressedThisFrame, pad.yButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.LEFTBUMPER, pad.leftShoulder.wasPressedThisFrame, pad.leftShoulder.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.RIGHTBUMPER, pad.rightShoulder.wasPressedThisFrame, pad.rightShoulder.wasReleasedThisFrame);
        // The trigger axes are read as buttons here, so a pull counts only once it passes the
        // control's press point.
        ReadButton(GamepadButtonId.LeftTriggerButton_or_ZL, pad.leftTrigger.wasPressedThisFrame, pad.leftTrigger.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.RightTriggerButton_or_ZR, pad.rightTrigger.wasPressedThisFrame, pad.rightTrigger.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.START, pad.startButton.wasPressedThisFrame, pad.startButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.SELECT, pad.selectButton.wasPressedThisFrame, pad.selectButton.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.UP, pad.dpad.up.wasPressedThisFrame, pad.dpad.up.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.DOWN, pad.dpad.down.wasPressedThisFrame, pad.dpad.down.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.LEFT, pad.dpad.left.wasPressedThisFrame, pad.dpad.left.wasReleasedThisFrame);
        ReadButton(GamepadButtonId.RIGHT, pad.dpad.right.wasPressedThisFrame, pad.dpad.right.wasReleasedThisFrame);

        LeftStick = pad.leftStick.ReadValue();
        // Digital, not analog: a trigger pulled past its press point gives 1, a light touch below
        // it gives 0.
        LeftTrigger = ButtonsHeld.Contains(GamepadButtonId.LeftTriggerButton_or_ZL) ? 1f : 0f;
        RightTrigger = ButtonsHeld.Contains(GamepadButtonId.RightTriggerButton_or_ZR) ? 1f : 0f;

        // This runs after every ReadButton, so a button pressed this frame raises down and then
        // held in the same call, while one released this frame raises neither.
        for (int i = 0; i < ButtonsHeld.Count; i++)
        {
            Raise(OnButtonIsPressedDownEvent, ButtonsHeld[i]);
        }
    }

    /// <summary>
    /// When a press and a release arrive in the same frame, the button is added and removed again,
    /// so down and up both fire and it ends up not held.
    /// </summary>
    private void ReadButton(GamepadButtonId id, bool pressed, bool released)
    {
        if (pressed)
        {
            ButtonsHeld.Add(id);
            Raise(OnButtonDownEvent, id);
        }
        if (released)
        {
            ButtonsHeld.Remove(id);
            Raise(OnButtonUpEvent, id);
        }
    }

    private void Raise(List<OnGamepadButtonEvent> listeners, GamepadButtonId id)
    {
        // Listeners are copied first, so one that subscribes or unsubscribes during the callback
        // does not change this round.
        OnGamepadButtonEvent[] toCall = listeners.ToArray();
        for (int i = 0; i < toCall.Length; i++)
        {
            toCall[i](id, this, GamepadButtonSpecialId.None);
        }
    }
}
