// Stand-in for the Input System's UnityEngine.InputSystem.InputAction (type only; no action is read).
namespace UnityEngine.InputSystem
{
    public class InputAction
    {
    }
}
