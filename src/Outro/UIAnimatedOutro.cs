/*
 * Runs a cutscene scene from start to end. On load it starts the music, shows the campaign's final
 * score and deletes a Lion campaign that has no lives left. Its first child can be switched on
 * after a delay. The scene ends through OnAnimationCompleted, which animation scenes call, or
 * through a player press that reaches PerformAction while ManuallyEndThis is set. DelayExit then
 * waits and picks the next scene from the flags. Keyboard hotkeys are polled in Update, and
 * gamepad presses arrive through a subscription made in Awake and removed in OnDestroy, so both
 * input paths lead into PerformAction.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class UIAnimatedOutro : SingletonMonoBehaviour<UIAnimatedOutro>
{
    public AudioSource MusicPlayer;

    /// <summary>
    /// When true, the end of the outro sends the game to the village; this flag is checked only
    /// when PlayFirstGame is false.
    /// </summary>
    public bool LoadVillageOnEndOfOutro;
    public bool PlayFirstGame;
    public GameObject FinalScoreText;

    public AudioClip Music;

    public float DelayExitTime = 1f;
    public float VolumeFadeSpeed = 1;
    /// <summary>
    /// When true, one main or secondary action press ends the scene early; PerformAction clears it
    /// so the end sequence starts only once.
    /// </summary>
    public bool ManuallyEndThis;

    public TextMeshProUGUI StoryTextUI;

    /// <summary>
    /// Seconds before the first child object is switched on; zero or less means Start never
    /// activates it.
    /// </summary>
    public float PlayFirstSceneAfterSmallDelay;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (GamepadManager.Instance != null && GamepadManager.Instance != null && GamepadManager.Instance.PrimaryGamepad != null)
        {
            // Removing the handler keeps the gamepad event from calling into this destroyed
            // object.
            GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (GamepadManager.Instance != null && GamepadManager.Instance.PrimaryGamepad != null)
        {
            // The handler is added only if a primary gamepad exists during Awake; a gamepad that
            // appears later is not hooked up here.
            GamepadManager.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
        }

        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayMusic(Music, 0f);
        }
    }

    private void Start()
    {
        if (PlayerProfile.Instance != null)
        {
            if (FinalScoreText != null && PlayerProfile.Instance.ActiveCampaign != null)
            {
                // Adds up each attempted match's best score, e.g. bests of 120 and 80 give "Final
                // Score: 200".
                int FinalScore = 0;
                for (int i = 0; i < PlayerProfile.Instance.ActiveCampaign.AttemptedMatches.Count; i++)
                {
                    FinalScore += PlayerProfile.Instance.ActiveCampaign.AttemptedMatches[i].BestScoreSoFar;
                }

                FinalScoreText.GetComponent<TextMeshPro>().text = "Final Score: " + FinalScore;
            }

            //cleanup file for lion battle mode if dead
            if (PlayerProfile.Instance.ActiveCampaign != null)
            {
                // A Lion campaign with zero or fewer lives is removed from its slot and the
                // profile is saved immediately, before any scene change.
                if (PlayerProfile.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion &&
                    PlayerProfile.Instance.ActiveCampaign.LionModeLives <= 0)
                {
                    PlayerProfile.Instance.DeleteCampaign(PlayerProfile.Instance.GetActiveCampaignSlotIndex());
                    PlayerProfile.Instance.SaveForUser();
                }
            }
        }

        if (PlayFirstSceneAfterSmallDelay > 0f)
        {
            StartCoroutine(StartDelayedExecution(PlayFirstSceneAfterSmallDelay));
        }
    }

    IEnumerator StartDelayedExecution(float time)
    {
        yield return new WaitForSeconds(time);

        transform.GetChild(0).gameObject.SetActive(true);
    }

    private void Update()
    {
        if (PlayerProfile.Instance != null && PlayerProfile.Instance.Data != null)
        {
            if (KeyboardInputManager.Instance != null)
            {
                // Checks every configured hotkey each frame; any pressed action goes through the
                // same PerformAction as the gamepad, with no gamepad passed.
                for (int i = 0; i < GameSettings.Instance.Options.Hotkeys.Count; i++)
                {
                    if (KeyboardInputManager.Instance.IsKeyboardActionDown(GameSettings.Instance.Options.Hotkeys[i].ActionId))
                    {
                        PerformAction(GameSettings.Instance.Options.Hotkeys[i].ActionId, null);
                    }
                }
            }
        }
    }

    public void OnAnimationCompleted()
    {
        StartCoroutine(DelayExit());
    }

    public IEnumerator LowerVolume()
    {
        // Lowers the volume by VolumeFadeSpeed per second, one step per frame, until it reaches
        // zero; at a speed of 1 a full-volume track fades in about one second. The loop ends
        // because AudioSource clamps volume at zero.
        while (MusicPlayer.volume > 0)
        {
            MusicPlayer.volume -= Time.deltaTime * VolumeFadeSpeed;
            yield return null;
        }
    }

    private IEnumerator DelayExit()
    {
        yield return new WaitForSeconds(DelayExitTime);

        // Stops the AudioSource on this object, which is the one the animation scenes seek and
        // play, before the next scene loads.
        if (GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Stop();
        }

        // The branches are tried in order: PlayFirstGame, then LoadVillageOnEndOfOutro, then the
        // death outro scene name, then the main menu by default.
        if (PlayFirstGame)
        {
            // An intro started from the main menu returns there and clears the flag; otherwise the
            // intro leads into the arena of the match already stored as ActiveMatch.
            if (UIMainMenu.IsPlayingIntroFromMainMenu)
            {
                UIMainMenu.IsPlayingIntroFromMainMenu = false;
                GameSceneManager.Instance.LoadMenuFromIntro();
            }
            else
            {
                GameSceneManager.Instance.LoadGameFromIntro(ArenaBattleGenerator.Instance.ActiveMatch.ArenaScene);
            }
        }
        else if (LoadVillageOnEndOfOutro)
        {
            // Set before loading so the village knows which arrival path to use.
            VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro;
            GameSceneManager.Instance.LoadVillageFromOutroScene(gameObject.scene.name);
        }
        else if (gameObject.scene.name == GameSceneManager.OutroDeath)
        {
            GameSceneManager.Instance.LoadMenuFromOutroDeath();
        }
        else
        {
            GameSceneManager.Instance.LoadMenuFromOutro();
        }
    }

    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
    {
        switch (buttonId)
        {
            case GamepadButtonId.A_or_CROSS:
            case GamepadButtonId.B_or_CIRCLE:
                //for immediate exiting via user press
                PerformAction(HotkeyId.MainActionButton, gamepad);
                break;
            case GamepadButtonId.START:
                PerformAction(HotkeyId.Menu, gamepad); break;
            case GamepadButtonId.UP:
                PerformAction(HotkeyId.MoveUp, gamepad); break;
            case GamepadButtonId.DOWN:
                PerformAction(HotkeyId.MoveDown, gamepad); break;
            case GamepadButtonId.LEFT:
                PerformAction(HotkeyId.MoveLeft, gamepad); break;
            case GamepadButtonId.RIGHT:
                PerformAction(HotkeyId.MoveRight, gamepad); break;
        }
    }

    /// <summary>
    /// Discerning the action taken
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadInput gamepad)
    {
        // Only the main and secondary actions do anything; any other id passes through the switch
        // with no effect.
        switch (id)
        {
            case HotkeyId.MainActionButton:
            case HotkeyId.SecondaryActionButton:
                if (ManuallyEndThis)
                {
                    // Cleared before the exit starts, so repeated presses cannot start DelayExit a
                    // second time.
                    ManuallyEndThis = false;
                    OnAnimationCompleted();
                }
                break;
        }
    }
}
