// Stand-in for the Input System's UnityEngine.InputSystem.Controls.ButtonControl (a pad button).
namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        public bool wasPressedThisFrame { get; }
        public bool wasReleasedThisFrame { get; }
    }
}
