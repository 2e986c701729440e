/*
 * Gathers village input each frame and forwards it to VillageActionsManager: discrete actions go
 * through PerformAction and a movement vector goes through PerformHeroMovement. Keyboard actions
 * are polled in Update, while gamepad buttons arrive through a handler that is added to the
 * primary gamepad in Awake and removed in OnDestroy. For movement the keyboard takes priority, and
 * the left stick is used only when no movement key is held.
 */
using UnityEngine;

public class VillageInputManager : SingletonMonoBehaviour<VillageInputManager> {
    protected override void Awake() {
        base.Awake();
        // The handler is added only here, so only a gamepad present at Awake is connected.
        if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null) {
            SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Add(new OnGamepadButtonEvent(OnPrimaryGamepadButtonDown));
        }
    }
    protected override void OnDestroy() {
        // GamepadManager may already be gone during teardown. The new delegate has the same target
        // and method as the one added in Awake, which makes the two delegates equal.
        if (SingletonMonoBehaviour<GamepadManager>.Instance != null && SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null) {
            SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(new OnGamepadButtonEvent(OnPrimaryGamepadButtonDown));
        }
        base.OnDestroy();
    }
    void Update() {
        Vector2 returnInput = Vector2.zero;
        // If profile data or the keyboard manager is missing, all keyboard input is skipped for
        // this frame.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data != null && SingletonMonoBehaviour<KeyboardInputManager>.Instance != null) {
            for (int i = 0; i < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; i++) {
                if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId)) {
                    // A null gamepad with GamepadButtonId.Unknown marks the action as coming from
                    // the keyboard. Every configured hotkey pressed this frame is forwarded, so
                    // several actions can fire in one frame.
                    SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId
                        , GamepadButtonId.Unknown, null
                        );
                }
            }

            // Up wins over down and left wins over right. Each axis is -1, 0 or 1, so a diagonal
            // is (1,1) and is not normalized here.
            if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardButtonConstantlyDown(HotkeyId.MoveUp)) {
                returnInput.y = 1;
            } else if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardButtonConstantlyDown(HotkeyId.MoveDown)) {
                returnInput.y = -1;
            }
            if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardButtonConstantlyDown(HotkeyId.MoveLeft)) {
                returnInput.x = -1;
            } else if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardButtonConstantlyDown(HotkeyId.MoveRight)) {
                returnInput.x = 1;
            }

        }
        if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null && returnInput == Vector2.zero) { // avoid when keyboard is being used
            returnInput = SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.LeftStick;
            // Per-axis dead zone with strict comparisons: with a threshold of 0.2, stick (0.15,
            // -0.6) becomes (0, -0.6), and a value of exactly 0.2 is kept.
            if (returnInput.x < SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold && returnInput.x > -SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold) {
                returnInput.x = 0;
            }
            if (returnInput.y < SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold && returnInput.y > -SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold) {
                returnInput.y = 0;
            }
        }

        // Called every frame, including with a zero vector.
        SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformHeroMovement(returnInput);
    }


    /// <summary>
    /// Maps face buttons to the first four actions; left bumper maps to the fifth, left trigger to
    /// the sixth, right bumper to the seventh and right trigger to the eighth. The d-pad sends move
    /// hotkeys as discrete actions, separate from the stick vector, and any button not listed is
    /// ignored.
    /// </summary>
    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId) {
        switch (buttonId) {
            case GamepadButtonId.A_or_CROSS: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.MainActionButton, buttonId, gamePad); break;
            case GamepadButtonId.B_or_CIRCLE: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.SecondaryActionButton, buttonId, gamePad); break;
            case GamepadButtonId.X_or_SQUARE: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.ThirdActionButton, buttonId, gamePad); break;
            case GamepadButtonId.Y_or_TRIANGLE: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.FourthActionButton, buttonId, gamePad); break;
            case GamepadButtonId.LEFTBUMPER: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.FifthActionButton, buttonId, gamePad); break;
            case GamepadButtonId.RIGHTBUMPER: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.SeventhActionButton, buttonId, gamePad); break;
            case GamepadButtonId.LeftTriggerButton_or_ZL: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.SixthActionButton, buttonId, gamePad); break;
            case GamepadButtonId.RightTriggerButton_or_ZR: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.EighthActionButton, buttonId, gamePad); break;
            case GamepadButtonId.START: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.Menu, buttonId, gamePad); break;
            case GamepadButtonId.SELECT: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.Select, buttonId, gamePad); break;

            case GamepadButtonId.UP: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.MoveUp, buttonId, gamePad); break;
            case GamepadButtonId.DOWN: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.MoveDown, buttonId, gamePad); break;
            case GamepadButtonId.LEFT: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.MoveLeft, buttonId, gamePad); break;
            case GamepadButtonId.RIGHT: SingletonMonoBehaviour<VillageActionsManager>.Instance.PerformAction(HotkeyId.MoveRight, buttonId, gamePad); break;
        }
    }
}
