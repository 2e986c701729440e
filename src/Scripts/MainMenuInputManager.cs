/*
 * Routes main-menu input from the keyboard and the primary gamepad into UIMainMenu.PerformAction
 * as hotkey action ids. Keyboard hotkeys are polled every frame in Update, while gamepad presses
 * arrive through a callback registered in Awake and removed in OnDestroy. Keyboard calls pass
 * GamepadButtonId.Unknown and a null gamepad, and gamepad calls pass the pressed button and its
 * device.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuInputManager : SingletonMonoBehaviour<MainMenuInputManager> {
	protected override void Awake() {
		base.Awake();

		// Registration happens only if the gamepad manager and its primary gamepad already exist
		// at Awake, so with neither present this instance receives no gamepad input.
		if(GamepadManager.Instance != null && GamepadManager.Instance.PrimaryGamepad != null)
			GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
	}

	void Update() {
		// Polling is skipped until profile data is loaded and a keyboard manager exists.
		if(PlayerProfile.Instance.Data != null && KeyboardInputManager.Instance != null) {
			// Every configured hotkey is checked each frame, so if several are down together, each
			// triggers PerformAction in list order.
			for(int i = 0; i < GameSettings.Instance.Options.Hotkeys.Count; ++ i) {
				if(KeyboardInputManager.Instance.IsKeyboardActionDown(GameSettings.Instance.Options.Hotkeys[i].ActionId)) {
					UIMainMenu.Instance.PerformAction(GameSettings.Instance.Options.Hotkeys[i].ActionId, GamepadButtonId.Unknown, null);
				}
			}
		}
	}

	protected override void OnDestroy() {
		// Removing the callback before base teardown keeps the gamepad event from invoking this
		// destroyed manager.
		if(GamepadManager.Instance != null && GamepadManager.Instance.PrimaryGamepad != null)
			GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);

		base.OnDestroy();
	}

	/// <summary>
	/// Maps face buttons, bumpers, triggers, Start, Select and the d-pad to fixed hotkey ids; any
	/// other button matches no case and does nothing.
	/// </summary>
	public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamePad, GamepadButtonSpecialId specialId) {
		switch(buttonId) {
			case GamepadButtonId.A_or_CROSS: // Main Action
				UIMainMenu.Instance.PerformAction(HotkeyId.MainActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.B_or_CIRCLE: // Secondary Action
				UIMainMenu.Instance.PerformAction(HotkeyId.SecondaryActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.X_or_SQUARE: // Third Action
				UIMainMenu.Instance.PerformAction(HotkeyId.ThirdActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.Y_or_TRIANGLE: // Fourth Action
				UIMainMenu.Instance.PerformAction(HotkeyId.FourthActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.LEFTBUMPER: // Fifth Action
				UIMainMenu.Instance.PerformAction(HotkeyId.FifthActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.LeftTriggerButton_or_ZL: // Sixth Action
				UIMainMenu.Instance.PerformAction(HotkeyId.SixthActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.RIGHTBUMPER: // Seventh Action
				UIMainMenu.Instance.PerformAction(HotkeyId.SeventhActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.RightTriggerButton_or_ZR: // Eighth Action
				UIMainMenu.Instance.PerformAction(HotkeyId.EighthActionButton, buttonId, gamePad);
				break;
			case GamepadButtonId.START: // Menu
				UIMainMenu.Instance.PerformAction(HotkeyId.Menu, buttonId, gamePad);
				break;
			case GamepadButtonId.SELECT: // Select
				UIMainMenu.Instance.PerformAction(HotkeyId.Select, buttonId, gamePad);
				break;
			case GamepadButtonId.UP: // Move Up
				UIMainMenu.Instance.PerformAction(HotkeyId.MoveUp, buttonId, gamePad);
				break;
			case GamepadButtonId.DOWN: // Move Down
				UIMainMenu.Instance.PerformAction(HotkeyId.MoveDown, buttonId, gamePad);
				break;
			case GamepadButtonId.RIGHT: // Move Right
				UIMainMenu.Instance.PerformAction(HotkeyId.MoveRight, buttonId, gamePad);
				break;
			case GamepadButtonId.LEFT: // Move Left
				UIMainMenu.Instance.PerformAction(HotkeyId.MoveLeft, buttonId, gamePad);
				break;
		}
	}
}
