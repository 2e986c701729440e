/*
 * Runs a pause and options menu as a singleton. Show pauses the game when a game scene is loaded,
 * blurs and zooms the camera and opens the main submenu, and Hide saves settings and profile and
 * undoes those effects. All navigation goes through PerformAction, which acts on the first active
 * submenu root and moves a selector through SelectorManager, while HelperScrollHotkeysView keeps a
 * window of visible rows in ViewRectStartIndex and ViewRectEndIndex. Keyboard rebinding takes two
 * steps: PerformAction sets ListenForHotkeyPress and a label to pulse, then Update polls raw keys,
 * writes the binding and clears duplicates. Gamepad rebinding finishes inside PerformAction
 * through SetHotkeyForGamepad. Graphics dropdowns are stepped left and right into QualitySettings
 * and Screen, and audio steps are clamped to 0..10 and shown as percentages.
 */
using System;
using System.Collections.Generic;
using AlsaRa.Server;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The MainMenu_Buttons and Settings_Buttons arrays are read by fixed index through the properties
/// below, so their inspector order has to match those indices.
/// </summary>
public class OptionsManager : SingletonMonoBehaviour<OptionsManager> {

    /// <summary>
    /// Top-level object that Show and Hide switch on and off. IsVisible reports its
    /// activeInHierarchy state.
    /// </summary>
    public GameObject Root;

    /// <summary>
    /// PerformAction and SetDefaultSelectionForActiveSubMenu test these roots in a fixed order and
    /// act on the first active one. Each Show* method turns the main root off and ShowMainMenu
    /// turns the other four off, which keeps one submenu active at a time.
    /// </summary>
    public GameObject MainSubMenuRoot;
    public GameObject SettingsSubMenuRoot;
    public GameObject HotkeysSubMenuRoot;
    public GameObject AudioSubMenuRoot;
    public GameObject GamepadSubMenuRoot;
    
    /// <summary>
    /// AntialisingDropDown maps indices 0..3 to 0, 2, 4 and 8 samples. The anisotropic, VSync and
    /// texture quality dropdowns use their index directly as the QualitySettings value.
    /// </summary>
    public Dropdown AnimationSpeedDropdown;
    public Dropdown FullscreenDropDown;
    public Dropdown ResolutionDropdown;
    public Dropdown AntialisingDropDown;
    public Dropdown TextureQualityDropDown;
    public Dropdown AnisotropicTexturesDropDown;
    public Dropdown VSyncDropDown;

    /// <summary>
    /// Parallel to KeyboardHotkeyOrder. Entry i labels Hotkeys_Buttons[i + 1], because button 0 of
    /// that submenu is the reset-to-defaults row.
    /// </summary>
    List<string> HotkeyOrderNames = new List<string>();
    /// <summary>
    /// Parallel to GamepadHotkeyOrder in the same way, and labels Gamepad_Buttons[i + 1].
    /// </summary>
    List<string> GamepadHotkeyOrderNames = new List<string>();
    /// <summary>
    /// Lists which action each gamepad row rebinds. PerformAction reads it as GamepadHotkeyOrder[i
    /// - 1] for selected row i.
    /// </summary>
    List<HotkeyId> GamepadHotkeyOrder = new List<HotkeyId>();
    /// <summary>
    /// Lists which action each keyboard row rebinds. It is indexed with i - 1 for selected row i,
    /// matching the layout of HotkeyOrderNames.
    /// </summary>
    List<HotkeyId> KeyboardHotkeyOrder = new List<HotkeyId>();

    /// <summary>
    /// Selector marks the main menu buttons. SelectorFullLine marks rows in every submenu, and each
    /// Show* method turns one on and the other off.
    /// </summary>
    public GameObject Selector;
    public GameObject SelectorFullLine;

    /// <summary>
    /// In the Hotkeys and Gamepad arrays, element 0 is the row that restores default bindings. The
    /// remaining rows map to the order lists.
    /// </summary>
    public GameObject[] MainMenu_Buttons;
    public GameObject[] Settings_Buttons;
    public GameObject[] Audio_Buttons;
    public GameObject[] Hotkeys_Buttons;
    public GameObject[] Gamepad_Buttons;

    /// <summary>
    /// Canvas passed to SelectorManager for every selector move, and to the screen fader in Show.
    /// </summary>
    public GameObject SelectorRootCanvas;

    public GameObject HotkeysScrollRect;
    public GameObject HotkeysContentLayout;

    /// <summary>
    /// Scroll hint arrows. ResetScrollView and HelperScrollHotkeysView hide both first, then turn
    /// on only those that apply.
    /// </summary>
    public GameObject ArrowCanScrollUp;
    public GameObject ArrowCanScrollDown;

    public GameObject ArrowMoreOptionsLeft;
    public GameObject ArrowMoreOptionsRight;

    /// <summary>
    /// Filled by LoadResolutions in the same order as the ResolutionDropdown options, so a dropdown
    /// index picks the matching Resolution.
    /// </summary>
    List<Resolution> AvailableResolutions = new List<Resolution>();

    /// <summary>
    /// A non-null value means rebinding mode is on for that action. ListenForHotKeyTextToAnimate is
    /// the label pulsed meanwhile. Every path that ends listening sets the label's alpha back to 1
    /// and clears both fields together.
    /// </summary>
    HotkeyId? ListenForHotkeyPress = null;
    GameObject ListenForHotKeyTextToAnimate;
    /// <summary>
    /// Direction of the alpha pulse in Update. It flips at 0.3 and at 1.0.
    /// </summary>
    bool IsAnimatingDown = false;
    /// <summary>
    /// Set after a keyboard rebind so that PerformAction drops the next action it receives, once.
    /// </summary>
    bool IgnoreNextKeyPress = false;

    /// <summary>
    /// Half-open window of visible rows used by HelperScrollHotkeysView. Each Show* method resets
    /// it to the size used by that submenu's navigation.
    /// </summary>
    int ViewRectStartIndex = 0;
    int ViewRectEndIndex = 10;

    /// <summary>
    /// Index 0 of MainMenu_Buttons. Awake deactivates it, so the first active main button is chosen
    /// as default instead.
    /// </summary>
    GameObject ResumeMainButton {
        get {
            return MainMenu_Buttons[0];
        }
    }

    GameObject GraphicsMainButton {
        get {
            return MainMenu_Buttons[1];
        }
    }

    GameObject AudioMainButton {
        get {
            return MainMenu_Buttons[2];
        }
    }

    GameObject KeyboardMainButton {
        get {
            return MainMenu_Buttons[3];
        }
    }

    GameObject GamepadMainButton {
        get {
            return MainMenu_Buttons[4];
        }
    }

    /// <summary>
    /// Index 5. Awake deactivates it, and PerformAction has no branch for it.
    /// </summary>
    GameObject SwitchControllersMainButton {
        get {
            return MainMenu_Buttons[5];
        }
    }

    /// <summary>
    /// Index 6. With eight main buttons this is the element that Show hides when the menu scene is
    /// loaded.
    /// </summary>
    GameObject AbandonMainButton {
        get {
            return MainMenu_Buttons[6];
        }
    }

    /// <summary>
    /// Index 7. It calls OnExit.
    /// </summary>
    GameObject ExitGameMainButton {
        get {
            return MainMenu_Buttons[7];
        }
    }

    /// <summary>
    /// Fills the order lists and their display names by position, so entries in each pair of lists
    /// must line up. The gamepad list puts SixthActionButton before FifthActionButton, and uses
    /// EighthActionButton for the "Run" row where the keyboard list uses SeventhActionButton.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        KeyboardHotkeyOrder.Add(HotkeyId.MoveUp);
        KeyboardHotkeyOrder.Add(HotkeyId.MoveDown);
        KeyboardHotkeyOrder.Add(HotkeyId.MoveLeft);
        KeyboardHotkeyOrder.Add(HotkeyId.MoveRight);
        KeyboardHotkeyOrder.Add(HotkeyId.MainActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.SecondaryActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.ThirdActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.FourthActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.FifthActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.SixthActionButton);
        KeyboardHotkeyOrder.Add(HotkeyId.SeventhActionButton);

        HotkeyOrderNames.Add("Move Up");
        HotkeyOrderNames.Add("Move Down");
        HotkeyOrderNames.Add("Move Left");
        HotkeyOrderNames.Add("Move Right");
        HotkeyOrderNames.Add("Attack/Confirm");
        HotkeyOrderNames.Add("Block");
        HotkeyOrderNames.Add("Dodge Roll");
        HotkeyOrderNames.Add("Combo Button");
        HotkeyOrderNames.Add("Godpower");
        HotkeyOrderNames.Add("Use Store Item");
        HotkeyOrderNames.Add("Run");

        GamepadHotkeyOrder.Add(HotkeyId.MainActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.SecondaryActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.ThirdActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.FourthActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.SixthActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.FifthActionButton);
        GamepadHotkeyOrder.Add(HotkeyId.EighthActionButton);

        GamepadHotkeyOrderNames.Add("Attack");
        GamepadHotkeyOrderNames.Add("Block");
        GamepadHotkeyOrderNames.Add("Dodge Roll");
        GamepadHotkeyOrderNames.Add("Use Store Item");
        GamepadHotkeyOrderNames.Add("Combo Button");
        GamepadHotkeyOrderNames.Add("Godpower");
        GamepadHotkeyOrderNames.Add("Run");

        // Hides these two buttons for every later Show, since no shown code reactivates them.
        SwitchControllersMainButton.SetActive(false);
        ResumeMainButton.SetActive(false);
    }

    /// <summary>
    /// Fills the resolution dropdown and syncs the graphics dropdowns once at startup. Show syncs
    /// the quality dropdowns again each time it opens.
    /// </summary>
    void Start() {
        LoadResolutions();
        UpdateQualitySettingsForUI();
    }


    /// <summary>
    /// Does nothing without an active campaign. Otherwise it sets dinari, gladiator level and lion
    /// mode lives. For each match id 0 through 38 that GetMatch returns null for, it adds a record
    /// with one victory and one star, leaving existing records as they are, and then saves the
    /// profile.
    /// </summary>
    public void UnlockAll() {
        if ( SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign != null ) {
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.Dinari = 50000;
            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.MyGladiator.Level = 15;

            for (int i = 0; i < 39; i++ ) {
                PlayerProfile.CompletedMatchData data = SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.GetMatch((PlayerProfile.MatchId)i);

                if (data == null ) {
                    data = new PlayerProfile.CompletedMatchData();
                    data.Id = (PlayerProfile.MatchId)i;
                    data.TimesVictorious = 1;
                    data.StarRating = 1;

                    SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.AttemptedMatches.Add(data);
                }
            }

            SingletonMonoBehaviour<PlayerProfile>.Instance.ActiveCampaign.LionModeLives = 100;

            SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();
        }
    }

    /// <summary>
    /// Does work only while ListenForHotkeyPress is set. It pulses the waiting label, and in the
    /// keyboard submenu it captures the next accepted key press.
    /// </summary>
    void Update() {
        if (ListenForHotkeyPress != null) {
            Color animateColor = Color.white;

            if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                animateColor = ListenForHotKeyTextToAnimate.GetComponent<Text>().color;
            } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                animateColor = ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color;
            }

            // Alpha moves 1.5 per unscaled second between 0.3 and 1.0. Unscaled time is needed
            // because Show sets timeScale to 0 in game. Example: one sweep from 1.0 down to 0.3
            // takes 0.7 / 1.5, about 0.47 seconds.
            if (IsAnimatingDown) {
                animateColor.a -= Time.unscaledDeltaTime * 1.5f;

                if (animateColor.a <= 0.3f) {
                    animateColor.a = 0.3f;

                    IsAnimatingDown = false;
                }
            }
            else {
                animateColor.a += Time.unscaledDeltaTime * 1.5f;

                if (animateColor.a >= 1.0f) {
                    animateColor.a = 1.0f;

                    IsAnimatingDown = true;
                }
            }

            if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                ListenForHotKeyTextToAnimate.GetComponent<Text>().color = animateColor;
            } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color = animateColor;
            }
        
            // Keyboard capture runs only in the keyboard submenu. Gamepad bindings are captured in
            // PerformAction instead.
            if (!GamepadSubMenuRoot.activeInHierarchy &&
                 HotkeysSubMenuRoot.activeInHierarchy) {
                // Polls every KeyCode value below Mouse6, which includes keyboard keys and mouse
                // buttons Mouse0 to Mouse5 but no joystick buttons.
                for (int i=0; i<(int)KeyCode.Mouse6; i++) {
                    if ( Input.GetKeyDown( (KeyCode)i ) ) {
                        // Finds the settings entry for the listened action. Presses of the key
                        // bound to Delete or of the arrow keys fail this test, so they leave
                        // listening mode on. Actions Delete and Menu are never rebound here.
                        for (int x = 0; x < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; x++) {
                            if (SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].ActionId != HotkeyId.Delete &&
                                 SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].ActionId != HotkeyId.Menu &&
                                 SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].ActionId == ListenForHotkeyPress &&
                                 i != (int)SingletonMonoBehaviour<GameSettings>.Instance.GetActionKey(HotkeyId.Delete) &&
                                 i != (int)KeyCode.RightArrow &&
                                 i != (int)KeyCode.LeftArrow &&
                                 i != (int)KeyCode.UpArrow &&
                                 i != (int)KeyCode.DownArrow) {
                                
                                // Listening ends before the Menu check below, so pressing the Menu
                                // key cancels the rebind and leaves the old binding in place.
                                ListenForHotkeyPress = null;
                                // Prevents this same key press from also being handled as a menu
                                // action by PerformAction.
                                IgnoreNextKeyPress = true;

                                Color color = animateColor;

                                color.a = 1.0f;

                                if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                                    ListenForHotKeyTextToAnimate.GetComponent<Text>().color = color;
                                } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                                    ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color = color;
                                }

                                ListenForHotKeyTextToAnimate = null;

                                if (i == (int)SingletonMonoBehaviour<GameSettings>.Instance.GetActionKey(HotkeyId.Menu) ) {
                                    return;
                                }

                                // Writes the captured key as the primary key of the listened
                                // action.
                                SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].KeyboardKey = (KeyCode)i;

                                // Removes the new key from every other binding. The rebound entry
                                // loses a SecondaryKey equal to its new primary, and each other
                                // entry loses a matching primary or secondary, set to 0. Example:
                                // binding Space to Block while Attack uses Space leaves Attack
                                // with no primary key.
                                for (int z = 0; z < SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys.Count; z++) {
                                    if ( z == x ) {
                                        if ( SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].SecondaryKey == SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].KeyboardKey ) {
                                            SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].SecondaryKey = 0;
                                        }
                                    } else {
                                        if (SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].KeyboardKey == SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].KeyboardKey) {
                                            SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].KeyboardKey = 0;
                                        }
                                        if (SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].SecondaryKey == SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[x].KeyboardKey) {
                                            SingletonMonoBehaviour<GameSettings>.Instance.Options.Hotkeys[z].SecondaryKey = 0;
                                        }
                                    }
                                }
                                // Refreshes every row label so the new and cleared bindings show
                                // at once.
                                LoadAllHotkeysToControls();
                                return;
                            }
                        }
                    }
                }
            }
        }    
    }

    public bool IsVisible() {
        return Root.activeInHierarchy;
    }

    public void OnExit() {
        Application.Quit();
    }

    /// <summary>
    /// Closes the menu, which also saves and restores timeScale, before loading the village from
    /// the arena.
    /// </summary>
    public void OnAbandon() {
        Hide();

        SingletonMonoBehaviour<GameSceneManager>.Instance.LoadVillageFromGame(VillageActionsManager.ArriveAtCityFromWhereId.FromArena);
    }

    /// <summary>
    /// The window of 0..4 matches the maxItemsInView of 4 that PerformAction uses for audio rows.
    /// </summary>
    public void ShowAudio() {
        MainSubMenuRoot.SetActive(false);
        AudioSubMenuRoot.SetActive(true);

        Selector.SetActive(false);

        SelectorFullLine.SetActive(true);

        ViewRectStartIndex = 0;
        ViewRectEndIndex = 4;

        // The default selection is set before ResetScrollView, because ResetScrollView reads the
        // height of the selected button.
        SetDefaultSelectionForActiveSubMenu();
        ResetScrollView(Audio_Buttons[0].transform.parent.gameObject);
    }

    public void ShowSettings() {
        MainSubMenuRoot.SetActive( false );
        SettingsSubMenuRoot.SetActive(true );

        Selector.SetActive( false );

        SelectorFullLine.SetActive(true);

        ViewRectStartIndex = 0;
        ViewRectEndIndex = 4;

        SetDefaultSelectionForActiveSubMenu();
        // The content root is taken from the parent of the button that
        // SetDefaultSelectionForActiveSubMenu selected just above.
        ResetScrollView(SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.transform.parent.gameObject);
    }

    /// <summary>
    /// ResetScrollView hides both arrows, so the down arrow is turned on afterwards. The window
    /// 0..7 matches the maxItemsInView of 7 used for gamepad rows.
    /// </summary>
    public void ShowGamepad() {
        MainSubMenuRoot.SetActive(false);
        GamepadSubMenuRoot.SetActive(true);

        Selector.SetActive(false);

        SelectorFullLine.SetActive(true);

        SetDefaultSelectionForActiveSubMenu();

        // Labels are filled before ResetScrollView measures the rows.
        LoadAllHotkeysToControls();

        ResetScrollView(HotkeysContentLayout);

        ViewRectStartIndex = 0;
        ViewRectEndIndex = 7;

        ArrowCanScrollDown.SetActive(true);
    }

    /// <summary>
    /// Same sequence as ShowGamepad, but for the keyboard rows. The arrows are set explicitly after
    /// the scroll reset.
    /// </summary>
    public void ShowHotkeys() {
        MainSubMenuRoot.SetActive(false);
        HotkeysSubMenuRoot.SetActive(true);

        Selector.SetActive(false);

        SelectorFullLine.SetActive(true);

        SetDefaultSelectionForActiveSubMenu();

        LoadAllHotkeysToControls();

        ResetScrollView(HotkeysContentLayout);

        ArrowCanScrollUp.SetActive( false );
        ArrowCanScrollDown.SetActive( true );

        ViewRectStartIndex = 0;
        ViewRectEndIndex = 7;
    }

    /// <summary>
    /// Switches back to the arrow Selector and hides all four submenus. It is used both as the
    /// opening view in Show and as the back action from each submenu.
    /// </summary>
    public void ShowMainMenu() {
        MainSubMenuRoot.SetActive(true);
        SettingsSubMenuRoot.SetActive(false);
        HotkeysSubMenuRoot.SetActive(false);
        AudioSubMenuRoot.SetActive(false);

        GamepadSubMenuRoot.SetActive(false);

        Selector.SetActive(true);

        SelectorFullLine.SetActive(false);

        SetDefaultSelectionForActiveSubMenu();
        ResetScrollView(MainMenu_Buttons[0].transform.parent.gameObject);
    }

    /// <summary>
    /// Hide runs first so timeScale is restored before leaving. From the village it loads the menu
    /// scene. In a game it flags the result screen as an abandon and kills the active character
    /// with DeathType.Surrender. If neither scene is loaded, only Hide runs.
    /// </summary>
    public void QuitToMainMenuFromRome() {
        Hide();

        if ( SingletonMonoBehaviour<GameSceneManager>.Instance.IsVillageLoaded() ) {
            SingletonMonoBehaviour<GameSceneManager>.Instance.LoadMenuFromVillage();
        } else if (SingletonMonoBehaviour<GameSceneManager>.Instance.IsGameLoaded() ) {
            SingletonMonoBehaviour<UIVictoryDefeatMenu>.Instance.IsAbandon = true;
            SingletonMonoBehaviour<InputManager>.Instance.MyActiveCharacter.GetComponent<Creature>().Die(null, DeathType.Surrender, null);
        }
    }

    /// <summary>
    /// If a rebind is waiting, it is cancelled and the pulsing label is set back to full alpha
    /// before the menu closes.
    /// </summary>
    public void Hide() {
        if ( ListenForHotkeyPress != null ) {
            ListenForHotkeyPress = null;

            Color color = Color.white;

            if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                color = ListenForHotKeyTextToAnimate.GetComponent<Text>().color;
            } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                color = ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color;
            }

            color.a = 1.0f;

            if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                ListenForHotKeyTextToAnimate.GetComponent<Text>().color = color;
            } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color = color;
            }

            ListenForHotKeyTextToAnimate = null;
        }

        // Settings and the player profile are saved on every close, so changes made in any submenu
        // persist.
        SingletonMonoBehaviour<GameSettings>.Instance.Save();
        SingletonMonoBehaviour<PlayerProfile>.Instance.SaveForUser();

        // Undoes the pause that Show applies when a game scene is loaded.
        Time.timeScale = 1.0f;

        Root.SetActive( false );

        SingletonMonoBehaviour<WorldCameraManager>.Instance.DisableBlur(WorldCameraManager.BlurLayer.UIAndWorldBlur);
        SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.ZoomOut();

        // Puts back the selector state that Show stored in slot 1.
        SingletonMonoBehaviour<SelectorManager>.Instance.RestoreCurrentSelectorFromSlot1();
    }

    /// <summary>
    /// The current selector is saved first so that Hide can restore the selection that was active
    /// before the menu opened.
    /// </summary>
    public void Show() {
        SingletonMonoBehaviour<SelectorManager>.Instance.SaveCurrentSelectorToSlot1();

        // Hides the second-to-last main button while the menu scene is loaded and shows it
        // elsewhere.
        if (SingletonMonoBehaviour<GameSceneManager>.Instance.IsMenuLoaded()) {
            MainMenu_Buttons[MainMenu_Buttons.Length - 2].SetActive(false);
        } else {
            MainMenu_Buttons[MainMenu_Buttons.Length - 2].SetActive(true);
        }

        SingletonMonoBehaviour<WorldCameraManager>.Instance.EnableBlur(WorldCameraManager.BlurLayer.UIAndWorldBlur);
        SingletonMonoBehaviour<WorldCameraZoomEffect>.Instance.ZoomIn();

        SingletonMonoBehaviour<UIScreenFader>.Instance.PrepareToFadeFromBigToNormal(SelectorRootCanvas, null);
        SingletonMonoBehaviour<UIScreenFader>.Instance.FadeFromBigToNormal();

        // Pauses the game only when a game scene is loaded. The menu scene and the village keep
        // running.
        if (SingletonMonoBehaviour<GameSceneManager>.Instance.IsGameLoaded()) {
            Time.timeScale = 0.0f;
        }

        Root.SetActive(true);

        ShowMainMenu();

        SetDefaultSelectionForActiveSubMenu();

        // Refreshes the audio percentages and graphics dropdowns from current settings each time
        // the menu opens.
        LoadAudioSettingsOnTextboxes();
        UpdateQualitySettingsForUI();
    }
    public void OnAnimationSpeedChanged() {
    }

    /// <summary>
    /// Each audio step from 0 to 10 is multiplied by 10 and truncated to an integer for display.
    /// Example: a step of 7 shows "70%". The value sits in child 1 of each audio row.
    /// </summary>
    void LoadAudioSettingsOnTextboxes() {
        Audio_Buttons[0].transform.GetChild(1).GetComponent<Text>().text = ((int)(SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep*10.0f)).ToString() + "%";
        Audio_Buttons[1].transform.GetChild(1).GetComponent<Text>().text = ((int)(SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep*10.0f)).ToString() + "%";
        Audio_Buttons[2].transform.GetChild(1).GetComponent<Text>().text = ((int)(SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep*10.0f)).ToString() + "%";
        Audio_Buttons[3].transform.GetChild(1).GetComponent<Text>().text = ((int)(SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep*10.0f)).ToString() + "%";
    }

    /// <summary>
    /// Dropdown index 0 means fullscreen, and any other index means windowed, matching the mapping
    /// in LoadResolutions.
    /// </summary>
    public void OnFullscreenChanged() {
        if (FullscreenDropDown.value == 0) {
            Screen.fullScreen = true;
        }
        else {
            Screen.fullScreen = false;
        }

        Debug.Log("fullscren: " + Screen.fullScreen.ToString() + "_____" + FullscreenDropDown.value.ToString() );
    }

    /// <summary>
    /// Skips the change when no resolutions were loaded. Otherwise it applies the width and height
    /// at the dropdown index and keeps the current fullscreen mode.
    /// </summary>
    public void OnResolutionChanged() {
        if ( AvailableResolutions.Count > 0 ) {
            Screen.SetResolution(AvailableResolutions[ResolutionDropdown.value].width, AvailableResolutions[ResolutionDropdown.value].height, Screen.fullScreen);
        }
    }

    /// <summary>
    /// Maps the current anti-aliasing sample count back to a dropdown index. A count other than 0,
    /// 2, 4 or 8 leaves that dropdown unchanged.
    /// </summary>
    void UpdateQualitySettingsForUI() {
        if (QualitySettings.antiAliasing == 0) {
            AntialisingDropDown.value = 0;
        } else if (QualitySettings.antiAliasing == 2) {
            AntialisingDropDown.value = 1;
        } else if (QualitySettings.antiAliasing == 4) {
            AntialisingDropDown.value = 2;
        } else if (QualitySettings.antiAliasing == 8) {
            AntialisingDropDown.value = 3;
        }

        // Casts the AnisotropicFiltering enum to its integer value, so the dropdown options follow
        // the enum order.
        AnisotropicTexturesDropDown.value = (int)QualitySettings.anisotropicFiltering;

        VSyncDropDown.value = QualitySettings.vSyncCount;
        TextureQualityDropDown.value = QualitySettings.masterTextureLimit;
    }

    /// <summary>
    /// Sets the fullscreen dropdown to 0 for fullscreen and 1 for windowed. It then lists each
    /// entry of Screen.resolutions as "widthxheight" and selects the entry matching the current
    /// screen size.
    /// </summary>
    private void LoadResolutions() {
        if ( Screen.fullScreen ) {
            FullscreenDropDown.value = 0;
        } else {
            FullscreenDropDown.value = 1;
        }

        ResolutionDropdown.options.Clear();

        Resolution[] res = Screen.resolutions;

        if ( res != null ) {
            for (int i=0; i<res.Length; i++) {
                Resolution resol = res[i];

                AvailableResolutions.Add(resol);

                string resString = resol.width + "x" + resol.height;

                ResolutionDropdown.options.Add(new Dropdown.OptionData(resString));

                // When several entries share the current size, for example at different refresh
                // rates, the loop keeps overwriting the value, so the last match is the one
                // selected.
                if (resol.width == Screen.width && resol.height == Screen.height) {
                    ResolutionDropdown.value = i;
                }
            }
        }
        else {
            // Shows one placeholder option and adds nothing to AvailableResolutions, so
            // OnResolutionChanged does nothing afterwards.
            ResolutionDropdown.options.Add(new Dropdown.OptionData("Not Available"));
            ResolutionDropdown.value = 0;
        }
    }

    

    /// <summary>
    /// Settings_Buttons order: resolution, fullscreen, anti-aliasing, texture quality, anisotropic
    /// filtering, VSync. ModifyDropdown and PerformAction identify boxes through these properties.
    /// </summary>
    GameObject boxResolution {
        get {
            return Settings_Buttons[0];
        }
    }

    GameObject boxFullscren {
        get {
            return Settings_Buttons[1];
        }
    }

    GameObject boxAntialias {
        get {
            return Settings_Buttons[2];
        }
    }

    GameObject boxTextureQuality {
        get {
            return Settings_Buttons[3];
        }
    }

    GameObject boxAnisotropic {
        get {
            return Settings_Buttons[4];
        }
    }

    GameObject boxVSync {
        get {
            return Settings_Buttons[5];
        }
    }

    /// <summary>
    /// The main menu selects its first button with activeSelf set, which is never the Resume button
    /// since Awake hides it. The Settings submenu lets SelectorManager pick its first available
    /// row. Every other submenu selects row 0.
    /// </summary>
    public void SetDefaultSelectionForActiveSubMenu() {
        if ( MainSubMenuRoot.activeInHierarchy ) {
            for (int i=0; i<MainMenu_Buttons.Length; i++) {
                if (MainMenu_Buttons[i].activeSelf == true ) {
                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(Selector, MainMenu_Buttons[i], SelectorRootCanvas, true);
                    break;
                }
            }
        } else if ( SettingsSubMenuRoot.activeInHierarchy ) {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorToFirstAvailable(SelectorFullLine, Settings_Buttons, SelectorRootCanvas, true);
        } else if ( HotkeysSubMenuRoot.activeInHierarchy ) {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(SelectorFullLine, Hotkeys_Buttons[0], SelectorRootCanvas, true);
        } else if ( GamepadSubMenuRoot.activeInHierarchy ) {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(SelectorFullLine, Gamepad_Buttons[0], SelectorRootCanvas, true);
        } else if (AudioSubMenuRoot.activeInHierarchy) {
            SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectorTo(SelectorFullLine, Audio_Buttons[0], SelectorRootCanvas, true);
        }
    }

    /// <summary>
    /// True once the screen fader is no longer fading from big to normal. PerformAction ignores all
    /// input until then.
    /// </summary>
    public bool HasEnteredShopCompletely {
        get {
            return SingletonMonoBehaviour<UIScreenFader>.Instance.IsFadingFromBigToNormal == false;
        }
    }

    /// <summary>
    /// A null gamepad means the input came from the keyboard. Checks run in this order: fade not
    /// finished, a swallowed key press after a keyboard rebind, gamepad Menu, then the active
    /// submenu. So a gamepad Menu press closes the whole menu from any submenu, even during a
    /// gamepad rebind.
    /// </summary>
    public void PerformAction(HotkeyId id, GamepadButtonId triggerButton, GamepadInput gamepad) {
        if (HasEnteredShopCompletely == false) {
            return;
        }

        if ( IgnoreNextKeyPress ) {
            IgnoreNextKeyPress = false;
            return;
        }

        if (gamepad != null && id == HotkeyId.Menu) {
            Hide();

            return;
        }

        // In Audio, back is keyboard Menu or gamepad SecondaryActionButton. Left and right change
        // the value of the selected row.
        if ( AudioSubMenuRoot.activeInHierarchy ) {
            if (id == HotkeyId.Menu || (gamepad != null && id == HotkeyId.SecondaryActionButton) ) {
                ShowMainMenu();
            }
            else if ( id == HotkeyId.MoveUp ) {
                // The scroll helper runs before the selector moves, because it finds the current
                // row from the selection and adds the step itself.
                HelperScrollHotkeysView(-1, Audio_Buttons, Audio_Buttons[0].transform.parent.gameObject, 4);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SelectorFullLine, Audio_Buttons, SelectorRootCanvas, false, true, true);
            } else if ( id == HotkeyId.MoveDown ) {
                HelperScrollHotkeysView(1, Audio_Buttons, Audio_Buttons[0].transform.parent.gameObject, 4);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SelectorFullLine, Audio_Buttons, SelectorRootCanvas, false, true, true);
            }
            else if ( id == HotkeyId.MoveLeft ) {
                // Each press changes the selected channel by one step and clamps it to 0..10.
                // Example: left at 0 stays 0, and right at 10 stays 10.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx( SoundFxId.UISelectorMove );

                if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[0] ) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep--;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep, 0.0f, 10.0f);
                } else if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[1] ) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep--;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep, 0.0f, 10.0f);
                } else if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[2] ) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep--;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep, 0.0f, 10.0f);
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[3]) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep--;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep, 0.0f, 10.0f);
                }

                LoadAudioSettingsOnTextboxes();
            }
            else if ( id == HotkeyId.MoveRight ) {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx( SoundFxId.UISelectorMove );

                if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[0]) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep++;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.MusicVolumeStep, 0.0f, 10.0f);
                } else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[1]) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep++;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.AmbientStep, 0.0f, 10.0f);
                } else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[2]) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep++;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.SoundVolumeStep, 0.0f, 10.0f);
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Audio_Buttons[3]) {
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep++;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep = Mathf.Clamp(SingletonMonoBehaviour<GameSettings>.Instance.Options.FootstepsVolumeStep, 0.0f, 10.0f);
                }

                LoadAudioSettingsOnTextboxes();
            }
        }
        else if ( SettingsSubMenuRoot.activeInHierarchy ) {
            // Builds the six settings boxes in Settings_Buttons order, so left and right can find
            // which box is selected.
            List<GameObject> boxes = new List<GameObject>();

            boxes.Add(boxResolution);
            boxes.Add(boxFullscren);
            boxes.Add(boxAntialias);
            boxes.Add(boxTextureQuality);
            boxes.Add(boxAnisotropic);
            boxes.Add(boxVSync);

            if ( (gamepad == null && id == HotkeyId.Menu) || (gamepad !=null && id == HotkeyId.SecondaryActionButton) ) {
                ShowMainMenu();
            }
            else if ( id == HotkeyId.MoveUp ) {
                // With a window size of 10 and six settings rows, HelperScrollHotkeysView hides
                // the arrows and returns without scrolling.
                HelperScrollHotkeysView(-1, Settings_Buttons, Settings_Buttons[0].transform.parent.gameObject, 10);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SelectorFullLine, Settings_Buttons, SelectorRootCanvas, false, true, true);
            }
            else if ( id == HotkeyId.MoveDown ) {
                HelperScrollHotkeysView(1, Settings_Buttons, Settings_Buttons[0].transform.parent.gameObject, 10);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SelectorFullLine, Settings_Buttons, SelectorRootCanvas, false, true, true);
            }
            else if ( id == HotkeyId.MoveLeft ) {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx( SoundFxId.UISelectorMove );

                // Steps the dropdown of the selected box down by one. A selection that is not a
                // box changes nothing, although the move sound still plays.
                for (int i=0; i<boxes.Count; i++) {
                    if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector ==  boxes[i] ) {
                        ModifyDropdown(boxes[i], -1);
                    }
                }
            }
            else if ( id == HotkeyId.MoveRight ) {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySfx( SoundFxId.UISelectorMove );

                for (int i=0; i<boxes.Count; i++ ) {
                    if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector ==  boxes[i] ) {
                        ModifyDropdown(boxes[i], 1);
                    }
                }
            }
        }
        else if ( HotkeysSubMenuRoot.activeInHierarchy ) {
            if ( (gamepad == null && id == HotkeyId.Menu) || (gamepad != null && id == HotkeyId.SecondaryActionButton) ) {
                ShowMainMenu();
            } else if ( id == HotkeyId.MoveUp ) {
                HelperScrollHotkeysView(-1, Hotkeys_Buttons, HotkeysContentLayout, 7);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SelectorFullLine, Hotkeys_Buttons, SelectorRootCanvas, false, true, true);
            } else if ( id == HotkeyId.MoveDown ) {
                HelperScrollHotkeysView(1, Hotkeys_Buttons, HotkeysContentLayout, 7);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SelectorFullLine, Hotkeys_Buttons, SelectorRootCanvas, false, true, true);
            } else if ( id == HotkeyId.MainActionButton ) {
                for (int i=0; i<Hotkeys_Buttons.Length; i++) {
                    if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Hotkeys_Buttons[0] ) {
                        SingletonMonoBehaviour<GameSettings>.Instance.SetDefaultHotkeys();
                        LoadAllHotkeysToControls();
                        return;
                    } else {
                        if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == Hotkeys_Buttons[i] ) {
                            ListenForHotkeyPress = KeyboardHotkeyOrder[i - 1];
                            ListenForHotKeyTextToAnimate = Hotkeys_Buttons[i].transform.GetChild(1).gameObject;

                            break;
                        }
                    }
                }
            }
        } else if (GamepadSubMenuRoot.activeInHierarchy) {
            // While a gamepad rebind waits, keyboard Menu cancels it and restores the label. Every
            // gamepad input is offered to SetHotkeyForGamepad. Other keyboard input is ignored.
            if ( ListenForHotkeyPress != null ) {
                if ( gamepad == null && id == HotkeyId.Menu ) {
                    Color color = Color.white;

                    if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                        color = ListenForHotKeyTextToAnimate.GetComponent<Text>().color;
                    } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                        color = ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color;
                    }

                    color.a = 1.0f;

                    if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                        ListenForHotKeyTextToAnimate.GetComponent<Text>().color = color;
                    } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                        ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color = color;
                    }

                    ListenForHotkeyPress = null;
                    ListenForHotKeyTextToAnimate = null;
                }

                if ( gamepad != null ) {
                    SetHotkeyForGamepad(id, triggerButton, gamepad);
                }
            }
            else {
                if ((gamepad == null && id == HotkeyId.Menu) || (gamepad != null && id == HotkeyId.SecondaryActionButton)) {
                    ShowMainMenu();
                }
                else if (id == HotkeyId.MoveUp) {
                    HelperScrollHotkeysView(-1, Gamepad_Buttons, HotkeysContentLayout, 7);

                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(SelectorFullLine,
                        Gamepad_Buttons, SelectorRootCanvas, false, true, true);
                }
                else if (id == HotkeyId.MoveDown) {
                    HelperScrollHotkeysView(1, Gamepad_Buttons, HotkeysContentLayout, 7);

                    SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(SelectorFullLine,
                        Gamepad_Buttons, SelectorRootCanvas, false, true, true);
                }
                else if (id == HotkeyId.MainActionButton) {
                    // Row 0 restores default gamepad bindings. Any other selected row i starts
                    // listening for GamepadHotkeyOrder[i - 1], and the next gamepad press is
                    // captured by the branch above.
                    for (int i = 0; i < Gamepad_Buttons.Length; i++) {
                        if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector ==
                            Gamepad_Buttons[0]) {
                            SingletonMonoBehaviour<GameSettings>.Instance.SetDefaultGamepad();
                            LoadAllHotkeysToControls();
                            return;
                        }
                        else {
                            if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector ==
                                Gamepad_Buttons[i]) {
                                ListenForHotkeyPress = GamepadHotkeyOrder[i - 1];
                                ListenForHotKeyTextToAnimate = Gamepad_Buttons[i].transform.GetChild(1).gameObject;

                                break;
                            }
                        }
                    }
                }
            }
        }
        else if ( MainSubMenuRoot.activeInHierarchy ) {
            // Back from the main submenu closes the whole menu.
            if ( (gamepad == null && id == HotkeyId.Menu) || (gamepad != null && id == HotkeyId.SecondaryActionButton) ) {
                Hide();
            }
            else if ( id == HotkeyId.MoveUp ) {
                // A window size of 100 means the main menu never scrolls unless it has at least
                // 100 active buttons. The helper still hides both arrows.
                HelperScrollHotkeysView(-1, MainMenu_Buttons, MainMenu_Buttons[0].transform.parent.gameObject, 100);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToPrevious(Selector, MainMenu_Buttons, SelectorRootCanvas, false, true, true);
            } else if ( id == HotkeyId.MoveDown ) {
                HelperScrollHotkeysView(1, MainMenu_Buttons, MainMenu_Buttons[0].transform.parent.gameObject, 100);

                SingletonMonoBehaviour<SelectorManager>.Instance.SetSelectToNext(Selector, MainMenu_Buttons, SelectorRootCanvas, false, true, true);
            } else if ( id == HotkeyId.MainActionButton ) {
                // Dispatches on which main button is selected. Switch Controllers has no branch,
                // so confirming it does nothing.
                if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ResumeMainButton ) {
                    Hide();
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GraphicsMainButton) {
                    ShowSettings();
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == AudioMainButton) {
                    ShowAudio();
                }
                else if (SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == KeyboardMainButton) {
                    ShowHotkeys();
                }
                else if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == AbandonMainButton ) {
                    QuitToMainMenuFromRome();
                }
                else if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == GamepadMainButton ) {
                    ShowGamepad();
                } else if ( SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector == ExitGameMainButton ) {
                    OnExit();
                }
            }
        }
    }

    /// <summary>
    /// Only presses of the listed actions, GamepadHotkeyOrder plus SeventhActionButton, complete a
    /// rebind. Any other action, or no settings entry for the listened action, leaves listening on.
    /// </summary>
    void SetHotkeyForGamepad(HotkeyId keyPressed, GamepadButtonId triggerButton, GamepadInput gamepad) {
        List<HotkeyId> ids = new List<HotkeyId>( GamepadHotkeyOrder );
        ids.Add(HotkeyId.SeventhActionButton);

        bool IdFound = false;

        for (int i=0; i<ids.Count; i++) {
            if ( ids[i] == keyPressed ) {
                IdFound = true;
                break;
            }
        }

        if ( IdFound ) {
            for (int i=0; i<SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys.Count; i++) {
                if ( SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[i].ActionId == ListenForHotkeyPress.Value ) {
                    ListenForHotkeyPress = null;

                    Color color = Color.white;

                    if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                        color = ListenForHotKeyTextToAnimate.GetComponent<Text>().color;
                    } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                        color = ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color;
                    }

                    color.a = 1.0f;

                    if (ListenForHotKeyTextToAnimate.GetComponent<Text>() != null) {
                        ListenForHotKeyTextToAnimate.GetComponent<Text>().color = color;
                    } else if (ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>() != null) {
                        ListenForHotKeyTextToAnimate.GetComponent<TextMeshProUGUI>().color = color;
                    }

                    ListenForHotKeyTextToAnimate = null;


                    // The new button is swapped rather than cleared. The first other entry that
                    // already used it receives the old button. Example: with Attack on A and Block
                    // on B, binding Attack to B leaves Attack on B and Block on A.
                    GamepadButtonId oldKey = SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[i].Key;
                    SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[i].Key = triggerButton;

                    for (int z = 0; z < SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys.Count; z++) {
                        if ( z != i && SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[z].Key == SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[i].Key ) {
                            SingletonMonoBehaviour<GameSettings>.Instance.Options.GamepadKeys[z].Key = oldKey;
                            break;
                        }
                    }

                    LoadAllHotkeysToControls();

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Row i + 1 of each submenu gets the name from the order list in child 0 and the binding in
    /// child 1, so Hotkeys_Buttons needs at least 12 entries and Gamepad_Buttons at least 8.
    /// Keyboard values use Text. Gamepad values use TextMeshProUGUI with a sprite tag, or "None"
    /// for GamepadButtonId.Unknown.
    /// </summary>
    public void LoadAllHotkeysToControls() {
        for (int i=0; i<KeyboardHotkeyOrder.Count; i++) {
            Hotkeys_Buttons[i + 1].transform.GetChild(0).GetComponent<Text>().text = HotkeyOrderNames[i] + ":";
            Hotkeys_Buttons[i + 1].transform.GetChild(1).GetComponent<Text>().text = SingletonMonoBehaviour<GameSettings>.Instance.GetActionKeyText(KeyboardHotkeyOrder[i]);
        }

        for (int i = 0; i < GamepadHotkeyOrder.Count; i++) {
            Gamepad_Buttons[i + 1].transform.GetChild(0).GetComponent<Text>().text = GamepadHotkeyOrderNames[i] + ":";

            GamepadButtonId button = SingletonMonoBehaviour<GameSettings>.Instance.GetGamepadButtonForHotkey(GamepadHotkeyOrder[i]);

            if (button == GamepadButtonId.Unknown) {
                Gamepad_Buttons[i + 1].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "None";
            }
            else {
                Gamepad_Buttons[i + 1].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Format("<sprite={0}>", VillageBuilding.GetButtonImageForHotkey(button));
            }
        }
    }

    /// <summary>
    /// Scrolls the content back to the top and sizes it for the active rows. The selected button's
    /// height is used as the row height, so a selection must be set first.
    /// </summary>
    int ResetScrollView(GameObject contentRoot) {
        ArrowCanScrollUp.SetActive(false);
        ArrowCanScrollDown.SetActive(false);

        float buttonHeight = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<RectTransform>().sizeDelta.y;

        // GetComponentInChildren checks the object itself first, so this returns the parent's own
        // RectTransform when the parent is a UI object.
        RectTransform contentTransform = contentRoot.transform.parent.GetComponentInChildren<RectTransform>();

        int numButtonsVisible = 0;

        for (int i=0; i<contentRoot.transform.childCount; i++) {
            if (contentRoot.transform.GetChild(i).gameObject.activeSelf ) {
                numButtonsVisible++;
            }
        }

        // Height is counted as active rows times button height, plus spacing times all children.
        // Example: 8 children, 7 active, height 40 and spacing 10 give 280 + 80 = 360.
        float totalHeightNeeded = (float)numButtonsVisible * buttonHeight;
        
        totalHeightNeeded += (contentRoot.GetComponent<VerticalLayoutGroup>().spacing * contentRoot.transform.childCount);

        contentTransform.anchoredPosition = new Vector2( 0.0f, 0.0f );
        contentTransform.sizeDelta = new Vector2(0, totalHeightNeeded);

        return numButtonsVisible;
    }

    /// <summary>
    /// Moves the selection row by itemsToScroll within the active buttons only, and shifts the
    /// window by one row when the target reaches the edge slot. Example: window 0..7, 12 rows and
    /// row 5 selected; moving down targets 6, which is at least 7 - 1, so the window becomes 1..8
    /// and the content scrolls one row.
    /// </summary>
    void HelperScrollHotkeysView(int itemsToScroll, GameObject[] buttons, GameObject contentRoot, int maxItemsInView = 3) {
        List<GameObject> buttons2 = new List<GameObject>();

        for (int i=0; i<buttons.Length; i++) {
            if ( buttons[i].activeSelf ) {
                buttons2.Add(buttons[i]);                
            }
        }

        // If the selection is not among the active buttons, the row defaults to 0.
        int currentButtonIndexRow = 0;
        for (int i=0; i<buttons2.Count; i++) {
            if ( buttons2[i] == SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector ) {
                currentButtonIndexRow = i;
                break;
            }
        }


        ArrowCanScrollUp.SetActive(false);
        ArrowCanScrollDown.SetActive(false);

        // Lists shorter than the window size never scroll. The arrows were hidden just above.
        if ( buttons2.Count < maxItemsInView ) {
            return;
        }

        currentButtonIndexRow += itemsToScroll;

        currentButtonIndexRow = Mathf.Clamp(currentButtonIndexRow, 0, buttons2.Count - 1);

        bool needToScroll = true;

        // Scrolls down when the target reaches the second-to-last visible slot and rows remain
        // below. Scrolls up when it reaches the second slot and the window is not at the top.
        // Otherwise the view stays put.
        if (currentButtonIndexRow >= ViewRectEndIndex - 1) {
            if (ViewRectEndIndex < buttons2.Count) {
                ViewRectStartIndex++;
                ViewRectEndIndex++;
            }
            else {
                needToScroll = false;
            }
        }
        else if ( currentButtonIndexRow <= ViewRectStartIndex + 1 ) {
            if (ViewRectStartIndex > 0 ) {
                ViewRectStartIndex--;
                ViewRectEndIndex--;
            } else {
                needToScroll = false;
            }
        } else {
            needToScroll = false;
        }

        // Arrows are set even when no scroll happens, so they always reflect the current window.
        if ( ViewRectStartIndex > 0 ) {
            ArrowCanScrollUp.SetActive(true);
        }

        if ( buttons2.Count > ViewRectEndIndex ) {
            ArrowCanScrollDown.SetActive(true);
        }

        if (needToScroll == false) {
            return;
        }


        float buttonHeight = SingletonMonoBehaviour<SelectorManager>.Instance.SelectedButtonForSelector.GetComponent<RectTransform>().sizeDelta.y;

        RectTransform contentTransform = contentRoot.transform.parent.GetComponentInChildren<RectTransform>();
        
        Vector2 anchoredPosition = contentTransform.anchoredPosition;
        // Shifts the content one row height plus spacing per step, clamped between 0 and the total
        // height. Example: height 40 and spacing 10 move it from 0 to 50 for one step down.
        anchoredPosition.y += (buttonHeight + contentRoot.GetComponent<VerticalLayoutGroup>().spacing) * itemsToScroll;

        if ( anchoredPosition.y <= 0.0f ) {
            anchoredPosition.y = 0.0f;
        }

        float totalHeightNeeded = ((float)buttons2.Count) * buttonHeight;
        
        totalHeightNeeded += (contentRoot.GetComponent<VerticalLayoutGroup>().spacing * buttons2.Count);

        if ( anchoredPosition.y >= totalHeightNeeded ) {
            anchoredPosition.y = totalHeightNeeded;
        }

        contentTransform.anchoredPosition = anchoredPosition;
        contentTransform.sizeDelta = new Vector2(0, totalHeightNeeded);
    }

    /// <summary>
    /// The box's child 1 dropdown is stepped and clamped, so it does not wrap: left at index 0
    /// stays 0. The applied value is then read from the serialized dropdown field, so that child
    /// has to be the same dropdown for a change to take effect.
    /// </summary>
    void ModifyDropdown(GameObject containerBox, int valueOffset) {
        Dropdown dropdown = containerBox.transform.GetChild(1).GetComponent<Dropdown>();
        dropdown.value = Mathf.Clamp(dropdown.value + valueOffset, 0, dropdown.options.Count - 1);

        if ( boxAntialias == containerBox ) {
            if ( AntialisingDropDown.value == 0 ) {
                QualitySettings.antiAliasing = 0;
            }
            else if ( AntialisingDropDown.value == 1 ) {
                QualitySettings.antiAliasing = 2;
            }
            else if ( AntialisingDropDown.value == 2 ) {
                QualitySettings.antiAliasing = 4;
            }
            else if ( AntialisingDropDown.value == 3 ) {
                QualitySettings.antiAliasing = 8;
            }
        } else if ( containerBox == boxVSync ) {
            // VSync and texture quality are also stored in the game settings options.
            // Anti-aliasing and anisotropic filtering are only applied to QualitySettings here.
            QualitySettings.vSyncCount = VSyncDropDown.value;
            SingletonMonoBehaviour<GameSettings>.Instance.Options.VSyncCount = QualitySettings.vSyncCount;
        } else if ( containerBox == boxTextureQuality ) {
            QualitySettings.masterTextureLimit = TextureQualityDropDown.value;
            SingletonMonoBehaviour<GameSettings>.Instance.Options.TextureQuality = QualitySettings.masterTextureLimit;
        } else if ( containerBox == boxAnisotropic ) {
            // The dropdown index is cast straight to the AnisotropicFiltering enum, the reverse of
            // UpdateQualitySettingsForUI.
            QualitySettings.anisotropicFiltering = (AnisotropicFiltering)AnisotropicTexturesDropDown.value;
        }
        else if (boxResolution == containerBox) {
            // Resolution and fullscreen boxes reuse the handlers that read their dropdowns and
            // apply the change to Screen.
            OnResolutionChanged();
        }
        else if (boxFullscren == containerBox) {
            OnFullscreenChanged();
        }
    }
}
