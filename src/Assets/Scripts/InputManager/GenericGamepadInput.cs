/*
 * Reports whether the Input System currently sees any gamepad.
 */
using UnityEngine.InputSystem;

public class GenericGamepadInput
{
    public static bool IsGamePadConnectedOnPC()
    {
        return Gamepad.current != null;
    }
}
