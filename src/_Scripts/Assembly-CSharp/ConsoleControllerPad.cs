using UnityEngine;

/// <summary>
/// This is the base for gamepad input. Subclasses receive presses through OnButtonDown and stick
/// values through UpdateLeftJoypad and UpdateRightJoypad.
/// </summary>
public abstract class ConsoleControllerPad : MonoBehaviour {



    public enum GamepadButtonId {
        A,
        B,
        X,
        Y,
        START,
        SELECT,
        LEFT,
        UP,
        RIGHT,
        DOWN,
        LEFTBUMPER,
        RIGHTBUMPER,
        TOPRIGHT,
        TOPLEFT,
        BOTTOMRIGHT,
        BOTTOMLEFT,

        // For section tabs
        LEFTSTICK,
        RIGHTSTICK,
    }

    /// <summary>
    /// Since the GetKeyDown method only detects once, then we need to simulate pressing down multiple times (to make sense for the user).
    /// This variable handles the calculation of when the counter has reached a point where we can fire a keydown event instead of each keyup
    /// event. This is done manually with the code below
    /// </summary>
    private float Cooldown = 0f;

    /// <summary>
    /// How much do we have to wait for the pad to be ready to press a direction again
    /// </summary>
    private float CooldownForPadPress = 0.12f;


    private float LastHorizontal = 0f;
    private float LastVertical = 0f;

    public Vector2 LeftPad {
        get; private set;
    }
    public Vector2 LeftStick {
        get; private set;
    }
    public Vector2 RightStick {
        get; private set;
    }

    /// <summary>
    /// Once this frame has been handled for all behaviours we check this variable to send messages for the back action
    /// </summary>
    public bool HadGamepadBackButtonDownThisFrame;

    private void Start () {
    }

    protected virtual void Update () {
        // Sticks use a 0.2 dead zone. The d-pad axes must pass 0.7 before they count as pressed.
        var treshold = 0.2f;
        var strongerTreshold = 0.7f;

        var h = Input.GetAxis ("Horizontal");
        var v = Input.GetAxis ("Vertical");

        var h2 = Input.GetAxis ("RHorizontal");
        var v2 = Input.GetAxis ("RVertical");

        var padX = Input.GetAxis ("PadX");
        var padY = Input.GetAxis ("PadY");

        //Control
        var a = Input.GetButtonDown ("Fire1");
        var b = Input.GetButtonDown ("Fire2");
        var x = Input.GetButtonDown ("Fire3");
        var y = Input.GetButtonDown ("Jump");

        var start = Input.GetButtonDown ("Start");
        var select = Input.GetButtonDown ("Back");

        var lb = Input.GetButtonDown ("LeftBumper");
        var rb = Input.GetButtonDown ("RightBumper");

        var rs = Input.GetButtonDown ("RightStickClick");
        var ls = Input.GetButtonDown ("LeftStickClick");

        // Important that this happens every frame inor der to reset the state for the UI code further down
        HadGamepadBackButtonDownThisFrame = b;

        var lp = new Vector2 (0f, 0f);
        if (padX > strongerTreshold) {
            lp.x = 1f;
        } else if (padX < -strongerTreshold) {
            lp.x = -1f;
        } else {
            lp.x = 0f;
        }

        // The PadY sign is inverted, so in LeftPad a y of 1 means up.
        if (padY > strongerTreshold) {
            lp.y = -1f;
        } else if (padY < -strongerTreshold) {
            lp.y = 1f;
        } else {
            lp.y = 0f;
        }

        LeftPad = lp;

        LeftStick = new Vector2 (h, v);
        RightStick = new Vector2 (h2, v2);

        // If we have held the pad for long enough we want to treat this as a repeated keydown-event and
        // Manually send a new keydown event since the GetKeyDown method only will trigger once even
        // though we have not released the pad.
        var hasCooledOff = false;

        // The cooldown runs down every frame, even without input. A held direction repeats every
        // 0.12 seconds, and a fresh press can wait up to that long before it fires.
        Cooldown -= Time.deltaTime;
        if (Cooldown <= 0f) {
            hasCooledOff = true;
            Cooldown = CooldownForPadPress;
        }

        if (hasCooledOff) {
            // Stick and d-pad share the same directions. A diagonal fires two directions in the
            // same frame.
            if (h <= -treshold || padX < -strongerTreshold) {
                OnButtonDown (GamepadButtonId.LEFT);
            }
            if (h >= treshold || padX > strongerTreshold) {
                OnButtonDown (GamepadButtonId.RIGHT);
            }
            if (v <= -treshold || padY > strongerTreshold) {
                OnButtonDown (GamepadButtonId.DOWN);
            }
            if (v >= treshold || padY < -strongerTreshold) {
                OnButtonDown (GamepadButtonId.UP);
            }
        }

        UpdateLeftJoypad (new Vector2 (h, v));
        UpdateRightJoypad (new Vector2 (h2, v2));

        LastHorizontal = h;
        LastVertical = v;

        // Buttons use GetButtonDown, so they fire once per press and never repeat like the
        // directions do.
        if (a) {
            OnButtonDown (GamepadButtonId.A);
        }
        if (b) {
            OnButtonDown (GamepadButtonId.B);
        }
        if (x) {
            OnButtonDown (GamepadButtonId.X);
        }
        if (y) {
            OnButtonDown (GamepadButtonId.Y);
        }

        if (start) {
            OnButtonDown (GamepadButtonId.START);
        }
        if (select) {
            OnButtonDown (GamepadButtonId.SELECT);
        }

        if (lb) {
            OnButtonDown (GamepadButtonId.LEFTBUMPER);
        }
        if (rb) {
            OnButtonDown (GamepadButtonId.RIGHTBUMPER);
        }

        if (ls) {
            OnButtonDown (GamepadButtonId.LEFTSTICK);
        }
        if (rs) {
            OnButtonDown (GamepadButtonId.RIGHTSTICK);
        }
    }

    protected bool IsMovementButton (GamepadButtonId id) {
        switch (id) {
            case GamepadButtonId.DOWN:
            case GamepadButtonId.LEFT:
            case GamepadButtonId.RIGHT:
            case GamepadButtonId.UP:
                return true;
            default:
                return false;
        }
    }

    protected virtual void UpdateLeftJoypad (Vector2 directionPressure) {

    }

    protected virtual void UpdateRightJoypad (Vector2 directionPressure) {

    }

    protected virtual void OnButtonDown (GamepadButtonId id) {

    }

    protected virtual void OnButtonContinuaslyDown (GamepadButtonId id) {

    }

    /// <summary>
    /// Used for detecting keyboard presses on an action level instead, we don't care what button that was pressed.
    /// </summary>
    protected bool IsKeyboardActionDown (HotkeyId id) {
        // Several hotkey entries may share one action. A KeyCode.None key counts as unbound, and
        // either the primary or the secondary key pressed this frame is enough.
        for (int i = 0; i < GameSettings.Instance.Options.Hotkeys.Count; i++) {
            if (id == GameSettings.Instance.Options.Hotkeys[i].ActionId) {
                if (GameSettings.Instance.Options.Hotkeys[i].KeyboardKey != KeyCode.None && Input.GetKeyDown (GameSettings.Instance.Options.Hotkeys[i].KeyboardKey)) {
                    return true;
                }
                // Or the other if we're looking fo the gamepad. I.e not defined in the settings as keyboard key
                else if (GameSettings.Instance.Options.Hotkeys[i].SecondaryKey != KeyCode.None && Input.GetKeyDown (GameSettings.Instance.Options.Hotkeys[i].SecondaryKey)) {
                    return true;
                }
            }
        }

        return false;
    }

    protected bool IsKeyboardButtonConstantlyDown (HotkeyId id) {
        // This is the same lookup as IsKeyboardActionDown, but it tests whether a key is held
        // rather than pressed this frame.
        for (int i = 0; i < GameSettings.Instance.Options.Hotkeys.Count; i++) {
            if (id == GameSettings.Instance.Options.Hotkeys[i].ActionId) {
                if (GameSettings.Instance.Options.Hotkeys[i].KeyboardKey != KeyCode.None && Input.GetKey (GameSettings.Instance.Options.Hotkeys[i].KeyboardKey)) {
                    return true;
                }
                // Or the other if we're looking fo the gamepad. I.e not defined in the settings as keyboard key
                else if (GameSettings.Instance.Options.Hotkeys[i].SecondaryKey != KeyCode.None && Input.GetKey (GameSettings.Instance.Options.Hotkeys[i].SecondaryKey)) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Specifically handles calling the menu with a back button. But only for the actionId that we wish to have it
    /// handled for.
    /// </summary>
    public bool IsGamepadBackForMenuHotkey (HotkeyId id) {
        // We are looking for the 'backspace' to be registered since its the same for gamepad & keyboard
        // The actual keydown for keyboard is handled by the UIMenu class (since not every class handling the default keyboard
        // menu actions have access to the IsKeyboardActionDown method in this class.
        if (id == HotkeyId.SecondaryActionButton && HadGamepadBackButtonDownThisFrame) {
            return true;
        }

        return false;
    }
}
