/*
 * Turns configured keyboard hotkeys and primary-gamepad button events into player actions:
 * movement, forward attacks, ability casts, the ultimate, the options screen and the end-of-match
 * victory or defeat menu. Keyboard hotkeys are polled in Update, and gamepad buttons arrive
 * through callbacks registered in Awake and removed in OnDestroy. Both routes lead to
 * PerformActionDown, PerformActionUp and PerformActionWhileAButtonIsContinuedPressed. Movement is
 * gathered into DirectionToMoveNextFrame during a frame, then UpdateMovement sends it and clears
 * it. Recorded action presses go into a time-stamped history, which CastSpell searches for
 * multi-key sequences whose neighbouring presses are at most ComboMaxTime apart.
 */
using System;
using System.Collections.Generic;
using AlsaRa.Server;
using AlsaRa.Server.Triggers;
using UnityEngine;

public class InputManager : SingletonMonoBehaviour<InputManager>
{
	/// <summary>
	/// One recorded press in HotkeyHistory: the hotkey after gamepad remapping, and Time.time when
	/// it was pressed. DoesHistoryHaveSequence compares both the keys and the gaps between
	/// neighbouring entries.
	/// </summary>
	private class HotkeyPressData
	{
		public HotkeyId Key;

		public float Time;
	}

	/// <summary>
	/// Server-side player that receives move, stop, attack, ability and ultimate commands. It is
	/// used without a null check whenever movement or in-game action input is processed, so it must
	/// be assigned before play begins.
	/// </summary>
	public ServerPlayer PlayerRef;

	[NonSerialized]
	public GameObject MyActiveCharacter;

	public GameObject MyPet;

	/// <summary>
	/// Set when a press closes the options screen. The next PerformActionUp clears it and returns,
	/// so the release of that same button does nothing in game. While the flag is set, held-button
	/// handling is skipped as well.
	/// </summary>
	private bool JustClosedTutorial;

	[NonSerialized]
	public GameCompletedTrigger GameCompletedTriggerRef;

	/// <summary>
	/// True only after a move command was sent while the creature was in DirectionalMove, or was
	/// channeling an ability that allows moving. When input later stops, StopMoving is sent once.
	/// Attacks and casts clear it, so no stop follows them.
	/// </summary>
	private bool WasMovingLastFrame;

	/// <summary>
	/// Horizontal facing used by MakeForwardAttack. It stays null until the first left or right
	/// input, or until ResetKnownDirection is called. Vertical input never changes it.
	/// </summary>
	private CreatureForwardDirectionId? LastKnownDirectionBasedOnInput;

	/// <summary>
	/// Movement gathered during one frame from the left stick and from held direction hotkeys.
	/// UpdateMovement normalizes and sends it, then resets it to zero.
	/// </summary>
	private Vector2 DirectionToMoveNextFrame;

	/// <summary>
	/// Set by a forward attack. UpdateMovement then skips one pass of move and stop handling and
	/// clears the flag at its end.
	/// </summary>
	private bool BlockAllMovementInputUntilNextFrame;

	/// <summary>
	/// Press history in the order presses were recorded. Sequence checks read only its tail.
	/// </summary>
	private List<HotkeyPressData> HotkeyHistory = new List<HotkeyPressData>();

	private float LastTimeComboButtonWasDown;

	/// <summary>
	/// Largest gap in seconds allowed between two neighbouring presses of a sequence. For example,
	/// presses at 10.0 and 10.35 are 0.35 apart and pass, while 10.0 and 10.5 do not.
	/// </summary>
	public const float ComboMaxTime = 0.4f;

	/// <summary>
	/// Added to the character's y position when the camera target is placed, so the camera looks
	/// above or below the character.
	/// </summary>
	public float CameraVerticalOffset;

	/// <summary>
	/// Lets other code set the facing that the next forward attack will use.
	/// </summary>
	public void ResetKnownDirection(CreatureForwardDirectionId id)
	{
		LastKnownDirectionBasedOnInput = id;
	}

	/// <summary>
	/// Closes any full-screen tutorial, then subscribes the down, up and held handlers, but only to
	/// a primary gamepad that exists at this moment.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		SingletonMonoBehaviour<TutorialManager>.Instance.CloseFullScreenTutorial();
		if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
		{
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonUpEvent.Add(OnPrimaryGamepadButtonUp);
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonIsPressedDownEvent.Add(OnPrimaryGamepadButtonAlwaysDown);
		}
	}

	/// <summary>
	/// The GamepadManager instance is checked as well, since it may already be gone during
	/// teardown. The handlers are removed in the same trio that Awake added.
	/// </summary>
	protected override void OnDestroy()
	{
		if (SingletonMonoBehaviour<GamepadManager>.Instance != null && SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
		{
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonUpEvent.Remove(OnPrimaryGamepadButtonUp);
			SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonIsPressedDownEvent.Remove(OnPrimaryGamepadButtonAlwaysDown);
		}
		base.OnDestroy();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Sends at most one movement decision per call. The vertical camera effect is off by default
	/// and is turned on only while a move is being sent.
	/// </summary>
	private void UpdateMovement()
	{
		SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = false;
		Creature creature = null;
		if (MyActiveCharacter != null)
		{
			creature = MyActiveCharacter.GetComponent<Creature>();
		}
		if (!BlockAllMovementInputUntilNextFrame)
		{
			if (DirectionToMoveNextFrame != Vector2.zero)
			{
				// Normalizing gives every input the same length. Held Up and Right give (1,1),
				// which becomes about (0.707,0.707), so diagonals are not faster. A stick at
				// (0.3,0) past the dead zone becomes (1,0), full strength.
				DirectionToMoveNextFrame.Normalize();
				PlayerRef.MoveTowardsDirection(DirectionToMoveNextFrame);
				SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = true;
				// WasMovingLastFrame is set only when the creature actually entered
				// DirectionalMove. A refused move therefore never leads to a StopMoving later.
				if (creature != null && creature.State == StateId.DirectionalMove)
				{
					WasMovingLastFrame = true;
				}
				// Moving while channeling an ability that allows it still counts as moving, for
				// the later stop, but the vertical camera effect is turned back off.
				if (creature != null && creature.State == StateId.UseAbility && creature.SubState == CreatureSubStateId.Channeling && creature.SpellToCast_MemorySlot.DataRef.CanMoveWhileChanneling)
				{
					WasMovingLastFrame = true;
					SingletonMonoBehaviour<CameraPositionEffect>.Instance.IsYEnabled = false;
				}
			}
			else
			{
				// Stop is sent once, on the change from moving to no input. The flag is cleared at
				// once, so idle frames send nothing.
				if (WasMovingLastFrame)
				{
					PlayerRef.StopMoving();
				}
				WasMovingLastFrame = false;
			}
		}
		// Both resets run even when input was blocked. The block lasts exactly one pass, and no
		// direction carries over to the next frame.
		BlockAllMovementInputUntilNextFrame = false;
		DirectionToMoveNextFrame = Vector2.zero;
	}

	/// <summary>
	/// The target is given a z of zero. With resetToThatPosition the camera jumps to the target
	/// instead of following it smoothly.
	/// </summary>
	public void SetCameraTargetTo(Vector2 position, bool resetToThatPosition = false)
	{
		SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow = new Vector3(position.x, position.y + CameraVerticalOffset);
		if (resetToThatPosition)
		{
			SingletonMonoBehaviour<CameraTarget>.Instance.ResetTargetPositionTo(SingletonMonoBehaviour<CameraTarget>.Instance.TargetToFollow);
		}
	}

	/// <summary>
	/// Order matters here. Keyboard polling and the stick reading fill DirectionToMoveNextFrame,
	/// and forward attacks set the movement block, before UpdateMovement uses both in the same
	/// frame.
	/// </summary>
	private void Update()
	{
		if (MyActiveCharacter != null)
		{
			SetCameraTargetTo(new Vector2(MyActiveCharacter.transform.position.x, MyActiveCharacter.transform.position.y));
		}
		// Keyboard hotkeys are handled only once profile data and the keyboard manager exist. For
		// each configured hotkey, its down, up and held checks are independent, so one frame can
		// fire more than one of them.
		if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data != null && SingletonMonoBehaviour<KeyboardInputManager>.Instance != null)
		{
			for (int i = 0; i < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; i++)
			{
				if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId))
				{
					PerformActionDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId, GamepadButtonId.Unknown, null, GamepadButtonSpecialId.None);
				}
				if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionUp(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId))
				{
					PerformActionUp(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId, GamepadButtonId.Unknown, null, GamepadButtonSpecialId.None);
				}
				if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardButtonConstantlyDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId))
				{
					PerformActionWhileAButtonIsContinuedPressed(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId, GamepadButtonId.Unknown, null, GamepadButtonSpecialId.None);
				}
			}
		}
		// The stick is read only during play with no options screen or tutorial open. Its value
		// replaces the whole vector, so it takes precedence over directions written earlier in
		// this Update.
		if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null && !SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() && !SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial() && SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.Playing)
		{
			DirectionToMoveNextFrame = SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.LeftStick;
			// The dead zone is applied to each axis on its own. With a threshold of 0.2, a stick
			// at (0.15,-0.8) becomes (0,-0.8), and a value exactly at the threshold is kept.
			if (DirectionToMoveNextFrame.x < SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold && DirectionToMoveNextFrame.x > 0f - SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold)
			{
				DirectionToMoveNextFrame.x = 0f;
			}
			if (DirectionToMoveNextFrame.y < SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold && DirectionToMoveNextFrame.y > 0f - SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold)
			{
				DirectionToMoveNextFrame.y = 0f;
			}
			// Only horizontal deflection past the dead zone changes the facing. Vertical stick
			// movement leaves the last left or right facing in place.
			if (DirectionToMoveNextFrame.x > SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold)
			{
				LastKnownDirectionBasedOnInput = CreatureForwardDirectionId.Right;
			}
			if (DirectionToMoveNextFrame.x < 0f - SingletonMonoBehaviour<GameSettings>.Instance.Options.JoystickDeadZoneThreshold)
			{
				LastKnownDirectionBasedOnInput = CreatureForwardDirectionId.Left;
			}
		}
		UpdateMovement();
		// In debug builds only, F1 and F2 load the two outro scenes directly.
		if (Debug.isDebugBuild)
		{
			if (UnityEngine.Input.GetKeyDown(KeyCode.F1))
			{
				SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("Outro");
			}
			if (UnityEngine.Input.GetKeyDown(KeyCode.F2))
			{
				SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("OutroDeath");
			}
		}
	}

	/// <summary>
	/// Maps released gamepad buttons to hotkeys. The table must match the down and held handlers:
	/// the right bumper maps to Seventh and the left trigger to Sixth. Buttons that are not listed
	/// are ignored.
	/// </summary>
	public void OnPrimaryGamepadButtonUp(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		switch (buttonId)
		{
		case GamepadButtonId.A_or_CROSS:
			PerformActionUp(HotkeyId.MainActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.B_or_CIRCLE:
			PerformActionUp(HotkeyId.SecondaryActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.X_or_SQUARE:
			PerformActionUp(HotkeyId.ThirdActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.Y_or_TRIANGLE:
			PerformActionUp(HotkeyId.FourthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFTBUMPER:
			PerformActionUp(HotkeyId.FifthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHTBUMPER:
			PerformActionUp(HotkeyId.SeventhActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LeftTriggerButton_or_ZL:
			PerformActionUp(HotkeyId.SixthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RightTriggerButton_or_ZR:
			PerformActionUp(HotkeyId.EighthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.START:
			PerformActionUp(HotkeyId.Menu, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.SELECT:
			PerformActionUp(HotkeyId.Select, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.UP:
			PerformActionUp(HotkeyId.MoveUp, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.DOWN:
			PerformActionUp(HotkeyId.MoveDown, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFT:
			PerformActionUp(HotkeyId.MoveLeft, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHT:
			PerformActionUp(HotkeyId.MoveRight, buttonId, gamepad, specialId);
			break;
		}
	}

	/// <summary>
	/// Same button table as the release and press handlers, routed to held-button handling.
	/// </summary>
	public void OnPrimaryGamepadButtonAlwaysDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		switch (buttonId)
		{
		case GamepadButtonId.A_or_CROSS:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.MainActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.B_or_CIRCLE:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.SecondaryActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.X_or_SQUARE:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.ThirdActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.Y_or_TRIANGLE:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.FourthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFTBUMPER:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.FifthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHTBUMPER:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.SeventhActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LeftTriggerButton_or_ZL:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.SixthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RightTriggerButton_or_ZR:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.EighthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.START:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.Menu, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.SELECT:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.Select, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.UP:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.MoveUp, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.DOWN:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.MoveDown, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFT:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.MoveLeft, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHT:
			PerformActionWhileAButtonIsContinuedPressed(HotkeyId.MoveRight, buttonId, gamepad, specialId);
			break;
		}
	}

	/// <summary>
	/// Same button table as the release handler, routed to press handling.
	/// </summary>
	public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		switch (buttonId)
		{
		case GamepadButtonId.A_or_CROSS:
			PerformActionDown(HotkeyId.MainActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.B_or_CIRCLE:
			PerformActionDown(HotkeyId.SecondaryActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.X_or_SQUARE:
			PerformActionDown(HotkeyId.ThirdActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.Y_or_TRIANGLE:
			PerformActionDown(HotkeyId.FourthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFTBUMPER:
			PerformActionDown(HotkeyId.FifthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHTBUMPER:
			PerformActionDown(HotkeyId.SeventhActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LeftTriggerButton_or_ZL:
			PerformActionDown(HotkeyId.SixthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RightTriggerButton_or_ZR:
			PerformActionDown(HotkeyId.EighthActionButton, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.START:
			PerformActionDown(HotkeyId.Menu, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.SELECT:
			PerformActionDown(HotkeyId.Select, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.UP:
			PerformActionDown(HotkeyId.MoveUp, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.DOWN:
			PerformActionDown(HotkeyId.MoveDown, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.LEFT:
			PerformActionDown(HotkeyId.MoveLeft, buttonId, gamepad, specialId);
			break;
		case GamepadButtonId.RIGHT:
			PerformActionDown(HotkeyId.MoveRight, buttonId, gamepad, specialId);
			break;
		}
	}

	/// <summary>
	/// Runs every frame a button or key is held. It can fire one hold-triggered ability and add to
	/// movement, but only during play with a character, no menus open, and no pending release after
	/// the options screen closed.
	/// </summary>
	public void PerformActionWhileAButtonIsContinuedPressed(HotkeyId id, GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		if (!JustClosedTutorial && !SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() && !SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial() && SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.Playing && !(MyActiveCharacter == null))
		{
			// For the eight action hotkeys, the gamepad reports a fixed hotkey per button, and
			// GameSettings may map that button to a different action hotkey. This replaces it with
			// the configured one.
			if (gamepad != null && (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton || id == HotkeyId.ThirdActionButton || id == HotkeyId.FourthActionButton || id == HotkeyId.FifthActionButton || id == HotkeyId.SixthActionButton || id == HotkeyId.SeventhActionButton || id == HotkeyId.EighthActionButton))
			{
				id = SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadHotkeyFromButton(buttonId);
			}
			// Only the eight action hotkeys can trigger hold abilities.
			if (id != HotkeyId.Menu && (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton || id == HotkeyId.ThirdActionButton || id == HotkeyId.FourthActionButton || id == HotkeyId.FifthActionButton || id == HotkeyId.SixthActionButton || id == HotkeyId.SeventhActionButton || id == HotkeyId.EighthActionButton))
			{
				List<MemorizedAbility> memorizedAbilities = MyActiveCharacter.GetComponent<Creature>().MemorizedAbilities;
				for (int i = 0; i < memorizedAbilities.Count; i++)
				{
					MemorizedAbility memorizedAbility = memorizedAbilities[i];
					// Passive abilities and abilities not marked TriggersByHavingButtonDown are
					// skipped. On gamepad, abilities that need the left trigger held are skipped
					// too.
					if (memorizedAbility.DataRef.CastMethod != SuperAbilityCastMethodId.Passive && memorizedAbility.DataRef.TriggersByHavingButtonDown && (gamepad == null || !memorizedAbility.DataRef.MustHoldLeftTriggerForGamepads))
					{
						HotkeyId triggersWithHotkey_Keyboard = memorizedAbility.DataRef.TriggersWithHotkey_Keyboard;
						if (gamepad != null)
						{
							triggersWithHotkey_Keyboard = memorizedAbility.DataRef.TriggersWithHotkey_ControllerForPC;
						}
						// Only abilities with no combo requirement fire from a held button. The
						// loop breaks after the first match, so one ability at most per call, and
						// its slot index is what UseAbility receives.
						if (triggersWithHotkey_Keyboard == id && memorizedAbility.DataRef.TriggersAsCombo == ComboHotkeyId.None)
						{
							SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(i, new ServerAbilityCastTargetData
							{
								Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
								TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position
							});
							break;
						}
					}
				}
			}
			// Each axis is written separately. Up and Right held together give (1,1), and for
			// opposing keys on one axis the last processed key wins.
			switch (id)
			{
			case HotkeyId.MoveUp:
				DirectionToMoveNextFrame.y = 1f;
				break;
			case HotkeyId.MoveDown:
				DirectionToMoveNextFrame.y = -1f;
				break;
			case HotkeyId.MoveLeft:
				LastKnownDirectionBasedOnInput = CreatureForwardDirectionId.Left;
				DirectionToMoveNextFrame.x = -1f;
				break;
			case HotkeyId.MoveRight:
				LastKnownDirectionBasedOnInput = CreatureForwardDirectionId.Right;
				DirectionToMoveNextFrame.x = 1f;
				break;
			}
		}
	}

	/// <summary>
	/// Uses the absolute difference, so the order of the two presses does not matter.
	/// </summary>
	private bool AreHotkeyCombosWithinTime(HotkeyPressData keyPressA, HotkeyPressData keyPressB)
	{
		if (Mathf.Abs(keyPressA.Time - keyPressB.Time) <= ComboMaxTime)
		{
			return true;
		}
		return false;
	}

	private bool IsThisKeyPressWithLastKeyInHistoryInComboTime(HotkeyPressData keyPress)
	{
		if (UnityEngine.Time.time - keyPress.Time <= ComboMaxTime)
		{
			return true;
		}
		return false;
	}

	private void CastSpellWithName(string spellName)
	{
	}

	/// <summary>
	/// Handles releases. It ends the channeling of an ability marked StopChannelingOnKeyUp when
	/// that ability's bound hotkey is released. The first release after the options screen was
	/// closed is swallowed.
	/// </summary>
	public void PerformActionUp(HotkeyId id, GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		if (JustClosedTutorial)
		{
			JustClosedTutorial = false;
			return;
		}
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial() || SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible() || SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.CompletedAndReadyToExit || SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.CompletedAndWillAutoExit || SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing || !(MyActiveCharacter != null))
		{
			return;
		}
		if (gamepad != null && (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton || id == HotkeyId.ThirdActionButton || id == HotkeyId.FourthActionButton || id == HotkeyId.FifthActionButton || id == HotkeyId.SixthActionButton || id == HotkeyId.SeventhActionButton || id == HotkeyId.EighthActionButton))
		{
			id = SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadHotkeyFromButton(buttonId);
		}
		if (id != HotkeyId.Menu && (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton || id == HotkeyId.ThirdActionButton || id == HotkeyId.FourthActionButton || id == HotkeyId.FifthActionButton || id == HotkeyId.SixthActionButton || id == HotkeyId.SeventhActionButton || id == HotkeyId.EighthActionButton))
		{
			Creature component = MyActiveCharacter.GetComponent<Creature>();
			if (component.State == StateId.UseAbility && component.SubState == CreatureSubStateId.Channeling)
			{
				AbilityData abilityData = component.LastAbilityCasted.MyData<AbilityData>();
				if (abilityData.StopChannelingOnKeyUp)
				{
					HotkeyId hotkeyId = abilityData.TriggersWithHotkey_Keyboard;
					// The gamepad binding is compared only when the release came from a gamepad
					// and a gamepad is connected on PC. Otherwise the keyboard binding is used.
					if (gamepad != null && GenericGamepadInput.IsGamePadConnectedOnPC())
					{
						hotkeyId = abilityData.TriggersWithHotkey_ControllerForPC;
					}
					if (hotkeyId == id)
					{
						component.StopChanneling();
					}
				}
			}
		}
	}

	/// <summary>
	/// Routes a press by priority: an active tutorial first, then the options screen, then the
	/// end-of-match menu, then in-game play.
	/// </summary>
	public void PerformActionDown(HotkeyId id, GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
	{
		bool isKeyboardInput = gamepad == null;
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial())
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.PerformAction(id, gamepad);
		}
		else if (SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible())
		{
			SingletonMonoBehaviour<OptionsManager>.Instance.PerformAction(id, buttonId, gamepad);
			// If this press closed the options screen, the flag makes its matching release do
			// nothing in game.
			if (!SingletonMonoBehaviour<OptionsManager>.Instance.IsVisible())
			{
				JustClosedTutorial = true;
			}
		}
		else
		{
			if (SingletonMonoBehaviour<TutorialManager>.Instance.IsThereActiveTutorial())
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.PerformAction(id, gamepad);
			}
			// The end-of-match menu: Down and Up move the menu selection, while Menu and Main
			// confirm, and Left and Right are ignored.
			if (SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.CompletedAndReadyToExit)
			{
				switch (id)
				{
				case HotkeyId.MoveLeft:
				case HotkeyId.MoveRight:
					break;
				case HotkeyId.MoveDown:
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuSelector, SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuButtons, SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuRoot, false, true, true);
					break;
				case HotkeyId.MoveUp:
					SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuSelector, SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuButtons, SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuRoot, true, true, true);
					break;
				case HotkeyId.Menu:
				case HotkeyId.MainActionButton:
					// Changing state first means later presses no longer enter this branch, so one
					// confirm starts only one scene load.
					SingletonMonoBehaviour<GameServer>.Instance.State = GameServer.StateId.DoNothingJustWait;
					// A win in a final match loads that culture's outro scene. Any other win
					// returns to the village.
					if (SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.WasVictorious && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.RomanMatch12)
					{
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("Outro");
						break;
					}
					if (SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.WasVictorious && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.GreekMatch12)
					{
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("GreekOutro");
						break;
					}
					if (SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.WasVictorious && SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.MatchId == PlayerProfile.MatchId.AfrikanMatch12)
					{
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadOutroAfterArena("AfrikanOutro");
						break;
					}
					if (SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.WasVictorious)
					{
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
						break;
					}
					// After a defeat, the first menu button means retry, unless Menu was pressed,
					// which goes to the village. Retry carries the last god bonus, meal and pet
					// meal bonuses into the campaign before it reloads the arena.
					if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.MenuButtons[0])
					{
						if (id == HotkeyId.Menu)
						{
							SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
							break;
						}
						SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GodBonusId = GameCompletedTriggerRef.LastGodBonus;
						SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.ActiveMeal = GameCompletedTriggerRef.LastMealUsedInBattle;
						SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.PetBonuses.AddRange(GameCompletedTriggerRef.LastMealForPet);
						SingletonMonoBehaviour<GameSceneManager>.Instance.ReloadArena(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ArenaScene);
					}
					else
					{
						SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
					}
					break;
				}
			}
			else
			{
				// Outside Playing, in-game presses do nothing.
				if (SingletonMonoBehaviour<GameServer>.Instance.State == GameServer.StateId.CompletedAndWillAutoExit || SingletonMonoBehaviour<GameServer>.Instance.State != GameServer.StateId.Playing)
				{
					return;
				}
				if (MyActiveCharacter != null)
				{
					if (gamepad != null && (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton || id == HotkeyId.ThirdActionButton || id == HotkeyId.FourthActionButton || id == HotkeyId.FifthActionButton || id == HotkeyId.SixthActionButton || id == HotkeyId.SeventhActionButton || id == HotkeyId.EighthActionButton))
					{
						id = SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadHotkeyFromButton(buttonId);
					}
					// Repeated stick-movement events are not recorded. Holding the stick would
					// otherwise fill the history with moves and break any sequence typed during
					// it.
					if (specialId != GamepadButtonSpecialId.JoystickContinuedMovement || (id != HotkeyId.MoveDown && id != HotkeyId.MoveLeft && id != HotkeyId.MoveRight && id != HotkeyId.MoveUp))
					{
						HotkeyHistory.Add(new HotkeyPressData
						{
							Key = id,
							Time = UnityEngine.Time.time
						});
					}
					// The combo context comes from the avatar's state. If the avatar is both
					// running and blocking, running wins.
					ComboHotkeyId comboHotkeyId = ComboHotkeyId.None;
					if (PlayerRef.MyAvatar.IsInModifiedState(ModifiedStateId.IsRunning))
					{
						comboHotkeyId = ComboHotkeyId.RunMustBeActive;
					}
					else if (PlayerRef.MyAvatar.IsInModifiedState(ModifiedStateId.Blocking))
					{
						comboHotkeyId = ComboHotkeyId.BlockMustBeActive;
					}
					switch (id)
					{
					case HotkeyId.Menu:
						SingletonMonoBehaviour<OptionsManager>.Instance.Show();
						break;
					case HotkeyId.FifthActionButton:
						if (SingletonMonoBehaviour<UIUltimate>.Instance.IsUltimatePossible())
						{
							PlayerRef.UseUltimate();
						}
						break;
					// If no ability takes the press, a forward attack is made in the last facing.
					// Movement is then blocked for the next UpdateMovement, so no move is sent in
					// that pass.
					case HotkeyId.MainActionButton:
						WasMovingLastFrame = false;
						if (!CastSpell(isKeyboardInput, gamepad, id, comboHotkeyId))
						{
							BlockAllMovementInputUntilNextFrame = true;
							PlayerRef.MakeForwardAttack(LastKnownDirectionBasedOnInput);
						}
						break;
					// These buttons only cast. Nothing happens when no ability matches.
					case HotkeyId.SecondaryActionButton:
					case HotkeyId.ThirdActionButton:
					case HotkeyId.FourthActionButton:
					case HotkeyId.SixthActionButton:
					case HotkeyId.SeventhActionButton:
					case HotkeyId.EighthActionButton:
						CastSpell(isKeyboardInput, gamepad, id, comboHotkeyId);
						WasMovingLastFrame = false;
						break;
					}
				}
				else if (id == HotkeyId.Menu)
				{
					SingletonMonoBehaviour<OptionsManager>.Instance.Show();
				}
			}
		}
	}

	/// <summary>
	/// Three passes over the memorized slots, in priority order, and the first match returns true.
	/// Pass one handles the special channeling button, pass two handles sequence, trigger-held and
	/// combo-state abilities, and pass three handles plain bindings. A false result lets the main
	/// action fall back to a forward attack.
	/// </summary>
	public bool CastSpell(bool isKeyboardInput, GamepadInput gamepad, HotkeyId id, ComboHotkeyId comboHotkey = ComboHotkeyId.None)
	{
		Creature component = MyActiveCharacter.GetComponent<Creature>();
		List<MemorizedAbility> memorizedAbilities = component.MemorizedAbilities;
		for (int i = 0; i < memorizedAbilities.Count; i++)
		{
			MemorizedAbility memorizedAbility = memorizedAbilities[i];
			// If any non-passive ability has a special channeling button while the creature is
			// channeling, then Sixth on gamepad or Fourth on keyboard raises the special event on
			// the last cast ability instead of casting. That last cast ability need not be the one
			// whose flag matched.
			if (memorizedAbility.DataRef.CastMethod != SuperAbilityCastMethodId.Passive && memorizedAbility.DataRef.HasSpecialComboButtonWhenChanneling)
			{
				if (component.State == StateId.UseAbility && component.SubState == CreatureSubStateId.Channeling && component.LastAbilityCasted != null && ((gamepad != null && id == HotkeyId.SixthActionButton) || (gamepad == null && id == HotkeyId.FourthActionButton)))
				{
					component.LastAbilityCasted.RaiseEvent(GameServerObjectEventId.UseSpecialComboButtonPower, null);
					return true;
				}
			}
		}
		for (int num = 0; num < memorizedAbilities.Count; num++)
		{
			MemorizedAbility memorizedAbility = memorizedAbilities[num];
			if (memorizedAbility.DataRef.CastMethod == SuperAbilityCastMethodId.Passive)
			{
				continue;
			}
			HotkeyId triggersWithHotkey_Keyboard = memorizedAbility.DataRef.TriggersWithHotkey_Keyboard;
			HotkeyId[] triggersWithHotkeyHistory_Keyboard = memorizedAbility.DataRef.TriggersWithHotkeyHistory_Keyboard;
			// Gamepad presses use the controller bindings for both the final hotkey and the
			// sequence prefix.
			if (!isKeyboardInput && gamepad != null)
			{
				triggersWithHotkey_Keyboard = memorizedAbility.DataRef.TriggersWithHotkey_ControllerForPC;
				triggersWithHotkeyHistory_Keyboard = memorizedAbility.DataRef.TriggersWithHotkeyHistory_ControllerForPC;
			}
			// The required sequence is the ability's prefix plus its final hotkey.
			// PerformActionDown already added the current press, so the tail includes it. For
			// history [Second at 5.0, Third at 5.3], a prefix [Second] and trigger Third match,
			// with a gap of 0.3.
			if (triggersWithHotkeyHistory_Keyboard != null && triggersWithHotkeyHistory_Keyboard.Length != 0)
			{
				List<HotkeyId> list = new List<HotkeyId>(triggersWithHotkeyHistory_Keyboard);
				list.Add(triggersWithHotkey_Keyboard);
				if (DoesHistoryHaveSequence(list.ToArray()))
				{
					SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(num, new ServerAbilityCastTargetData
					{
						Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
						TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position,
						ActiveCombo = comboHotkey
					});
					return true;
				}
			}
			else
			{
				// Abilities bound to a held trigger fire when the analog trigger is at least half
				// pressed and the pressed hotkey matches. Left is checked before right.
				if (gamepad != null && memorizedAbility.DataRef.MustHoldLeftTriggerForGamepads && gamepad.LeftTrigger >= 0.5f && triggersWithHotkey_Keyboard == id)
				{
					SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(num, new ServerAbilityCastTargetData
					{
						Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
						TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position,
						ActiveCombo = comboHotkey
					});
					return true;
				}
				if (gamepad != null && memorizedAbility.DataRef.MustHoldRightTriggerForGamepads && gamepad.RightTrigger >= 0.5f && triggersWithHotkey_Keyboard == id)
				{
					SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(num, new ServerAbilityCastTargetData
					{
						Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
						TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position,
						ActiveCombo = comboHotkey
					});
					return true;
				}
			}
			// This pass runs before the plain pass, so an ability tied to running or blocking wins
			// over a plain ability on the same hotkey, even one in an earlier slot. For example,
			// with slot 0 plain on Second and slot 2 needing RunMustBeActive on Second, running
			// casts slot 2.
			if (triggersWithHotkey_Keyboard == id && memorizedAbility.DataRef.TriggersAsCombo != ComboHotkeyId.None && (memorizedAbility.DataRef.TriggersAsCombo == comboHotkey || memorizedAbility.DataRef.AlternativeTriggersAsCombo == comboHotkey) && triggersWithHotkeyHistory_Keyboard.Length == 0)
			{
				SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(num, new ServerAbilityCastTargetData
				{
					Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
					TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position,
					ActiveCombo = comboHotkey
				});
				return true;
			}
		}
		// Plain bindings with no prefix. On gamepad, abilities that need a held trigger are
		// excluded here, so they fire only through the trigger check above.
		for (int j = 0; j < memorizedAbilities.Count; j++)
		{
			MemorizedAbility memorizedAbility = memorizedAbilities[j];
			if (memorizedAbility.DataRef.CastMethod == SuperAbilityCastMethodId.Passive || (gamepad != null && (memorizedAbility.DataRef.MustHoldLeftTriggerForGamepads || memorizedAbility.DataRef.MustHoldRightTriggerForGamepads)))
			{
				continue;
			}
			HotkeyId triggersWithHotkey_Keyboard2 = memorizedAbility.DataRef.TriggersWithHotkey_Keyboard;
			HotkeyId[] triggersWithHotkeyHistory_Keyboard2 = memorizedAbility.DataRef.TriggersWithHotkeyHistory_Keyboard;
			if (gamepad != null)
			{
				triggersWithHotkey_Keyboard2 = memorizedAbility.DataRef.TriggersWithHotkey_ControllerForPC;
				triggersWithHotkeyHistory_Keyboard2 = memorizedAbility.DataRef.TriggersWithHotkeyHistory_ControllerForPC;
			}
			if (triggersWithHotkey_Keyboard2 == id && (memorizedAbility.DataRef.TriggersAsCombo == ComboHotkeyId.None || memorizedAbility.DataRef.TriggersAsCombo == comboHotkey || memorizedAbility.DataRef.AlternativeTriggersAsCombo == comboHotkey) && triggersWithHotkeyHistory_Keyboard2.Length == 0)
			{
				SingletonMonoBehaviour<InputManager>.Instance.PlayerRef.UseAbility(j, new ServerAbilityCastTargetData
				{
					Caster = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>(),
					TargetLocation = SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.transform.position,
					ActiveCombo = comboHotkey
				});
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks whether the newest entries match the required keys in order. An empty array returns
	/// true, and a history shorter than the array returns false.
	/// </summary>
	private bool DoesHistoryHaveSequence(HotkeyId[] hotkeysRequired)
	{
		if (HotkeyHistory.Count < hotkeysRequired.Length)
		{
			return false;
		}
		// Start index of the tail. With 7 entries and 2 required keys, entries 5 and 6 are
		// compared.
		int num = HotkeyHistory.Count - hotkeysRequired.Length;
		int count = HotkeyHistory.Count;
		for (int i = num; i < count; i++)
		{
			if (HotkeyHistory[i].Key != hotkeysRequired[i - num])
			{
				return false;
			}
			// Only neighbouring presses are timed, so the whole sequence may take longer than
			// ComboMaxTime. Presses at 0.0, 0.3 and 0.6 pass.
			if (i > num && !AreHotkeyCombosWithinTime(HotkeyHistory[i], HotkeyHistory[i - 1]))
			{
				return false;
			}
		}
		return true;
	}
}
