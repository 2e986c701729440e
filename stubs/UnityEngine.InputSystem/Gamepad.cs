// Stand-in for the Input System's UnityEngine.InputSystem.Gamepad: no pad is attached, so current is null.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        /// <summary>
        /// Returns null even with a pad connected, unlike the Input System, where current is the
        /// last used or added pad.
        /// </summary>
        public static Gamepad current
        {
            get { return null; }
        }

        public ButtonControl aButton { get; } = new ButtonControl();
        public ButtonControl bButton { get; } = new ButtonControl();
        public ButtonControl xButton { get; } = new ButtonControl();
        public ButtonControl yButton { get; } = new ButtonControl();
        public ButtonControl startButton { get; } = new ButtonControl();
        public ButtonControl selectButton { get; } = new ButtonControl();
        public ButtonControl leftShoulder { get; } = new ButtonControl();
        public ButtonControl rightShoulder { get; } = new ButtonControl();
        public ButtonControl leftTrigger { get; } = new ButtonControl();
        public ButtonControl rightTrigger { get; } = new ButtonControl();
        public StickControl leftStick { get; } = new StickControl();
        public DpadControl dpad { get; } = new DpadControl();
    }
}
