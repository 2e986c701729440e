/*
 * Runs the outro scene as a sequence of pages under one root, where exactly one child is active at
 * a time. Awake shows page 0 and subscribes to the primary gamepad, and OnDestroy removes that
 * subscription again. Gamepad buttons and keyboard hotkeys polled in Update both go through
 * PerformAction. Only the main action button has an effect: it calls GoToNextIntroductionPage,
 * which finds the active page and either shows the next one or leaves the scene from the last
 * page. Start shows the campaign's summed score and deletes a Lion-difficulty campaign.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// UI for Campaign LVL00 (OUTRO) intro text etc
/// </summary>
public class UIOutro : MonoBehaviour
{
    public GameObject IntroductionScreen;
    public GameObject IntroductionPageIndex;
    public GameObject IntroductionPagesRoot;

    /// <summary>
    /// When true, finishing the last page loads the village instead of returning to a menu.
    /// </summary>
    public bool LoadVillageOnEndOfOutro;

    public GameObject FinalScoreText;


    /// <summary>
    /// Removes the handler that Awake added, so the gamepad event does not keep calling into a
    /// destroyed object.
    /// </summary>
    protected void OnDestroy()
    {
        if (SingletonMonoBehaviour<GamepadManager>.Instance != null && SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
        {
            SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Remove(OnPrimaryGamepadButtonDown);
        }
    }

    private void Awake()
    {
        // Page 0 has to be active before the first button press, because GoToNextIntroductionPage
        // works out the current page by looking for an active child.
        IntroductionScreen.SetActive(true);
        SetIntroductionPageIndex(0);

        if (SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad != null)
        {
            SingletonMonoBehaviour<GamepadManager>.Instance.PrimaryGamepad.OnButtonDownEvent.Add(OnPrimaryGamepadButtonDown);
        }
    }

    void Start()
    {
        if (FinalScoreText != null)
        {

            // The final score is the sum of BestScoreSoFar over every attempted match. For
            // example, matches with best scores of 120 and 80 show "Final Score: 200".
            int score = 0;
            for (int i = 0; i < SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Count; i++)
            {
                score += SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches[i].BestScoreSoFar;
            }
            FinalScoreText.GetComponent<TextMeshProUGUI>().text = "Final Score: " + score.ToString();
        }

        // This runs after the score has been summed, so the text is built from the campaign before
        // a Lion campaign's slot is deleted and the profile is saved.
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Difficulty == ProfileDifficultyId.Lion)
        {
            SingletonMonoBehaviour<PlayerProfile>.Instance.DeleteCampaign(SingletonMonoBehaviour<PlayerProfile>.Instance.GetActiveCampaignSlotIndex());
            SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
        }


    }




    /// <summary>
    /// Polls each configured hotkey every frame while profile data exists. Keyboard input passes a
    /// null gamepad to PerformAction.
    /// </summary>
    void Update()
    {
        if (SingletonMonoBehaviour<PlayerProfile>.Instance.Data != null)
        {
            if (SingletonMonoBehaviour<KeyboardInputManager>.Instance != null)
            {
                for (int i = 0; i < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; i++)
                {
                    if (SingletonMonoBehaviour<KeyboardInputManager>.Instance.IsKeyboardActionDown(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId))
                    {
                        PerformAction(SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[i].ActionId, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Converts to the appropriate HotkeyId and then calls PerformAction. This
    /// is just a layer for converting a button click to a HotkeyId. The reason this
    /// is in the input subsystem is to convert unique measures (like dpad left) into something consistent (HotkeyId.MoveLeft) that
    /// the rest of the game can use.
    /// </summary>
    public void OnPrimaryGamepadButtonDown(GamepadButtonId buttonId, GamepadInput gamepad, GamepadButtonSpecialId specialId)
    {
        // A and B both count as the main action. Start and the d-pad map to hotkeys that
        // PerformAction ignores in this scene, and unlisted buttons do nothing.
        switch (buttonId)
        {
            case GamepadButtonId.A_or_CROSS:
            case GamepadButtonId.B_or_CIRCLE:
                PerformAction(HotkeyId.MainActionButton, gamepad);
                break;
            case GamepadButtonId.START:
                PerformAction(HotkeyId.Menu, gamepad);
                break;
            case GamepadButtonId.UP:
                PerformAction(HotkeyId.MoveUp, gamepad);
                break;
            case GamepadButtonId.DOWN:
                PerformAction(HotkeyId.MoveDown, gamepad);
                break;
            case GamepadButtonId.LEFT:
                PerformAction(HotkeyId.MoveLeft, gamepad);
                break;
            case GamepadButtonId.RIGHT:
                PerformAction(HotkeyId.MoveRight, gamepad);
                break;
        }
    }

    public void PerformAction(HotkeyId id, GamepadInput gamepad)
    {
        switch (id)
        {
            case HotkeyId.MainActionButton:
                GoToNextIntroductionPage();
                break;
        }
    }


    /// <summary>
    /// Advances to the next page, or leaves the outro when on the last page
    /// </summary>
    void GoToNextIntroductionPage()
    {
        // Scans for the first active page. With three pages, if page 2 is active it is the last
        // one and the scene is left; if page 0 is active, page 1 is shown instead.
        for (int a = 0; a < IntroductionPagesRoot.transform.childCount; a++)
        {
            if (IntroductionPagesRoot.transform.GetChild(a).gameObject.activeInHierarchy)
            {
                if (a == IntroductionPagesRoot.transform.childCount - 1)//if on last page
                {
                    // Load Village Scene
                    if (LoadVillageOnEndOfOutro)
                    {
                        // The arrival id is set before the load, so the village knows it is being
                        // entered from this outro.
                        VillageActionsManager.ArriveId = VillageActionsManager.ArriveAtCityFromWhereId.FromGreekOrAfrikanOutro;
                        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromOutroScene(
                            this.gameObject.scene.name);
                    }
                    else
                    {
                        // The death outro and the normal outro return to the menu through
                        // different loaders, chosen by this scene's name.
                        if (this.gameObject.scene.name == GameSceneManager.OutroDeath)
                        {
                            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromOutroDeath();
                        }
                        else
                        {
                            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromOutro();
                        }
                    }
                }
                else//go to next page
                {
                    SetIntroductionPageIndex(a + 1);
                }
                // Stops after the first active page, so one press moves forward by at most one
                // page even though the next page is now active.
                break;
            }
        }
    }



    /// <summary>
    /// Sets the intro screen to a given index
    /// </summary>
    void SetIntroductionPageIndex(int index)
    {
        //turn off all images
        for (int i = 0; i < IntroductionPagesRoot.transform.childCount; i++)
        {
            // Every page is deactivated before the chosen one is turned on, which keeps exactly
            // one page active. An index outside the child range throws at GetChild.
            IntroductionPagesRoot.transform.GetChild(i).gameObject.SetActive(false);
        }

        //turn on appropriate image
        IntroductionPagesRoot.transform.GetChild(index).gameObject.SetActive(true);

        // If the page has a storyboard, all of its sub-events are hidden and the first one is
        // applied. This sets the page's starting text and the objects it shows.
        UIStoryboardAnimation animation = IntroductionPagesRoot.transform.GetChild(index).GetComponent<UIStoryboardAnimation>();

        if(animation!=null)
        {
            if(animation.SubEvents!=null && animation.SubEvents.Length>0)
            {
                animation.ResetSubevents();
                animation.SubEvents[0].Apply(animation);
            }
        }
    }


}
