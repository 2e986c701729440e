/*
 * Drives an intro or outro video scene and decides which scene comes after it. Gamepad presses,
 * subscribed in Awake and removed in OnDestroy, and keyboard hotkeys polled in Update both go to
 * PerformAction. When ManuallyEndThis is set, a main or secondary action ends the scene through
 * OnAnimationCompleted, which waits a frame in DelayExit and then loads the next scene chosen from
 * the flags.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class VideoSceneManager : SingletonMonoBehaviour<VideoSceneManager>
{
    /// <summary>
    /// Only read when PlayFirstGame is false, since PlayFirstGame wins in DelayExit.
    /// </summary>
    public bool LoadVillageOnEndOfOutro;
    public bool PlayFirstGame;
    
    public TextMeshProUGUI StoryTextUI;

    public float PlayFirstSceneAfterSmallDelay;

    /// <summary>
    /// Removes the same handler Awake added, so the gamepad stops calling into this destroyed
    /// object.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (SingletonMonoBehaviour<GamepadManager>.Instance != null)
        {
            if (SingletonMonoBehaviour<GamepadManager>.Instance != null)
            {
                if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
                {
                    SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);
                }
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Subscribes only if a primary gamepad exists at Awake.
        if (SingletonMonoBehaviour<GamepadManager>.Instance != null)
        {
            if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
            {
                SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
            }
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// One-shot gate: PerformAction clears it before ending, so a second press cannot start another
    /// exit.
    /// </summary>
    public bool ManuallyEndThis;

    // Update is called once per frame
    void Update()
    {
        // Each hotkey whose action is down this frame goes to PerformAction, with no gamepad.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance != null && SingletonMonoBehaviour<PlayerProfile>.Instance.Data != null && SingletonMonoBehaviour<KeyboardInputManager>.Instance != null)
        {
            for (int i = 0; i < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; i++)
            {
                if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId))
                {
                    PerformAction(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId);
                }
            }
        }
    }

    public void OnAnimationCompleted()
    {
        StartCoroutine(DelayExit());
    }

    IEnumerator DelayExit()
    {
        // Waits one frame before loading the next scene.
        yield return null;

        // Intro: when it was opened from the main menu, clears that static flag and returns to the
        // menu; otherwise loads the active match's arena scene.
        if (PlayFirstGame == true)
        {
            if (UIMainMenu.IsPlayingIntroFromMainMenu == true)
            {
                UIMainMenu.IsPlayingIntroFromMainMenu = false;
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromIntro();
            }
            else
            {
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadGameFromIntro(SingletonMonoBehaviour<ArenaBattleGenerator>.Instance.ActiveMatch.ArenaScene);
            }
        }
        else
        {
            if (LoadVillageOnEndOfOutro == true)
            {
                // Outro leading to the village: ArriveId records the outro as the arrival route
                // before the load starts.
                VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro;
                SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromOutroScene(gameObject.scene.name);
            }
            else
            {
                // Other outros go to the menu, with a separate load for the OutroDeath scene.
                if (gameObject.scene.name == GameSceneManager.OutroDeath)
                {
                    // Only Defeated in Lion Difficulty
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromOutroDeath();
                }
                else
                {
                    SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromOutro();
                }
            }
        }
    }

    /// <summary>
    /// A and B both map to the main action, START to Menu and the D-pad to the move hotkeys; other
    /// buttons are ignored.
    /// </summary>
    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
    {
        switch (buttonId)
        {
            case GamepadButtonId.A_or_CROSS:
            case GamepadButtonId.B_or_CIRCLE:
            {
                PerformAction(HotkeyId.MainActionButton, gamepad);
                break;
            }

            case GamepadButtonId.START:
            {
                PerformAction(HotkeyId.Menu, gamepad);
                break;
            }

            case GamepadButtonId.UP:
            {
                PerformAction(HotkeyId.MoveUp, gamepad);
                break;
            }

            case GamepadButtonId.DOWN:
            {
                PerformAction(HotkeyId.MoveDown, gamepad);
                break;
            }

            case GamepadButtonId.LEFT:
            {
                PerformAction(HotkeyId.MoveLeft, gamepad);
                break;
            }

            case GamepadButtonId.RIGHT:
            {
                PerformAction(HotkeyId.MoveRight, gamepad);
                break;
            }
        }
    }

    /// <summary>
    /// Only the main and secondary actions do anything here, and only while ManuallyEndThis is set.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadInput gamepad = null)
    {
        if (id == HotkeyId.MainActionButton || id == HotkeyId.SecondaryActionButton)
        {
            if (ManuallyEndThis == true)
            {
                ManuallyEndThis = false;
                OnAnimationCompleted();
                return;
            }
        }
    }
}
