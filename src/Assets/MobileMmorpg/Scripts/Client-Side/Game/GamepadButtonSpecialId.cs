public enum GamepadButtonSpecialId
{
    /// <summary>
    /// None is the zero value, so an unset field reads as None.
    /// </summary>
    None,
    JoystickContinuedMovement
}
