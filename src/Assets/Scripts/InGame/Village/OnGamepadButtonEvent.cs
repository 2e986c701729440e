/// <summary>
/// Listener for a pad button event: button, pad and special id.
/// </summary>
public delegate void OnGamepadButtonEvent(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId);
