// Stand-in for the Input System's UnityEngine.InputSystem.Controls.DpadControl (a pad's directional pad).
namespace UnityEngine.InputSystem.Controls
{
    public class DpadControl
    {
        public ButtonControl up { get; } = new ButtonControl();
        public ButtonControl down { get; } = new ButtonControl();
        public ButtonControl left { get; } = new ButtonControl();
        public ButtonControl right { get; } = new ButtonControl();
    }
}
