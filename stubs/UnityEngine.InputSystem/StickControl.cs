// Stand-in for the Input System's UnityEngine.InputSystem.Controls.StickControl (a pad stick).
namespace UnityEngine.InputSystem.Controls
{
    public class StickControl
    {
        public Vector2 ReadValue()
        {
            return Vector2.zero;
        }
    }
}
