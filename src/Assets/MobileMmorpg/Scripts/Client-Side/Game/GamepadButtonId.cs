public enum GamepadButtonId
{
    /// <summary>
    /// Unknown is the zero value, so an unset field reads as Unknown.
    /// </summary>
    Unknown,
    A_or_CROSS,
    B_or_CIRCLE,
    X_or_SQUARE,
    Y_or_TRIANGLE,
    LEFTBUMPER,
    RIGHTBUMPER,
    LeftTriggerButton_or_ZL,
    RightTriggerButton_or_ZR,
    START,
    SELECT,
    UP,
    DOWN,
    LEFT,
    RIGHT
}
